public enum BigOsaID
{
    /// <summary>
    /// Every value is explicit, so renumbering a member changes the number that any code or data
    /// keyed by it sees.
    /// </summary>
    activity_first_top_up = 0,                  //首充
    activity_cumulative_online_7_days = 1,      //7天累计在线送好礼[前7日点赞及累计]
    activity_first_week_friend_share = 2,       //第一周好友邀请送好礼

    activity_one_top_up = 3,                    //单笔充值返利 2012-04-01
    activity_exp_potion_issue = 4,              //经验药水错误补偿 2012-07-24
    activity_unite_battle = 5,                  //联合决战 2012-08-27
    activity_glory_arena = 6,                   //全民竞技 2012-10-18
    activity_vigor_compensate = 7,              //体力补偿 2012-11-15
    activity_luck_material_compensate = 8,      //强运材料补偿 2012-11-15
    activity_buy_exp_potion_compensate = 9,     //经验药水补偿 2012-11-15
    activity_luck_num_compensate = 10,          //幸运值补偿 2012-11-28
    activity_promot_share = 11,                 //推广大使送元宝 2012-11-29
    activity_fashion_week = 12,                 //时装周活动 2012-11-29
    activity_purple_storm = 13,                 //紫风暴活动 2013-12-14
    activity_god_bless = 14,                    //诸神祝福 2013-1-27

    activity_consume_compensate = 15,           //仙灵坊消费bug补偿返还活动 2013-03-28

    qq_vip_first_login = 16,                    //qq_vip首次登录活动奖励
    qq_super_vip_first_login = 17,              //qq超级vip首次登录活动奖励
    qq_vip_renew = 18,                          //qq_vip每月续费奖励

    activity_cumulative_login_days = 19,         //7日累计登录奖励
    activity_continuous_login_days = 20,         //每日连续登录奖励

    /// <summary>
    /// Members 21 through 33 all carry the same comment but remain distinct ids, each with its own
    /// value.
    /// </summary>
    activity_add_snack_times = 21,               //8重礼活动
    activity_change_area_times = 22,             //8重礼活动
    activity_rmb_donate_times = 23,              //8重礼活动
    activity_reset_elite_times = 24,             //8重礼活动
    activity_challenge_arena_times = 25,         //8重礼活动
    activity_reset_party_times = 26,             //8重礼活动
    activity_gain_specified_fashion = 27,        //8重礼活动
    activity_rob_caravan_times = 28,             //8重礼活动

    activity_assist_caravan_times = 29,          //8重礼活动
    activity_escort_caravan_times = 30,          //8重礼活动
    activity_escort_royal_caravan_times = 31,    //8重礼活动
    activity_demongod_killed_amount = 32,        //8重礼活动
    activity_inlay_specified_stone_amount = 33,  //8重礼活动

    /// <summary>
    /// Members 34 through 41 form the double-reward group; their areaIds run from 20001 to 20017
    /// with gaps, so none can be derived from the member value.
    /// </summary>
    activity_normal_instance_double = 34,      //{"cmd":"optActivity" , "activity" : "double" , "areaId" : 20001};,
    activity_elite_instance_double = 35,       //{"cmd":"optActivity" , "activity" : "double" , "areaId" : 20002};,
    activity_demongod_double = 36,             //{"cmd":"optActivity" , "activity" : "double" , "areaId" : 20004};,
    activity_demongoddess_double = 37,         //{"cmd":"optActivity" , "activity" : "double" , "areaId" : 20007};,
    activity_caravan_double = 38,              //{"cmd":"optActivity" , "activity" : "double" , "areaId" : 20010};,
    activity_arena_score_double = 39,          //{"cmd":"optActivity" , "activity" : "double" , "areaId" : 20014};,
    activity_search_area_double = 40,          //{"cmd":"optActivity" , "activity" : "double" , "areaId" : 20016};,
    activity_party_instance_double = 41,       //{"cmd":"optActivity" , "activity" : "double" , "areaId" : 20017};,
    arena_score_redeem = 42,
    activity_guild_fight_score = 43,
    activity_vip_level_reward = 44,
    activity_sit_lottery = 45,                  //坐享其成抽奖
    activity_item_progress_down = 46,           //道具进度(起)
    activity_item_progress_right_now = 47,      //道具进度(止)
    activity_seven_day_login_reward = 48,       //七日登录奖励
    
    /// <summary>
    /// end is 49, one past the last id, and works as a count only while ids stay contiguous from 0.
    /// </summary>
    end
}
