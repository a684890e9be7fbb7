/// <summary>
/// Names each in-game tip or error message by number. Only none and the three
/// EquipComposeDetailPanel entries have explicit values, 0 to 3. Every later member is numbered
/// implicitly, one above the member before it, ending with akp_qinniang_open at 207. All values
/// therefore depend on declaration order: inserting, deleting or moving a member renumbers
/// everything after it, so anything that stores or matches these numbers would pick a different
/// message. Adding a member at the very end is the only change that leaves existing numbers alone.
/// </summary>
public enum TipsTextType
{
	none = 0,														//空
    /// <summary>
    /// These three explicit values carry on from none = 0 with no gap, so the implicit count below
    /// starts after 3.
    /// </summary>
    EquipComposeDetailPanel_1 = 1,
    EquipComposeDetailPanel_2 = 2,
    EquipComposeDetailPanel_3 = 3,

	/// <summary>
	/// bet_success has no explicit value, so it becomes 4, one above EquipComposeDetailPanel_3.
	/// </summary>
	bet_success,													//投注成功

	/// <summary>
	/// vip_level_lack is 5 and vip_level_lack1 is 6, so the trailing 1 in the name is not its
	/// value.
	/// </summary>
	vip_level_lack,													//vip等级不足不可
	vip_level_lack1,												//vip等级不足 到达vip%d级开启
	/// <summary>
	/// ingot_lack is 7; other shortfalls have their own entries, such as arena_coin_lack at 166 and
	/// search_token_lack at 178.
	/// </summary>
	ingot_lack,														//元宝不足
	lottery_ingot_add,												//赠送%d元宝
	/// <summary>
	/// buy_backpack_frames takes 9, while the related buy_backpack_of_upper_limit is far below at
	/// 152.
	/// </summary>
	buy_backpack_frames,
	target_offline,                                                 //目标不在线
	no_exist_player,                                                //玩家不存在
	no_exist_cdkey,                                                 //兑换码不存在
	cdkey_used,                                                     //兑换码已使用
	cdkey_out_of_date,                                              //兑换码已过期
	same_type_gift_tips,                                            //同类型物品已领取提示
	gvg_join_condition,                                             //能进大乱斗的提示
	add_friend_wait_audit,                                          //申请添加好友成功等待验证
	add_friend_request_success,                                    //自己申请添加好友成功
	add_friend_success,                                             //成功添加好友
	fast_score_replace_failure,                                     //排名替换失败，请重新扫荡
	/// <summary>
	/// last_evil_appear (21) and evil_appear_wave (22) are adjacent, so evil_appear_wave =
	/// last_evil_appear + 1 holds only while nothing is placed between them.
	/// </summary>
	last_evil_appear,                                               //这是本次妖魔来袭的最后一波了。魔教反扑似的垂死挣扎，想给自己争取更多的逃跑时间
	evil_appear_wave,                                               //这是本次妖魔来袭的第%d波，魔提前降临，助大军辉煌胜利！
	athletics_challenge_cooling,                                    //竞技场挑战冷却中
	/// <summary>
	/// The caravan entries from caravan_highest_quality to start_assist_other_caravan run from 24
	/// to 33.
	/// </summary>
	caravan_highest_quality,                                        //传送符咒都是最高品质，不能再刷新了
	escort_in_the_caravan,                                          //正在押送传送符咒,请专心赶路，完成任务才能领取到丰厚的奖励
	escort_this_caravan,                                            //正在押送该传送符咒，不能超过一次
	caravan_had_other_assist,                                       //这张传送符咒已经有人协助，在票期内，只能协助一次
	assist_escort_own_guild,                                        //只能协助本公会成员押送的传送符咒
	rob_not_own_guild,                                              //只能劫本公会成员押送的传送符咒
	caravan_ransacked,                                              //这张传送符咒已经被劫，请另选一张
	you_had_been_rob_this_caravan,                                  //你已经劫过这张传送符咒
	cannot_rob_you_assist_caravan,                                  //正在协助传送符咒，不能劫该传送符咒
	start_assist_other_caravan,                                     //正在协助其他传送符咒
	/// <summary>
	/// strength_lack is 34, vigor_lack is 35 and bag_full is 36; the first two are separate entries
	/// despite their similar names.
	/// </summary>
	strength_lack,                                                  //体力不足
	vigor_lack,                                                     //精力不足
	bag_full,														//背包满
	gvg_fighting_mate_over,                                         //因为上一局你的队友已经下线，你无法进入大乱斗
	team_was_less_than_2_people,                                    //您的队伍少于两人，邀请失败
	invite_had_send_retry_later,                                    //已经发出过这个邀请，请稍后再试。
	invite_request_success_send,                                    //邀请请求成功发送给：
	get_award_before_bet,                                           //请先领取投注奖励
	no_award_can_get,                                               //暂无可领取奖励
	need_level,														//需要等级
	current_copy_not_full_star_cannot_mop_up,                       //此副本未3星通关，无法扫荡
	please_select_one_property,                                     //请选择属性
	/// <summary>
	/// The rune stone operation tips, from inlay_success to sophistcation_god_power_lack, take 46
	/// to 55.
	/// </summary>
	inlay_success,                                                  //符石镶嵌成功
	disassemble_success,                                            //符石拆卸成功
	no_materials_can_use,                                           //没有可用材料，不能培养
	materials_zone_full,                                            //材料占不能再放入了
	god_power_enough_start_sophistication,                          //神力足够，开始培养
	sophistcation_materials_lack,                                   //培养材料不足
	materials_lack,                                                 //材料不足
	no_recommend_materials,                                         //没有推荐材料
	select_sophistication_materials,                                //请选择培养材料
	sophistcation_god_power_lack,                                   //培养神力不足
	composition_materials_collect,                                  //更多符石合成材料获取方式：
	select_equip,                                                   //请选择装备
	equip_full_level,                                               //装备已是满级
	/// <summary>
	/// had_select_6 is 59; the 6 belongs to the name only and is not its value.
	/// </summary>
	had_select_6,                                                   //最多选择6件
	select_materials,                                               //请选择材料
	friend_point_full,                                              //友后点已满，不能再赠送
	drink_success_add_friend_point,                                 //成功请好友喝了%d次酒
	input_friend_name,                                              //请输入对方的昵称
	sophistcation_after_inlay,                                      //该符石培养后就会被镶嵌上
	select_enough_materials,                                        //请选择合适的材料
	/// <summary>
	/// The friend checks is_friend, can_not_add_myself and friend_count_limit take 66, 67 and 68.
	/// </summary>
	is_friend,														//已经是好友
	can_not_add_myself,                                             //不能添加自己为好友
	friend_count_limit,                                             //您的好友太多了,限制去除一些吧.
	/// <summary>
	/// modify_success and modify_failure are 69 and 70, with success directly before failure; the
	/// quit_ pair (71, 72) and the dissolve_guild_ pair (73, 74) follow the same pattern.
	/// </summary>
	modify_success,                                                 //修改成功
	modify_failure,                                                 //修改失败
	quit_success,                                                   //退出成功
	quit_failure,                                                   //退出失败
	dissolve_guild_success,                                         //成功解散公会
	dissolve_guild_failure,                                         //解散公会失败
	input_guild_name,                                               //请输入公会名称
	guild_name_null,                                                //公会名称不能为空
	guild_name_illegal,                                             //公会名称不合法
	/// <summary>
	/// guild_member_full is 78, while guild_member_full_2 further down is 122, so the suffix marks
	/// a second message, not a neighbouring value.
	/// </summary>
	guild_member_full,                                              //亲，你现在已经在工会中，所以不能创建自己的工会，要不您先退出现在的工会
	guild_spell_cannot_over_role_level,                             //技能的阶数不能超过当前主角的阶数
	guild_level_lack,                                               //本技能还需要工会等级达到 % d级才可提升
	star_active_success,                                            //成功激活相应属性
	soul_level_full,                                                //龙魂已经满级
	horse_advence_role_level,                                       //坐骑进阶后的阶级不能超过人物进阶阶级
	select_want_change_spell,                                       //请选择想要替换的技能
	horse_spell_level_max,                                          //该坐骑技已达到上限
	/// <summary>
	/// no_open_before_finish_current is 86, followed by the normal and elite progress variants at
	/// 87 and 88.
	/// </summary>
	no_open_before_finish_current,                                  //需先通关第%d章%d节，才可开启此功能
	no_open_current_normal_progress,                                //需先通关当前普通进度，才可开启此功能
	no_open_current_elite_progress,                                 //需先通关当前精英进度，才可开启此功能
	not_join_guild,                                                 //未加入公会
	no_open_recharge,                                               //需充值满%d元，才可开启此功能
	authentication_failure_relogin,                                 //验证失败,请你重新登录
	spell_lock,                                                     //您当前佣兵还未解锁该技能
	vigor_full,														//精力已经达到上限
    /// <summary>
    /// have_no_friend is 94, and the values from here to no_suitable_team run up to 111.
    /// </summary>
    have_no_friend,                                              //你没有好友哦
	activity_over,													//活动已结束
	input_chat_content,                                             //请输入您要输入的内容。
	offline_player,                                                 //当前聊天地方不在线!
	cannot_chat_myself,                                             //不能和自己聊天
	function_no_realize,                                            //功能还没有实现
	talk_frequently_retry_later,                                    //您发送如此之快让管理员有点few em，见旁边的几个字，客官留下来看会电影，承蒙理解。
	team_full_cannot_join,                                          //队伍已满，不能加入
	team_create_failure,                                            //创建队伍失败
	team_no_exist,                                                  //队伍不存在
	no_in_team,                                                     //不再队伍中
	have_team,                                                      //已在队伍中
	team_member_no_exist,                                           //队伍成员不存在
	not_leader,                                                     //非队长不能执行此操作
	different_guild,                                                //不是同一公会
	population_lack,                                                //人员不足
	progress_no_open,                                              // 进度没有开启 
	/// <summary>
	/// no_suitable_team is 111, and the blank line after it skips no number.
	/// </summary>
	no_suitable_team,                                               //找不到合适的队伍

	/// <summary>
	/// config_error is therefore 112, separate from runestore_data_error at 138.
	/// </summary>
	config_error,													//配置错误
	cannot_join_fighting_team,                                     // 不能加入战斗的组队
	cannot_find_info,                                              // 找不到相关信息
	guild_member_no_exist,                                         // 公会成员不存在
	guild_name_exist,                                              // 公会名称已经存在
	no_jurisdiction_do_this,                                       // 权限不足，不能执行该操作
	only_transfer_vice_president,                                  // 只能转让给副会长
	you_have_enter_other_guild,                                    // 您已经加入其他军团
	target_enter_other_guild,                                      // 对方已经加入其他军团
	already_guild_member,                                          // 你已经是该公会成员
	guild_member_full_2,                                           // 亲，你所审核的工会的人员已经满了，所以此操作没有执行。
	/// <summary>
	/// The guild entries from target_already_vice_president to apply_number_full take 123 to 129.
	/// </summary>
	target_already_vice_president,                                  //目标军团已经有副会长,不能再转让
	cannot_get_guild_info,                                          //不能获取军团信息
	already_join_guild,                                             //已经加入静态军团了
	guild_fighting_cannot_operate,                                  //军团战中，不能进行该操作
	lv_lack_upgrade_spell_failure,                                  //亲，你的等级不足不能进行公会技能升级
	vice_president_full,                                            //亲，副会长已经满了，所以此操作没有执行。
	apply_number_full,                                              //亲，你所申请加入的工会的人员已经满了，所以此操作没有执行。
	/// <summary>
	/// equip_not_exist to runestore_data_error, followed by equip_quality_lack, come in the same
	/// order as RuneStoneErrorCode's EQUIP_NOT_EXIST, RUNESTONE_NOT_EXIST to CONFIG_DATA_ERROR,
	/// then LACK_EQUIP_QUALITY. Their numbers differ, though (130 against 1), so casting a value
	/// from one enum to the other lands on an unrelated member.
	/// </summary>
	equip_not_exist,                                                //亲，你的装备不存在，请重新确认
	no_find_runestore,                                              //亲，没有找到符石，请尝试重新操作
	runestore_have_used,                                            //亲，您操作的符石已经被镶嵌过了，请尝试重新操作
	equip_only_inlay_once,                                          //亲，该装备只能被镶嵌一次符石,也就是说‘1’≤‘该装备的已镶嵌的符石数量’≤‘2’
	equip_no_inlay,                                                 //亲，该装备没有镶嵌符石，所以不能操作
	select_equip_not_godseal,                                       //亲，没有找到装备，~~~0.0~~~
	pray_property_select_error,                                     //不能批量培养已经镶嵌过的符石
	pray_godpowe_lack,                                              //亲，神力不足不能操作哦～～～0.0～～
	runestore_data_error,                                           //亲，符石属性表存在错误，请和客服联系。。。0.0～～
	equip_quality_lack,                                             //亲，您要镶嵌符石的装备品质等级不足哦。。。0.0
	/// <summary>
	/// The caravan error entries from caravan_not_exist to you_cancel_accredit take 140 to 151.
	/// </summary>
	caravan_not_exist,												//亲，没有这个传送符咒，请重新选择
	refresh_times_limit,                                            //亲，您今天的刷新次数已用完，请调高VIP等级刷新新次数
	car_point_lack,                                                 //亲，您的运送证明不足啦～～0.0～～
	create_caravan_in_failed,                                       //亲，传送符咒生成失败，您可以重新刷新几次。
	for_help_too_often,                                             //协助的时候尽心竭力是应该滴，请不要过快哦。
	access_list_transfinite,                                        //运送列表已满
	robbing_the_caravan_has_reached,                                //今天您已经完成劫镖任务
	assist_own_guild_member,                                        //只能协助半己公会的成员押送
	cannot_rob_own_guild,                                           //不能劫自己公会的成员押送的传送符咒
	you_no_escort_caravan_award,                                    //您没有可领取的押送传送符咒奖励
	you_no_rob_caravan_award,                                       //您没有可领取的劫取传送符咒奖励
	you_cancel_accredit,                                            //您已经撤销了您的授权，请至少提前%d小时授权

	/// <summary>
	/// buy_backpack_of_upper_limit is 152; the blank lines around it leave no gaps, so no_open is
	/// 153.
	/// </summary>
	buy_backpack_of_upper_limit,                                    //背包数量已经达到上限

	no_open,                                                        //活动当前没有开启。

	/// <summary>
	/// add_guild_success is 154, directly before the cs_start run.
	/// </summary>
	add_guild_success,                                              //成功加入公会
	/// <summary>
	/// cs_start_1 is 155, so cs_start_n equals 154 + n for n from 1 to 11; cs_start_1 + (n - 1)
	/// finds the n-th entry only while all eleven stay contiguous.
	/// </summary>
	cs_start_1,														//失败，无足够金币激活第1项
	cs_start_2,														//失败，无足够金币激活第2项
	cs_start_3,														//失败，无足够金币激活第3项
	cs_start_4,														//失败，无足够金币激活第4项
	cs_start_5,														//失败，无足够金币激活第5项
	cs_start_6,														//失败，无足够金币激活第6项
	cs_start_7,														//失败，无足够金币激活第7项
	cs_start_8,														//失败，无足够金币激活第8项
	cs_start_9,														//失败，无足够金币激活第9项
	cs_start_10,													//失败，无足够金币激活第10项
	/// <summary>
	/// cs_start_11 is 165, the last of the run, and arena_coin_lack follows at 166.
	/// </summary>
	cs_start_11,													//失败，无足够金币激活第11项
	arena_coin_lack,                                                //竞技场币不足
	/// <summary>
	/// The purchase results from buy_success_something_add to buy_success_caravan_rob are 167 to
	/// 171, and something_is_full is 172.
	/// </summary>
	buy_success_something_add,                                      //购买成功
	buy_success_equip_exp,                                          //购买等级神器券200个
	buy_success_caravan_escort,                                     //购买押送次数2次
	buy_success_caravan_assist,                                     //购买协助次数2次
	buy_success_caravan_rob,                                        //购买劫取次数2次
	something_is_full,                                              //等级神器券已经达到上限，不可购买
	get_award_failure,                                              //获取奖励失败
	/// <summary>
	/// The three lunch_dinner_ entries sit together at 174, 175 and 176.
	/// </summary>
	lunch_dinner_had_get,                                           //当前时间段已经领取过
	lunch_dinner_error_time,                                        //当前时间段不能领取
	lunch_dinner_no_exist,                                          //没有可领取的午餐和晚餐
	quit_can_not_receive_guild_gift,                                //退出公会后当天不能领取公会礼物
	search_token_lack,                                              //搜索令不足
	you_buy_some,                                                   //已购买1个
	buy_use_off,                                                    //已购买满
	osa_closed,                                                     //该活动暂时关闭
	spell_name_activity,                                            //激活技能
	/// <summary>
	/// The fashion_ entries from fashion_get_some to fashion_advanced_failure take 183 to 186.
	/// </summary>
	fashion_get_some,                                               //已获得1个
	fashion_activity_some,                                          //已激活1个
	fashion_quality_of_fashion,                                     //该时装已是最高品质
	fashion_advanced_failure,                                       //时装进阶失败
	no_can_get_times,                                               //没有可领取次数
	select_friend,                                                  //请选择好友
	/// <summary>
	/// refresh_ingot_wait is 189, just before the emCarErr run.
	/// </summary>
	refresh_ingot_wait,                                             //%d 秒后才可再次刷新
	/// <summary>
	/// The eight emCarErr entries take 190 to 197, in order from emCarErrMissionCount to
	/// emCarErrServerListBug.
	/// </summary>
	emCarErrMissionCount,
	emCarErrRobCount,
    emCarErrCarRobedMax,
    emCarErrNotInGuild,
    emCarErrSelfGuard,
    emCarErrSelfRob,
    emCarErrGuardCount,
    emCarErrServerListBug,
    /// <summary>
    /// select_server_login to instance_challenge_only_once follow at 198 to 202.
    /// </summary>
    select_server_login,
    click_to_select_server,
    had_read_email,
    add_meal_out_limit,
	instance_challenge_only_once,
	/// <summary>
	/// The five akp_ opening-time entries run from 203 to 207.
	/// </summary>
	akp_boss_open,                                                  //攻略boss开放时间
	akp_wujin_open,                                                 //无尽试炼开放时间
	akp_shoucheng_open,                                             //守城开放时间
	akp_qicheng_open,                                               //骑乘试炼开放时间
	/// <summary>
	/// akp_qinniang_open, at 207, is the highest value; a member added after it gets 208 and shifts
	/// nothing.
	/// </summary>
	akp_qinniang_open,                                              //守卫琴娘开放时间
}
