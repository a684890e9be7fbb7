using System;
using System.Text;

/// <summary>
/// 服务器消息解码: 读取接收缓冲区的基础函数, 以及消息号 -> 解码函数表
/// 消息格式: u16 总长度(含消息头), u16 消息号, 之后为小端序消息体
/// </summary>
public partial class cs_decode_packet
{
	public delegate void FNOnEvent(cs_packet_event_base EventBase);

	public FNOnEvent m_OnEvent;

	private byte[] m_pReciveBuffer;
	private int m_i32Pos;

	private FNDecodePacket[] pOnDecodePacket;

	public cs_decode_packet(FNOnEvent OnEvent)
	{
		m_OnEvent = OnEvent;
		m_pReciveBuffer = null;
		m_i32Pos = 0;

		pOnDecodePacket = new FNDecodePacket[(int)ZM_SPID.ZM_SID_END];
		for (int i = 0; i < (int)ZM_SPID.ZM_SID_END; i++)
		{
			pOnDecodePacket[i] = null;
		}

		pOnDecodePacket[(int)ZM_SPID.ZM_SID_ENTERWORLD] = DecodePacketEnterWorld;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKAGE_NPC] = DecodePacketNpcList;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_ROLEATTR] = DecodePacketRoleAttr;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKAGE_ROLELIST] = DecodePacketRoleList;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_ARENA_INFO] = DecodePacketArenaInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_TASK_INFO] = DecodePacketTaskInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CD_INFO] = DecodePacketCDInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_OPERATE_ANSWER] = DecodePacketOperateAnswer;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_GUILD_OPERATE_ANSWER] = DecodeGuildOpreateAnswer;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CONFIG] = DecodePacketConfig;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PURCHASE_INFO] = DecodePacketPurchaseInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKAGE_GUILD_BASE_INFO] = DecodeUnionList;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKAGE_GUILD_INFO] = DecodeGuildInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKAGE_CHAT_INFO] = DecodePacketChatInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_DATA] = DecodePacketData;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_VIP_INFO] = DecodePacketVIPPrerogative;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_ACTIVITY_GUILD_FIGHT_INFO] = DecodePacketGVGInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_OPEN_SERVER_ACTIVITY_INFO] = DecodePacketOsaInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_RANKING_INFO] = DecodePacketRankingInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_OTHER_ROLE_ENTERWORLDSCENES] = DecodePacketEnterWorldScenes;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_OTHER_ROLE_LEAVEWORLDSCENES] = DecodePacketLeaveWorldScenes;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_OTHER_ROLE_UPDATE] = DecodePacketOtherRoleUpdate;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_ROLE_MOVE] = DecodePacketRoleMove;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_MESSAGE] = DecodePacketMessage;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_SYSTEM_NOTIFY] = DecodePacketSystemNotify;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_SYSTEM_SCREEN_NOTIFY] = DecodePacketSystemScreenNotify;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_DISCONNECT] = DecodePacketDisconnet;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_RESULT_ANSWER] = DecodePacketResultAnswer;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_RECOVER] = DecodePacketRecover;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKAGE_EQUIP_FRAGMENT] = DecodePacketEquipFragment;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_EQUIP_LEVELUP_ANSWER] = DecodePacketEquipLevelAnswer;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_EQUIP_DECOMPOSE] = DecodePacketEquipDecompose;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_EQUIP_DECOMPOSE_ANSWER] = DecodePacketEquipDecomposeAnswer;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CAMPAIGN_NORMAL] = DecodePacketCampaignNormal;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CAMPAIGN_ELITE] = DecodePacketCampaignNormal;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CAMPAIGN_FIGHT_ANSWER] = DecodePacketCampaignFightAnswer;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_GET_REWARD_ANSWER] = DecodePacketGetRewardAnswer;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_GET_EVOLUTION_ANSWER] = DecodePacketGetEvolutionAnswer;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_FIGHT_FRIEND_LIST] = DecodePacketFightFriendList;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_GOD_LEVEL_INFO] = DecodePacketGodLevelInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_FIGHT_GOD_RESULT] = DecodePacketFightGodResult;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PURCHASE_ANSWER] = DecodePacketPurchaseAnswer;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_LOTTERY_INFO] = DecodePacketLottery;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_REWARD_SYSTEM_INFO] = DecodePacketRewardSystemInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_END_FIGHT] = DecodePacketEndFight;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_INVEST_INFO] = DecodePacketInvestInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CAMPAIGN_GUARD] = DecodePacketCampaignGuard;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CAMPAIGN_ENDLESS] = DecodePacketCampaignEndless;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CAMPAIGN_FAST] = DecodePacketCampaignFast;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CAMPAIGN_FAST_RANK] = DecodePacketCampaignFastRank;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CAMPAIGN_ENDLESS_RANK] = DecodePacketCampaignEndlessRank;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CAMPAIGN_GUARD_RANK] = DecodePacketCampaignGuardRank;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKAGE_FASHION] = DecodePacketPackageFashion;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_FAST_REWARD_UPDATE] = DecodeFastRewardUpdate;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_FAST_REWARD_RESP] = DecodeFastRewardResp;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CONTROL_COMMAND] = DecodePacketControlCommand;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_MULTI_PLAYER_FRAME_SYNC] = DecodePacketMultiPlayerFrameSync;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_MY_ROLES] = DecodePacketRoles;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_AUTH_SESSION2] = DecodePacketAuthSession2;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_TEAM_OPERATE_ANSWER] = DecodePacketTeamOperateAnswer;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_TEAM_LIST_ANSWER] = DecodePacketTeamListAnswer;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_TEAM_INFO_ANSWER] = DecodePacketTeamInfoAnswer;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_TEAM_CAMPAIGN_INFO] = DecodePacketTeamCampaignInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_UNION_MSG] = DecodePacketUnionMsg;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_EQUIP_RECOMMEND] = DecodePacketEquipRecommend;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CHECK_ROLE] = DecodePacketPlayerState;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_OSA_ONLINE_EQUIP] = DecodePacketDailyGiftEquip;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_FASHION_UPGRADE] = DecodePacketFashionUpgrade;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_GM_NOTIFY] = DecodePacketGMNotify;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_GUILD_TB_CALLING] = DecodePacketPartyInviteState;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_LOGIN_NOTIFY] = DecodePacketLoginNotify;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CHARGE_LIST] = DecodePacketGameRecharge;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_MONTHCARD_INFO] = DecodePacketMonthCardInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CHAGRE_BACK_REWARD] = DecodePacketRechargeCompensate;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_MULTI_PLAYER_DATA] = DecodePacketMultiPlayer;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_MULTI_PLAYER_ADD] = DecodePacketMultiAdd;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_GOD_SEAL_PACKAGE_EVENT] = DecodePacketRunestoneItem;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_GOD_SEAL_OPERATE_RESULT] = DecodePacketRunestoneOperate;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CAMPAIGN_HORSE_ENDLESS] = DecodePacketCampaignEndless;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CAMPAIGN_QIN_GUARD] = DecodePacketCampaignGuard;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CAMPAIGN_HORSEENDLESS_RANK] = DecodePacketCampaignEndlessRank;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CAR_OPERATE_RESULT] = DecodePacketCaravanOperate;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CAR_SYS_EVENT] = DecodePacketCaravanEvent;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_BACK_LOGIN_REWARD] = DecodePacketPlayerReturnReward;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_VIGOR_TO_EXP] = DecodePacketPlayerReturnReward;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CHARGE_RECORD_VAL] = DecodePacketRechargeMask;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_RUNESTONE_LOTTERY_UPDATE] = DecodePacketRunestoneLottery;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_TSS_DATA] = DecodePacketTssData;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_SHOW_GET_RMB_DAILY] = DecodePacketDailyLoginReward;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_ZERO_INCOME] = DecodePacketZeroRevenueInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_EQUIP_MATERIAL] = DecodePacketEquipMaterial;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_ARENA_SHOP_BUY] = DecodePacketArenaShopResult;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_DAILY_ADVENTURE] = DecodePacketDailyAdventure;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_DAILY_ADVENTURE_INFO] = DecodePacketDailyAdventureInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_SPECIAL_ITEM] = DecodePacketSpecialItem;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CAMPAIGN_TEAM_CONFIG] = DecodePacketPartyLootConfig;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_FRIENDSHIP_GIFT] = DecodePacketFriendshipGift;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_DAILY_MEAL] = DecodePacketMealGiftFlag;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_RMB_QUERY] = DecodePacketQueryRmb;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PLATFORM_VIP] = DecodePacketPlatformVipQuery;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_MAIL_ADD] = DecodePacketAddMail;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_MAIL_READ] = DecodePacketReadMail;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_GUILD_SKILL_INFO] = DecodePacketGuildSpell;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_RESET_LEVEL_COUNT] = DecodePacketResetNormalLevelTimes;

		//cs_decode_packet_sync.cs
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_AUTH_SESSION] = DecodePacketAuthSession;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CREATE_ROLE] = DecodePacketCreateRole;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_ROLE_BASEATTR] = DecodePacketRoleBaseAttr;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_SYNC_START] = DecodePacketSync;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_SYNC_END] = DecodePacketSync;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKAGE_ITEM] = DecodePacketItem;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKAGE_FABAO] = DecodePacketFabao;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKAGE_CHAR] = DecodePacketChar;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKET_CHAR_EQUIP] = DecodePacketCharEquip;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKET_CHAR_FABAO] = DecodePacketCharFabao;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKET_CHAR_SKILL] = DecodePacketCharSkill;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKET_CHAR_BASE_BATTLE_ATTR] = DecodePacketBattleAttr;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKET_BATTLE_ATTR] = DecodePacketBattleAttr;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKET_CHAR_EQUIP_SET] = DecodePacketCharEquipSet;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_CHAR_LEVELUP_INFO] = DecodePacketCharLevelupInfo;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_SEARCH_UPDATE] = DecodePacketSearchUpdate;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_SEARCH_DROP] = DecodePacketSearchDrop;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_FIGHT_DATA] = DecodePacketFightData;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_EQUIP_SKILL_LEVELUP_TABLE] = DecodePacketEquipSkillLevelupTable;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_PACKAGE_EQUIP_FRAGMENT_ATTR] = DecodePacketEquipFragmentAttr;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_HORSE] = DecodePacketHorse;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_HORSE_OPERATE_ANSWER] = DecodePacketHorseOperateAnswer;
		pOnDecodePacket[(int)ZM_SPID.ZM_SID_HORSE_UPGRAD_MATERIAL] = DecodePacketHorseUpgradMaterial;
	}

	private uint DecodePacketU8()
	{
		uint u32Data = m_pReciveBuffer[m_i32Pos];
		m_i32Pos += 1;
		return u32Data;
	}

	private uint DecodePacketU16()
	{
		uint u32Data = (uint)m_pReciveBuffer[m_i32Pos + 0]
			| ((uint)m_pReciveBuffer[m_i32Pos + 1] << 8);
		m_i32Pos += 2;
		return u32Data;
	}

	private uint DecodePacketU32()
	{
		uint u32Data = (uint)m_pReciveBuffer[m_i32Pos + 0]
			| ((uint)m_pReciveBuffer[m_i32Pos + 1] << 8)
			| ((uint)m_pReciveBuffer[m_i32Pos + 2] << 16)
			| ((uint)m_pReciveBuffer[m_i32Pos + 3] << 24);
		m_i32Pos += 4;
		return u32Data;
	}

	private ulong DecodePacketU64()
	{
		ulong u64Low = DecodePacketU32();
		ulong u64High = DecodePacketU32();
		return u64Low | (u64High << 32);
	}

	//u8 长度 + UTF-8, 长度为0表示空串(null)
	private string DecodePacketString()
	{
		int i32Size = (int)DecodePacketU8();
		if (i32Size == 0)
		{
			return null;
		}
		string szData = Encoding.UTF8.GetString(m_pReciveBuffer, m_i32Pos, i32Size);
		m_i32Pos += i32Size;
		return szData;
	}

	//u32 长度 + UTF-8, 长度为0表示空串(null)
	private string DecodePacketStringLong()
	{
		int i32Size = (int)DecodePacketU32();
		if (i32Size == 0)
		{
			return null;
		}
		string szData = Encoding.UTF8.GetString(m_pReciveBuffer, m_i32Pos, i32Size);
		m_i32Pos += i32Size;
		return szData;
	}

	//u16 长度 + 数据
	private byte[] DecodePacketBin()
	{
		int i32Size = (int)DecodePacketU16();
		byte[] pData = new byte[i32Size];
		Array.Copy(m_pReciveBuffer, m_i32Pos, pData, 0, i32Size);
		m_i32Pos += i32Size;
		return pData;
	}

	//u8 个数 + u16 数据
	private int[] DecodePacketU16List()
	{
		int i32Count = (int)DecodePacketU8();
		int[] pi32Data = new int[i32Count];
		for (int i = 0; i < i32Count; i++)
		{
			pi32Data[i] = (int)DecodePacketU16();
		}
		return pi32Data;
	}

	//u8 个数 + u32 数据
	private uint[] DecodePacketU32List()
	{
		int i32Count = (int)DecodePacketU8();
		uint[] pu32Data = new uint[i32Count];
		for (int i = 0; i < i32Count; i++)
		{
			pu32Data[i] = DecodePacketU32();
		}
		return pu32Data;
	}

	//战斗属性: 每项一个 u32
	private void DecodeBaseBattleAttr(int[] pBattleAttr)
	{
		for (int i = 0; i < pBattleAttr.Length; i++)
		{
			pBattleAttr[i] = (int)DecodePacketU32();
		}
	}

	//好友
	private void DecodePacketFriendBase(cs_friend vFriend)
	{
		vFriend.m_szName = DecodePacketString();
		vFriend.m_szGuildName = DecodePacketString();
		vFriend.m_u32Career = DecodePacketU8();
		vFriend.m_i32Level = (int)DecodePacketU16();
		vFriend.m_i32CombatPower = (int)DecodePacketU32();
		vFriend.m_blOnline = DecodePacketU8() != 0;
		vFriend.m_i32DrinkNum = (int)DecodePacketU8();
		vFriend.m_i32FightGodNum = (int)DecodePacketU8();
		vFriend.m_u32GodInviteFlag = DecodePacketU32();
		vFriend.m_u32GoddessInviteFlag = DecodePacketU32();
	}

	//物品基础数据
	private void DecodePacketItemBase(cs_packet_item_base vItemBase)
	{
		vItemBase.m_i32Index = (int)DecodePacketU16();
		vItemBase.m_u32ID = DecodePacketU32();
		vItemBase.m_i32Count = (int)DecodePacketU32();
		vItemBase.m_i32MaxCount = (int)DecodePacketU32();
		vItemBase.m_u32EquipType = DecodePacketU8();
		vItemBase.m_i32EquipMaxLevel = (int)DecodePacketU16();
		vItemBase.m_i32Weight = (int)DecodePacketU16();
		vItemBase.m_u32DiamondNum = DecodePacketU32();
		vItemBase.m_i32CombatPower = (int)DecodePacketU32();
		vItemBase.m_u32EvolutionId = DecodePacketU32();
		vItemBase.m_u32QualityId = DecodePacketU32();
		vItemBase.m_i32blGodSeal = (int)DecodePacketU8();
		vItemBase.m_u32Color = DecodePacketU8();
	}

	//技能
	private void DecodeSkill(cs_skill vSkill)
	{
		vSkill.m_u32Id = DecodePacketU32();
		vSkill.m_i32SkillLevel = (int)DecodePacketU8();
		vSkill.m_i32MaxLevel = (int)DecodePacketU8();
		vSkill.m_i32Damage = (int)DecodePacketU32();
		vSkill.m_i32DamageProb = (int)DecodePacketU16();
		vSkill.m_i32Duration.Set((int)DecodePacketU32());
		vSkill.m_i32CoolDown.Set((int)DecodePacketU32());
		vSkill.m_i32MpCost.Set((int)DecodePacketU32());
		vSkill.m_i32CombatPower = (int)DecodePacketU32();
		vSkill.m_i32EndFrame.Set((int)DecodePacketU32());
	}

	private cs_skill[] DecodeSkillList(int i32Num)
	{
		cs_skill[] pcsSkill = new cs_skill[i32Num];
		for (int i = 0; i < i32Num; i++)
		{
			pcsSkill[i] = new cs_skill();
			DecodeSkill(pcsSkill[i]);
		}
		return pcsSkill;
	}

	//被动技能: 配置部分 + 等级数据部分
	private void DecodePassiveSkill(cs_passive_skill_base vSkillBase, cs_passive_skill vSkill)
	{
		vSkillBase.m_i32Index = (int)DecodePacketU8();
		vSkillBase.m_u32Id = DecodePacketU32();
		vSkillBase.m_u32TriggerType = DecodePacketU8();
		vSkillBase.m_u32EndType = DecodePacketU8();
		for (int i = 0; i < vSkillBase.m_pu32EffectId.Length; i++)
		{
			vSkillBase.m_pu32EffectId[i] = DecodePacketU32();
		}
		vSkill.m_i32Index = vSkillBase.m_i32Index;
		vSkill.m_i32Exp = (int)DecodePacketU32();
		vSkill.m_blLevelDataUpdate = (int)DecodePacketU8();
		vSkill.m_i32Level = (int)DecodePacketU8();
		vSkill.m_i32LevelupExp = (int)DecodePacketU32();
		for (int i = 0; i < vSkill.m_pi32EffectValue.Length; i++)
		{
			vSkill.m_pi32EffectValue[i] = DecodePacketU32();
		}
		vSkill.m_i32Duration = (int)DecodePacketU32();
		vSkill.m_i32TriggerProb = (int)DecodePacketU16();
		vSkill.m_i32CombatPower = (int)DecodePacketU32();
	}

	//战斗角色: 战斗属性在内存中另存一份 (属性 - 随机种子 - 下标) 及其校验和, 见 js_ai_role.CheckSum
	private void DecodeFightRole(cs_fight_role vFightRole, int i32RandomSeed)
	{
		int i;
		vFightRole.m_szName = DecodePacketString();
		vFightRole.m_i32Lucky = (int)DecodePacketU32();
		vFightRole.m_uCareer = DecodePacketU8();
		vFightRole.m_u32Type = DecodePacketU8();
		vFightRole.m_i32RoleLevel = (int)DecodePacketU16();
		vFightRole.m_i32Duration = (int)DecodePacketU32();
		vFightRole.m_szWeaponName = DecodePacketString();
		vFightRole.m_szDressName = DecodePacketString();
		vFightRole.m_szFashionWeaponName = DecodePacketString();
		vFightRole.m_szGuildName = DecodePacketString();
		if (String.IsNullOrEmpty(vFightRole.m_szGuildName))
		{
			vFightRole.m_i16GuildMemRank = -1;
		}
		else
		{
			vFightRole.m_u16GuildRank = (ushort)DecodePacketU16();
			vFightRole.m_i16GuildMemRank = (short)DecodePacketU8();
		}
		vFightRole.m_szRoleBornPoint = DecodePacketString();

		vFightRole.m_i32PassiveSkillNum = (int)DecodePacketU8();
		vFightRole.m_pcsPassiveSkillBase = new cs_passive_skill_base[vFightRole.m_i32PassiveSkillNum];
		vFightRole.m_pcsPassiveSkill = new cs_passive_skill[vFightRole.m_i32PassiveSkillNum];
		for (i = 0; i < vFightRole.m_i32PassiveSkillNum; i++)
		{
			vFightRole.m_pcsPassiveSkillBase[i] = new cs_passive_skill_base();
			vFightRole.m_pcsPassiveSkill[i] = new cs_passive_skill();
			DecodePassiveSkill(vFightRole.m_pcsPassiveSkillBase[i], vFightRole.m_pcsPassiveSkill[i]);
		}

		vFightRole.m_i32SkillNum = (int)DecodePacketU8();
		vFightRole.m_pcsSkill = DecodeSkillList(vFightRole.m_i32SkillNum);
		vFightRole.m_i32NormalAttackNum = (int)DecodePacketU8();
		vFightRole.m_pcsNormalAttack = DecodeSkillList(vFightRole.m_i32NormalAttackNum);

		vFightRole.m_blEnableHorse = (int)DecodePacketU8();
		vFightRole.m_szHorseName = DecodePacketString();
		vFightRole.m_uiHorseWeaponID = DecodePacketU32();
		vFightRole.m_szHorseDressName = DecodePacketString();
		vFightRole.m_i32FightDuration = (int)DecodePacketU32();
		vFightRole.m_i32InvincibleDuration = (int)DecodePacketU32();

		vFightRole.m_i32HorseSkillNum = (int)DecodePacketU8();
		for (i = 0; i < vFightRole.m_i32HorseSkillNum; i++)
		{
			vFightRole.m_pcsHorsePassiveSkillBase[i] = new cs_passive_skill_base();
			vFightRole.m_pcsHorsePassiveSkill[i] = new cs_passive_skill();
			DecodePassiveSkill(vFightRole.m_pcsHorsePassiveSkillBase[i], vFightRole.m_pcsHorsePassiveSkill[i]);
		}

		vFightRole.m_i32FashionSkillNum = (int)DecodePacketU8();
		vFightRole.m_pcsFashionSkill = DecodeSkillList(vFightRole.m_i32FashionSkillNum);

		DecodeBaseBattleAttr(vFightRole.m_pi32BattleAttr);
		vFightRole.m_i32BattleAttrCheckSum = 0;
		for (i = 0; i < vFightRole.m_pi32BattleAttr.Length; i++)
		{
			vFightRole.m_pi32BattleAttrBack[i] = vFightRole.m_pi32BattleAttr[i] - i32RandomSeed - i;
			vFightRole.m_i32BattleAttrCheckSum += vFightRole.m_pi32BattleAttrBack[i];
		}
	}
}
