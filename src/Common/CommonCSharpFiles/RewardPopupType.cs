/// <summary>
/// 配置文件 reward_popup 表中相应的 ID
/// </summary>
public enum RewardPopupType
{
	/// <summary>
	/// Values must keep matching the reward_popup IDs: FashionEssenceLack is 1 and GuildGiftReward
	/// is 25, so new entries go just above End.
	/// </summary>
	NIL = 0,							//	空
	FashionEssenceLack,					//	时装精华不足
	StarMaterialLack,					//	升星材料不足
	StarLevelLack,						//	升星等级不足
	GuildMedalLack,						//	公会勋章不足
	InstanceTimesLack,					//	挑战次数不足
	MountAdvancePillLack,				//	坐骑进阶丹不足
	ResetPartyInstance,					//	赛事副本重置次数不足
	LuxuryMealAddSnack,					//	加点心
	AddFightComrade,					//	添加战友
	EmailNotice,						//	邮件提示
	DemonBefall,						//	魔灵来袭
	VigorOverflowGetback,				//	体力溢出找回
	RedeemCodeReward,					//	兑换码奖励
	ReturnLoginReward,					//	回归登录奖励
	LotteryReward,						//	福利礼品
	MonthCardReward,					//	月卡奖励
	TopUpCompensateReward,				//	充值补偿奖励
	DemonGodReward,						//	魔神掉落
	ArenaRankReward,					//	竞技场排名奖励
	ArenaScoreReward,					//	竞技场积分奖励
	GuildFightReward,					//	公会战斗奖励
	GuildFightScoreReward,				//	公会战斗积分奖励
	EscortCaravanReward,				//	护送符咒奖励
	AssistCaravanReward,				//	协助符咒奖励
	GuildGiftReward,					//	公会礼物奖励
	/// <summary>
	/// End is 26, one past the last ID.
	/// </summary>
	End,
};
