/// <summary>
/// Values 0 to 43 are set by hand; from 44 on each member is one more than the one above it, ending
/// at TOTAL = 66.
/// </summary>
public enum PopupType
{
	//基本弹窗
	NIL = 0,														// 空
	EXIT_GAME = 1,												// 退出游戏
	REPEATE_LOGIN = 2,											// 重复登陆
	CONNECTION_LOST = 3,										// 失去连接
	NETWORK_NOT_AVAILABLE = 4,									// 无可用网络
	CREATE_ROLE_FULL = 5,                                       // 创建角色达到上限
	GOLD_INGOT_LACK = 6,										// 元宝不足
	VIGOR_LACK = 7,												// 体力不足
	COIN_LACK = 8,												// 铜钱不足
	/// <summary>
	/// Mixed naming styles do not affect the numbers; every member through 43 is numbered
	/// explicitly.
	/// </summary>
	ArenaCouponLack = 9,                                        // 竞技场券不足
	FRIEND_POINT_LACK = 10,										// 友情点不足
	ExpPotionLack = 11,                                         // 修炼瓶不足
	FashionEssenceLack = 12,                                    // 时装精华不足
	MOUNT_POINT_LACK = 13,										// 坐骑培养点数不足
	CARAVAN_TOKEN_LACK = 14,									// 运送证明不足
	SearchTokenLack = 15,                                       // 搜索令不足
	PURCHASE_VIGOR = 16,										// 购买体力
	PURCHASE_COIN = 17,											// 购买铜钱
	PurchaseArenaCoupon = 18,                                   // 购买竞技场券
	PURCHASE_FRIEND_POINT = 19,									// 购买友情点
	PURCHASE_BAG_SLOT = 20,										// 购买背包格子
	PurchaseExpPotion = 21,                                     // 购买修炼瓶
	PurchaseFashionEssence = 22,                                // 购买时装精华
	PURCHASE_MOUNT_POINT = 23,                                  // 购买坐骑培养点
	PURCHASE_FASHION = 24,										// 购买时装
	PURCHASE_REVIVE = 25,                                       // 购买复活

	EQUIP_DEPART = 26,											// 装备分解
	EQUIP_LOTTERY = 27,											// 装备抽奖
	EQUIP_LOTTERY_CHANGE_BATCH = 28,							// 装备抽奖换一批
	LOGIN_NOTIFY = 29,											// 登陆通知
	LOGIN_DAILY_RMB = 30,										// 每日登录元宝奖励

	PARTY_KICK_OUT = 31,										// 赛事踢出战友

	INSTANCE_MOP_UP_CONSUME = 32,                               // 条目扫荡消耗

	EQUIP_COMPOSE_SUCC = 33,									// 装备合成成功
	EQUIP_DECOMPOSE_SUCC = 34,									// 神器分解成功

	FIRST_RECHARGE = 35,										// 首冲

	ADD_FRIEND_SUCC = 36,										// 添加好友成功
	SELF_FRIEND_FULL = 37,										// 自己的好友满了
	OPPOSITE_FRIEND_FULL = 38,									// 对方的好友满了
	OPPOSITE_FRIEND_VALIDATE_FULL = 39,							// 对方好友验证消息满了

	DELETE_FRIEND = 40,											// 删除好友

	GVG_READY_QUIT = 41,										// 大乱斗准备退出

	RUNESTONE_BAG_FULL = 42,									// 符石满了

	//传送符咒
	CARAVAN_ESCORT_START = 43,									// 押送传送符咒
	caravan_invite_assist ,                                     //运送邀请协助
	purchase_escort_times ,                                     //元宝购买押送次数
	purchase_assist_times ,                                     //元宝购买协助次数
	purchase_rob_times ,                                        //元宝购买劫镖次数
	escort_times_lack ,                                         //押送次数不足
	assist_times_lack ,                                         //协助次数不足
	rob_times_lack ,                                            //劫镖次数不足
	CARAVAN_ROB_START,											// 劫镖
	MORE_CARAVAN_OUT,											// 目标传送符咒已出

	RUNESTONE_LOTTERY_ONE_DRAW,									// 符石一次抽奖预览
	RUNESTONE_LOTTERY_TEN_DRAW,									// 符石十次抽奖预览

	RUNESTONE_LACK,												// 符石不足

	MOUNT_SPELL_OUT_OF_UPPER,									// 坐骑技能超上限

	CONSORTIA_CONTRIBUTE_NOTENOUGH,								// 公会贡献不足

	FightEvilAgain,												// 再战恶魔

	SoulSacrificeAll,											// 龙魂一键献祭

	SoulBagFull,												// 龙魂背包满

	SoulUpgradeNorecommendMaterial,								// 不推荐龙魂升级

	EquipHasInlayRunestone,										// 有符石不能合成装备

	/// <summary>
	/// These three are 63, 64 and 65.
	/// </summary>
	JoinGuildGuide,
	CreateGuildVipLack,
	
	EquipFullLevelGotoEvolve,

	/// <summary>
	/// TOTAL equals the member count (66) only because values run 0 to 65 without gaps, so new
	/// members go above it.
	/// </summary>
	TOTAL,
};
