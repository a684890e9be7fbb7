/// <summary>
/// Names the prompt kinds by number. Every member has an explicit value, running from None = 0 to
/// StarEssenceUnenough = 36 with no gaps or repeats. Moving lines therefore changes no number.
/// </summary>
public enum PromptType
{
	//基本弹窗
	None = 0,														// 空
	ExitGame = 1,												// 退出游戏
	CantCreateRole = 2,                                       // 创建角色达到上限
	LogoutByServer = 3,											// 重复登陆
	ServerDisconnect = 4,										// 失去连接
	NoAvailableNetwork = 5,									// 无可用网络
	MaterialUnenough = 6,
	EquipComposeSuccess = 7,
	EquipDecomposeSuccess = 8,
	SaleEquip = 9,
	RewardEuipment = 10,
	SellEvolvePill = 11,
	SendRequestSuccess = 12,
	AddFriendSuccess = 13,
	AddFriendFailed = 14,
	DeleteFriend = 15,
	FriendOutline = 16,
	GetArenaBonus = 17,
	GetAchievementBonus = 18,
	GetLotteryBonus = 19,
	GetEvilBonus = 20,
	GetRapidSnatchBonus = 21,
	ChangeLotteryEquip = 22,
	EquipLottery = 23,
	BuyFleshlyStrength = 24,
	BuyPvPPoint = 25,
    BuyBagLimit = 26,
	BuyCoin = 27,
	InviteDrink = 28,
	BuyRMB = 29,
	ReachBattleLimit = 30,
	RMBUnenough = 31,
    FleshlyStrengthUnenough = 32,
    CoinUnenough = 33,
    PvPPointUnenough = 34,
	FriendPointUnenough = 35,
    /// <summary>
    /// A member added after StarEssenceUnenough without a value would get 37.
    /// </summary>
    StarEssenceUnenough = 36,

};
