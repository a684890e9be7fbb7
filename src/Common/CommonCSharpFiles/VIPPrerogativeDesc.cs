/// <summary>
/// Numbers the VIP privileges from 0 with no gaps. Purchase counts and limits come first, then the
/// open-level features, and End closes the list. Every value is implicit, so adding a member
/// anywhere except just before End shifts every later number.
/// </summary>
public enum VIPPrerogativeDesc
{
	PurchaseVigorTimes = 0,
	PurchaseCoinTimes,
    PurchaseExpPotion1Times,
    PurchaseExpPotion2Times,
    PurchaseExpPotion3Times,
    PurchaseExpPotion4Times,
    PurchaseFashionEssence1Times,
    PurchaseFashionEssence2Times,
    PurchaseFashionEssence3Times,
    PurchaseFashionEssence4Times,
    PurchaseFashionEssence5Times,
    PurchaseFriendPointTimes,
    
	PurchaseArenaCouponTimes,

	PurchaseLuckMaterialTimes,
	PurchaseMountPointTimes,
	PurchaseSoulSacrificeAllTimes,
    PurchaseEscortCaravanTimes,
    PurchaseAssistCaravanTimes,
    PurchaseRobCaravanTimes,
    RaiseVigorUpperLimitPoints,

	PurchaseSearchTokenTimes,
    PurchaseEscortTokenTimes,
	
	/// <summary>
	/// The open-level group starts here at 22, right after PurchaseEscortTokenTimes at 21.
	/// </summary>
	RmbMountAdvanceOpenLevel,					//vip额外花钱进阶坐骑
	OnlyVIPLuckCardOpenLevel,					//vip特有福利卡界面
	DefendInstanceClearCDOpenLevel,				//清除保卫蜀国挑战保护CD
	EndlessInstanceClearCDOpenLevel,			//清除无尽挑战挑战保护CD
	RapidInstanceClearCDOpenLevel,				//清除极速挑战挑战保护CD
	ArenaClearCDOpenLevel,						//清除竞技场挑战保护CD
	RankListOpenLevel,							//vip改变俺的排名
	RmbGuildDonateOpenLevel,					//vip元宝公会捐献
	MountInstanceClearCDOpenLevel,              //清除赛事挑战保护CD
	ExemptClearanceAutoFightOpenLevel,          //免除副本自动战斗消耗
	RmbRefreshCaravanOpenLevel,                 //vip元宝刷新符咒
	Exempt3StarsMopUpInstanceOpenLevel,			//免除3星条目扫荡共用次数
	RmbCultivateStoneOpenLevel,					//首个符石元宝培养
	LuckStoneOpenLevel,							//幸运符石开启的功能
	MaterialGuideLuckMaterialOpenLevel,			//材料引导直接给予35个材料	材料引导
	CreateGuildOpenLevel,						//创建公会
	FreeMopUpInstanceOpenLevel,					//条目扫荡免费次数，第一次执行条目扫荡会使用免费次数，执行后不减少免费次数
	AutoAdvanceOpenLevel,						//自动进阶龙魂，在进行龙魂升级的时候，选中一键进阶选项，将会自动进阶龙魂
	AutoFillUniversalFragOpenLevel,				//自动补充万能魂碎
	ResetEliteInstanceOpenLevel,				//重置精英副本
	ResetPartyInstanceOpenLevel,				//重置赛事副本
	MealAddSnackOpenLevel,						//加点心，奢华点心
	RmbBuyFashionOpenLevel,						//元宝购买时装

	/// <summary>
	/// End is 45, one past RmbBuyFashionOpenLevel at 44, so it equals the count of real privileges
	/// and can serve as a loop bound or array size.
	/// </summary>
	End,
}
