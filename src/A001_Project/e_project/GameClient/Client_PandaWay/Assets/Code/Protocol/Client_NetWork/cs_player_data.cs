using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 客户端玩家数据: the model of the logged-in player (Game.PlayerData, cs_start.m_PlayerData,
/// cs_encode_packet.m_PlayerData). cs_start's packet handlers feed it through the UpdateXxx(packet)
/// methods; the panels read its state; NetworkRequest fills the request records that cs_encode_packet writes.
/// </summary>
public class cs_player_data
{
    public const int CHAR_EQUIP_NUM = 10;                   //角色装备格数
    public const int CHAR_FABAO_NUM = 12;                   //星位(法宝)格数
    public const int BATTLE_ATTR_NUM = 23;                  //战斗属性个数
    public const int CHAT_PRIVATE_RECENT_MAX = 10;

    public cs_start m_csStart;

    // ---------------------------------------------------------------- 帐号 / 角色
    public string m_szAccount;
    public string m_szPassword;
    public string m_szRoleName;
    public ushort m_u16Career;
    public ushort m_u16Gender;
    public ulong m_u64RoleId;
    public uint m_u32SessionID;
    public uint m_u32HorseID;
    public int m_i32VipLevel;
    public uint m_uiRechargeRMB;
    public uint m_uiRmbCostTotal;
    public int m_i32ArenaRanking;
    public QQVipType m_qqVip;
    public cs_packet_role_list m_RoleList;
    public bool m_blIsSync;

    // ---------------------------------------------------------------- 角色属性
    public uint m_u32Money;
    public int m_i32RMB;
    public int m_i32LotteryRmb;
    public int m_i32Vigor;
    public int m_i32VigorMaxNum;
    public uint m_uiVigorRemainTime;
    public int m_i32FriendPoint;
    public int m_i32StarEssence;
    public int m_i32MountPoint;
    public int SoulPower;
    public int m_i32FabaoRecruitFreeNum;
    public int m_i32ArenaCoin;
    public int m_i32SearchToken;
    public int m_i32GuildGiftReceivedFlag;
    public int m_i32GuildMedal;
    public int m_i32GuildSpellPoint;
    public int m_i32FightArenaPoint;
    public int m_i32FightArenaPointRemainTime;
    public int m_iDailyLoginReward;
    public AttrType updateAttr = AttrType.NONE;
    public int SacrificeMajorGodIndex;
    public PlayerState State = new PlayerState();
    public string SceneRecordPoint;

    // ---------------------------------------------------------------- 角色, 装备, 背包
    public cs_char_data m_MainChar = new cs_char_data();
    public cs_item_data[] m_pItem = new cs_item_data[0];
    public int m_i32ItemNum;
    public int m_i32ItemGridNum;
    public cs_fabao_data[] m_pFabao = new cs_fabao_data[0];
    public int m_i32FabaoNum;
    public int m_i32FabaoGridNum;
    public cs_equip_panel m_EquipPanel = new cs_equip_panel();
    public cs_equip_panel m_OtherRoleEquipPanel = new cs_equip_panel();
    public cs_other_role_info_panel m_OtherRoleInfoPanel = new cs_other_role_info_panel();
    public cs_equip_fragment_data m_csEquipFragment = new cs_equip_fragment_data();
    public cs_packet_equip_decompose m_csEquipDecompose = new cs_packet_equip_decompose();
    public cs_packet_equip_skill_levelup_table m_csEquipSkillLevelupTable;
    public Dictionary<uint, int> m_kEquipMaterialCounts = new Dictionary<uint, int>();
    public Dictionary<uint, int> m_kEquipMaterialDecomposeMaxNums = new Dictionary<uint, int>();
    public cs_runestone_item_data m_kRunestoneItemData = new cs_runestone_item_data();
    public cs_untreated_cultivate_attr m_kUntreatedCultivateAttr;
    public cs_runestone_lottery_data mRunestoneLotteryData = new cs_runestone_lottery_data();
    public cs_fashion_data m_FashionData = new cs_fashion_data();
    public cs_horse_data m_csHorse = new cs_horse_data();
    public cs_horse_upgrad_material_data m_csHorseUpgradMaterial = new cs_horse_upgrad_material_data();

    // ---------------------------------------------------------------- 副本
    public cs_campaign_normal_data[] m_pCampaignNormal = new cs_campaign_normal_data[0];
    public cs_campaign_elite_data[] m_pCampaignElite = new cs_campaign_elite_data[0];
    public int m_i32CampaignNormalNum;
    public int m_i32CampaignEliteNum;
    public int m_i32CampaignNormalProgress;
    public int m_i32CampaignEliteProgress;
    public cs_god_level_panel m_GodLevelPanel = new cs_god_level_panel();
    public cs_packet_fight_got_result m_FightGodResult;
    public cs_packet_campaign_guard m_CampaignGuard;
    public cs_packet_campaign_endless m_CampaignEndless;
    public cs_packet_campaign_fast m_CampaignFast;
    public cs_packet_campaign_fast_rank m_CampaignFastRankPanel;
    public cs_packet_campaign_guard_rank m_CampaignGuardRankPanel;
    public cs_packet_campaign_endless_rank m_CampaignEndlessRankPanel;
    public cs_packet_campaign_endless m_CampaignMountFight;
    public cs_packet_campaign_endless_rank m_CampaignMountFightRankPanel;
    public cs_packet_campaign_guard m_CampaignQinNa;
    public int m_i32FastRewardHas;
    public cs_packet_daily_adventure m_csDailyAdventureData = new cs_packet_daily_adventure();
    public cs_search_data m_csSearchData = new cs_search_data();
    public cs_team_list m_TeamList;
    public cs_team_member_list m_TeamMemberList;
    public cs_team_campaign_info m_TeamCampaignInfo;
    public cs_team_operate_answer m_TeamOperateAnswer;
    public cs_packet_party_invite_state m_kPartyInviteState;
    public PartyLootConfigInfoPacket m_kPartyLootConfig;

    // ---------------------------------------------------------------- 战斗
    public cs_packet_fight_data m_csFightData = new cs_packet_fight_data();
    public cs_fight_result m_csFightResult = new cs_fight_result();
    public cs_c_battle_operate m_BattleOperate = new cs_c_battle_operate();
    public cs_Int32 m_SafeDataServerConfig = new cs_Int32();
    public cs_fight_panel[] m_FightPanel;
    public int m_i32SelfFightPanelIndex;
    public int m_i32EndFightCommand;
    public ArrayList m_CommandControlArray = new ArrayList();
    public byte[] m_pMultiPlayerData;
    public bool m_blMultiPlayerSync;
    public cs_game_settings m_GameSettings = new cs_game_settings();
    public ArenaInfoWithRankReward ArenaInfoWithReward = new ArenaInfoWithRankReward();
    public cs_fight_friend_panel m_FightFriendPanel = new cs_fight_friend_panel();

    // ---------------------------------------------------------------- 服务器配置, 时间
    public cs_packet_event_config m_csServerConfig;
    public cs_data m_Data;
    public cs_packet_cooldown_info m_kCooldownInfo;
    public cs_levelup_panel m_LevelUpPanel = new cs_levelup_panel();

    // ---------------------------------------------------------------- 城镇, 任务, 活动
    public CityUIData m_CityData = new CityUIData();
    public int m_i32MainTaskProgress;
    public ArrayList m_TaskArray = new ArrayList();
    public ArrayList m_Fashion1TaskArray = new ArrayList();
    public ArrayList m_Fashion2TaskArray = new ArrayList();
    public ArrayList m_Fashion3TaskArray = new ArrayList();
    public int m_Fashion1TaskProgress;
    public int m_Fashion2TaskProgress;
    public int m_Fashion3TaskProgress;
    public ArrayList m_OtherRoleArray = new ArrayList();
    public cs_npc_list m_NpcList;
    public Dictionary<uint, List<cs_osa_info_base_panel>> GameOsaInfos = new Dictionary<uint, List<cs_osa_info_base_panel>>();
    public cs_reward_system_info m_RewardSystemInfo;
    public cs_invest_info m_InvestInfo;
    public cs_lottery_panel m_LotteryPanel = new cs_lottery_panel();
    public cs_packet_purchase_info m_PurchasePanel = new cs_packet_purchase_info();
    public LuxuryMealInfo LuxuryMealData = new LuxuryMealInfo();
    public VipPrerogativeInfo VipPrerogative;
    public cs_game_recharge[] m_kGameRecharges = new cs_game_recharge[0];
    public int m_iRechargeMask;
    public cs_month_card_info m_kMonthCardInfo = new cs_month_card_info();
    public bool m_bRechargeCompensate;
    public cs_zero_revenue_info ZeroRevenueInfo;
    public cs_login_notify[] m_kLoginNotices;
    public cs_packet_player_return_reward m_kReturnLoginReward = new cs_packet_player_return_reward();
    public cs_vigor_overflow_getback_info VigorOverflowGetbackInfo = new cs_vigor_overflow_getback_info();
    public cs_packet_GM_notify m_GMNotify;

    // ---------------------------------------------------------------- 社交
    public ChatDataManager ChatManager = new ChatDataManager();
    public MarqueeDataManager MarqueeManager = new MarqueeDataManager();
    public cs_friend_panel m_FriendPanel = new cs_friend_panel();
    public cs_friend_panel m_FriendRequestPanel = new cs_friend_panel();
    public Dictionary<ulong, VigorGiftFromFriend> Id2VigorGift = new Dictionary<ulong, VigorGiftFromFriend>();
    public Dictionary<ulong, VigorDonation2Friend> Id2VigorDonation = new Dictionary<ulong, VigorDonation2Friend>();
    public Dictionary<ulong, MsdkGameFriendDetail> Id2MsdkGameFriend = new Dictionary<ulong, MsdkGameFriendDetail>();
    public int HasGotVigorGiftFromFriendNum;
    public int MaxGotVigorGiftFromFriendNum;
    public bool RefuseDonation;
    public cs_packet_email_list mEmailListSystem = new cs_packet_email_list();
    public cs_packet_email_list mEmailListReward = new cs_packet_email_list();
    public cs_packet_email_answer emailOperateAnswer;

    // ---------------------------------------------------------------- 公会, 商队, 军团战
    public string m_csUnionName;
    public int m_i16UnionPosition = -1;
    public int m_u16GuildRank;
    public cs_union_info m_UnionInfo;
    public cs_union_list m_UnionList;
    public cs_union_list m_UnionListTmp;
    public List<cs_union_list_base> m_kSearchGuildList;
    public cs_union_operate_answer m_CUnionOperateAnswer = new cs_union_operate_answer();
    public int[] GuildSpellLevels;
    public cs_gvg_info m_kGVGInfo = new cs_gvg_info();
    public cs_packet_caravan_operate_answer m_kCaravanOperateAnswer = new cs_packet_caravan_operate_answer();
    public cs_caravan_event_data m_kCaravanEventInfo = new cs_caravan_event_data();

    // ---------------------------------------------------------------- 服务器应答
    public cs_operate_answer m_OperateAnswer = new cs_operate_answer();
    public cs_result_answer m_ResultAnswer = new cs_result_answer();
    public cs_packet_equip_levelup_answer m_EquipLevelupAnswer = new cs_packet_equip_levelup_answer();
    public cs_equip_decompose_answer m_EquipDecomposeAnswer = new cs_equip_decompose_answer();
    public cs_campaign_fight_answer m_CampaignFightAnswer = new cs_campaign_fight_answer();
    public cs_get_reward_answer m_GetRewardAnswer = new cs_get_reward_answer();
    public cs_get_evolution_answer m_GetEvolutionAnswer = new cs_get_evolution_answer();
    public cs_purchase_answer m_PruchaseAnswer = new cs_purchase_answer();
    public cs_horse_operate_answer m_HorseOperateAnswer = new cs_horse_operate_answer();
    public cs_runestone_operate_answer m_kRunestoneOperateAnswer = new cs_runestone_operate_answer();

    // ---------------------------------------------------------------- 客户端请求 (cs_encode_packet 写出)
    public ZM_PACKAGE_TYPE m_i32SrcPackageID;
    public int m_i32OperateIndex;
    public ZM_PACKAGE_TYPE m_i32DstPackageID;
    public int m_i32OperateDstIndex;
    public cs_c_equip_levelup m_EquipLevelup = new cs_c_equip_levelup();
    public cs_c_item_sell m_ItemSell = new cs_c_item_sell();
    public cs_c_equip_compose m_EquipCompose = new cs_c_equip_compose();
    public cs_c_equip_decompose m_EquipDecompose = new cs_c_equip_decompose();
    public cs_c_campaign_fight m_CampaignFight = new cs_c_campaign_fight();
    public cs_c_search m_Search = new cs_c_search();
    public cs_c_horse_operate m_Horse = new cs_c_horse_operate();
    public cs_c_purchase m_Purchase = new cs_c_purchase();
    public cs_c_chat_operate m_ChatOperate = new cs_c_chat_operate();
    public cs_c_message_operate m_MessageOperate = new cs_c_message_operate();
    public cs_c_fight_god_invite_friend m_FightGodInviteFriend = new cs_c_fight_god_invite_friend();
    public cs_c_get_reward m_GetReward = new cs_c_get_reward();
    public cs_c_arena_operate m_ArenaOperate = new cs_c_arena_operate();
    public cs_c_other_role_info m_OtherRoleInfo = new cs_c_other_role_info();
    public cs_c_get_equip_info m_GetEquipInfo = new cs_c_get_equip_info();
    public cs_c_role_move m_RoleMove = new cs_c_role_move();
    public cs_c_task_operate m_TaskOperate = new cs_c_task_operate();
    public cs_c_get_osa_reward m_GetOsaReward = new cs_c_get_osa_reward();
    public cs_c_get_ranking m_GetRanking = new cs_c_get_ranking();
    public cs_c_fashion_operate m_FashionOperate = new cs_c_fashion_operate();
    public cs_c_union_operate m_UnionOperate = new cs_c_union_operate();
    public cs_c_team_operate m_TeamOperate = new cs_c_team_operate();
    public cs_c_check_player_state m_kPlayerStateInfo = new cs_c_check_player_state();
    public cs_c_friendship_gift_request m_friendshipGiftRequest = new cs_c_friendship_gift_request();
    public cs_c_check_gvg_operate m_kCheckGVGOperate = new cs_c_check_gvg_operate();
    public cs_c_control_operate m_ControlOperate = new cs_c_control_operate();
    public cs_c_runestone_operate m_kRunestoneOperate = new cs_c_runestone_operate();
    public cs_c_caravan_operate m_kCaravanOperate = new cs_c_caravan_operate();
    public cs_lottery_operate mLotteryOperate;
    public short m_i16RapidSnatchRepalceCommand;
    public CooldownType m_eCooldownType;
    public ZM_QQ_SHARE_OPERATE m_qqShareOperate;
    public uint m_u32DataStatSetPoint;
    public uint m_u32DataStatNewbieStep;
    public string m_platformQueryJson;
    public uint mReadMailId;
    public uint mGetMailType;
    public TssSdk.AntiDataInfo m_TssAntiDataInfo;

    // ================================================================ 初始化
    /// <summary>
    /// 开始同步主角数据(ZM_SYNC_TYPE.MY_ROLE): the server then sends the whole role again
    /// </summary>
    public void Init()
    {
        m_MainChar = new cs_char_data();
        m_pItem = new cs_item_data[0];
        m_i32ItemNum = 0;
        m_i32ItemGridNum = 0;
        m_pFabao = new cs_fabao_data[0];
        m_i32FabaoNum = 0;
        m_i32FabaoGridNum = 0;
        m_EquipPanel = new cs_equip_panel();
        m_pCampaignNormal = new cs_campaign_normal_data[0];
        m_pCampaignElite = new cs_campaign_elite_data[0];
        m_i32CampaignNormalProgress = 0;
        m_i32CampaignEliteProgress = 0;
        m_TaskArray.Clear();
        m_Fashion1TaskArray.Clear();
        m_Fashion2TaskArray.Clear();
        m_Fashion3TaskArray.Clear();
        m_kEquipMaterialCounts.Clear();
        m_kEquipMaterialDecomposeMaxNums.Clear();
        GameOsaInfos.Clear();
    }

    // ================================================================ 角色
    private const int SYNC_MY_ROLE = 0;

    /// <summary>
    /// 同步类型0是主角, 其他是查看的其他角色(m_OtherRoleInfoPanel)
    /// </summary>
    private cs_char_data GetSyncChar(int i32SyncType)
    {
        if (i32SyncType == SYNC_MY_ROLE)
        {
            return m_MainChar;
        }
        if (m_OtherRoleInfoPanel.m_MainChar == null)
        {
            m_OtherRoleInfoPanel.m_MainChar = new cs_char_data();
        }
        return m_OtherRoleInfoPanel.m_MainChar;
    }

    private cs_equip_panel GetSyncEquipPanel(int i32SyncType)
    {
        return i32SyncType == SYNC_MY_ROLE ? m_EquipPanel : m_OtherRoleEquipPanel;
    }

    public void UpdateRoleList(cs_packet_role_list roleList)
    {
        m_RoleList = roleList;
    }

    public void UpdateChar(cs_packet_char Char, int i32SyncType)
    {
        cs_char_data csChar = GetSyncChar(i32SyncType);
        csChar.m_i32Career = Char.m_i32Career;
        csChar.m_i32Level = Char.m_i32Level;
        csChar.m_i32Exp = Char.m_i32Exp;
        csChar.m_i32LevelUpExp = Char.m_i32LevelUpExp;
        csChar.m_szPrefabSkinName = Char.m_szPrefabSkinName;
        csChar.m_szPrefabWeaponName = Char.m_szPrefabWeaponName;
        csChar.m_i32StarPosProgress = Char.m_i32StarPosProgress;
        GrowStarPos(csChar, csChar.m_i32StarPosProgress);
        csChar.m_i32EquipSetLevel = Char.m_i32EquipSetLevel;
        csChar.m_i32WeightMax = Char.m_i32WeightMax;
        UpdateEquipPanel(i32SyncType);
    }

    /// <summary>
    /// 星位(法宝)格数随激活的星位增加
    /// </summary>
    private static void GrowStarPos(cs_char_data csChar, int i32Num)
    {
        if (csChar.m_pFabao.Length < i32Num)
        {
            Array.Resize(ref csChar.m_pFabao, i32Num);
        }
    }

    public void UpdateCharLevelupInfo(cs_packet_char_levelup_info CharLevelup)
    {
        m_MainChar.m_i32Level = CharLevelup.m_i32Level;
        m_MainChar.m_i32Exp = CharLevelup.m_i32Exp;
        m_MainChar.m_i32LevelUpExp = CharLevelup.m_i32LevelUpExp;
        m_LevelUpPanel.m_i32DonateCoinExpGot = CharLevelup.m_i32DonateCoinExpGot;
        m_LevelUpPanel.m_i32DonateCoinContrGot = CharLevelup.m_i32DonateCoinContrGot;
        if (CharLevelup.ArenaShopBuyCounts != null)
        {
            m_LevelUpPanel.ArenaShopBuyCounts = CharLevelup.ArenaShopBuyCounts;
        }
        UpdateEquipPanel(SYNC_MY_ROLE);
    }

    public cs_levelup_panel GetLevelupPanel()
    {
        return m_LevelUpPanel;
    }

    /// <summary>
    /// 角色基础属性(ZM_PACKAGE_TYPE 3): the role's total battle attributes, indexed like the item attributes
    /// </summary>
    public void UpdateCharBaseBattleAttr(cs_packet_battle_attr data, int i32SyncType)
    {
        cs_char_data csChar = GetSyncChar(i32SyncType);
        CopyBattleAttr(data.m_pBattleAttr, csChar.m_pBattleAttr);
        csChar.m_i32CombatPower = data.m_i32CombatPower;
        UpdateEquipPanel(i32SyncType);
    }

    public void UpdateRoleBaseAttr(cs_packet_event_role_attr attr)
    {
        if (attr.m_i32LotteryRmb > m_i32LotteryRmb)
        {
            updateAttr = AttrType.LotteryRmb;
        }
        else if (attr.m_i32RMB != m_i32RMB)
        {
            updateAttr = AttrType.RMB;
        }
        else if (attr.m_u32Money != m_u32Money)
        {
            updateAttr = AttrType.MONEY;
        }
        else if (attr.m_i32Vigor != m_i32Vigor)
        {
            updateAttr = AttrType.VIGOR;
        }
        else if (attr.m_i32StarEssence != m_i32StarEssence)
        {
            updateAttr = AttrType.STAR_ESSENCE;
        }

        m_u32Money = attr.m_u32Money;
        m_i32RMB = attr.m_i32RMB;
        m_i32LotteryRmb = attr.m_i32LotteryRmb;
        m_i32Vigor = attr.m_i32Vigor;
        m_i32FriendPoint = attr.m_i32FriendPoint;
        m_i32StarEssence = attr.m_i32StarEssence;
        m_i32MountPoint = attr.m_i32MountPoint;
        SoulPower = attr.m_i32SoulPower;
        m_i32FabaoRecruitFreeNum = attr.m_i32FabaoRecruitFreeNum;
        m_i32ArenaCoin = attr.m_i32ArenaCoin;
        m_i32SearchToken = attr.m_i32SearchToken;
        m_i32GuildGiftReceivedFlag = attr.m_i32GuildGiftReceivedFlag;
        m_i32GuildMedal = attr.m_i32GuildMedal;
        m_i32GuildSpellPoint = attr.m_i32GuildSpellPoint;
        m_uiRmbCostTotal = attr.m_uiRmbCostTotal;
    }

    public int GetRoleCombatPower()
    {
        return m_MainChar.GetCombatPower();
    }

    public bool IsSameCareerType(cs_item_data itemData)
    {
        if (itemData == null)
        {
            return false;
        }
        // m_i32Career: the career that may wear the item, -1 = every career
        return itemData.m_i32Career < 0 || itemData.m_i32Career == m_MainChar.m_i32Career;
    }

    // ================================================================ 属性面板
    // item and role battle attributes are indexed like dbc_name_battleattr (UIPrompt.ShowEquipAttrEmission)
    public const int ATTR_DAMAGE_MIN = 0;
    public const int ATTR_DAMAGE_MAX = 1;
    public const int ATTR_DEFENSE = 2;
    public const int ATTR_HP = 3;
    public const int ATTR_CRI_LEVEL = 4;
    public const int ATTR_DODGE_LEVEL = 5;
    public const int ATTR_HIT_LEVEL = 6;
    public const int ATTR_CRI_DAMAGE = 7;

    private static void CopyBattleAttr(int[] src, int[] dst)
    {
        if (src == null)
        {
            return;
        }
        Array.Copy(src, dst, Math.Min(src.Length, dst.Length));
    }

    /// <summary>
    /// 等级属性(命中/闪避/暴击)换算成对同级目标的百分比
    /// </summary>
    private static int RatingToProb(int i32Rating, int i32EnemyLevel)
    {
        if (i32Rating <= 0)
        {
            return 0;
        }
        return i32Rating * 100 / (i32Rating + i32EnemyLevel * 10 + 100);
    }

    private void UpdateEquipPanel(int i32SyncType)
    {
        cs_char_data csChar = GetSyncChar(i32SyncType);
        cs_equip_panel panel = GetSyncEquipPanel(i32SyncType);
        int[] attr = csChar.m_pBattleAttr;

        panel.m_i32HP = attr[ATTR_HP];
        panel.m_i32DamageMin = attr[ATTR_DAMAGE_MIN];
        panel.m_i32DamageMax = attr[ATTR_DAMAGE_MAX];
        panel.m_i32Defense = attr[ATTR_DEFENSE];
        panel.m_i32CriLevel = attr[ATTR_CRI_LEVEL];
        panel.m_i32DodgeLevel = attr[ATTR_DODGE_LEVEL];
        panel.m_i32HitLevel = attr[ATTR_HIT_LEVEL];
        panel.m_i32CriDamage = attr[ATTR_CRI_DAMAGE];
        panel.m_i32EnemyLevel = csChar.m_i32Level;
        panel.m_i32HitProb = RatingToProb(panel.m_i32HitLevel, panel.m_i32EnemyLevel);
        panel.m_i32DodgeProb = RatingToProb(panel.m_i32DodgeLevel, panel.m_i32EnemyLevel);
        panel.m_i32CriProb = RatingToProb(panel.m_i32CriLevel, panel.m_i32EnemyLevel);
        panel.m_i32CriDamageProb = RatingToProb(panel.m_i32CriDamage, panel.m_i32EnemyLevel);

        int i32Weight = 0;
        for (int i = 0; i < csChar.m_pEquip.Length; ++i)
        {
            if (csChar.m_pEquip[i] != null)
            {
                i32Weight += csChar.m_pEquip[i].m_i32Weight;
            }
        }
        panel.m_i32Weight = i32Weight;
        panel.m_i32WeightMax = csChar.m_i32WeightMax;
    }

    public cs_equip_panel GetEquipPanel()
    {
        return m_EquipPanel;
    }

    public cs_equip_panel GetOtherRoleEquipPanel()
    {
        return m_OtherRoleEquipPanel;
    }

    // ================================================================ 背包
    private static T[] ResizePackage<T>(T[] array, int i32Size) where T : class
    {
        if (i32Size < 0)
        {
            i32Size = 0;
        }
        if (array != null && array.Length == i32Size)
        {
            return array;
        }
        T[] result = new T[i32Size];
        if (array != null)
        {
            Array.Copy(array, result, Math.Min(array.Length, i32Size));
        }
        return result;
    }

    public void SetItemPackageParam(int i32MaxGridNum, int i32GridNum)
    {
        m_pItem = ResizePackage(m_pItem, i32MaxGridNum);
        m_i32ItemGridNum = i32GridNum;
    }

    public void SetFabaoPackageParam(int i32MaxGridNum, int i32GridNum)
    {
        m_pFabao = ResizePackage(m_pFabao, i32MaxGridNum);
        m_i32FabaoGridNum = i32GridNum;
    }

    public void UpdateItem(cs_packet_item itemBaseAttr)
    {
        for (int i = 0; i < itemBaseAttr.m_i32Num; ++i)
        {
            int i32Index = itemBaseAttr.m_pi32Index[i];
            if (i32Index < 0 || i32Index >= m_pItem.Length)
            {
                continue;
            }
            cs_item_data item = itemBaseAttr.m_pItem[i];
            if (item != null)
            {
                item.m_i32Index = i32Index;
            }
            m_pItem[i32Index] = item;
        }
        m_i32ItemNum = CountNotNull(m_pItem);
    }

    public void UpdateFabao(cs_packet_fabao fabaoBaseAttr)
    {
        for (int i = 0; i < fabaoBaseAttr.m_i32Num; ++i)
        {
            int i32Index = fabaoBaseAttr.m_pi32Index[i];
            if (i32Index < 0 || i32Index >= m_pFabao.Length)
            {
                continue;
            }
            m_pFabao[i32Index] = fabaoBaseAttr.m_pFabao[i];
        }
        m_i32FabaoNum = CountNotNull(m_pFabao);
    }

    private static int CountNotNull<T>(T[] array) where T : class
    {
        int i32Num = 0;
        for (int i = 0; i < array.Length; ++i)
        {
            if (array[i] != null)
            {
                ++i32Num;
            }
        }
        return i32Num;
    }

    public void UpdateCharEquip(cs_packet_char_equip charEquip, int i32SyncType)
    {
        cs_char_data csChar = GetSyncChar(i32SyncType);
        for (int i = 0; i < charEquip.m_i32Num; ++i)
        {
            int i32Index = charEquip.m_pi32Index[i];
            if (i32Index < 0 || i32Index >= csChar.m_pEquip.Length)
            {
                continue;
            }
            cs_item_data item = charEquip.m_pItem[i];
            if (item != null)
            {
                item.m_i32Index = i32Index;
            }
            csChar.m_pEquip[i32Index] = item;
        }
        UpdateEquipPanel(i32SyncType);
    }

    public void UpdateCharFabao(cs_packet_char_fabao charFabao, int i32SyncType)
    {
        cs_char_data csChar = GetSyncChar(i32SyncType);
        for (int i = 0; i < charFabao.m_i32Num; ++i)
        {
            int i32Index = charFabao.m_pi32Index[i];
            if (i32Index < 0)
            {
                continue;
            }
            GrowStarPos(csChar, i32Index + 1);
            csChar.m_pFabao[i32Index] = charFabao.m_pFabao[i];
        }
    }

    public void UpdateCharEquipSet(cs_packet_char_equip_set equipSet, int i32SyncType)
    {
        GetSyncChar(i32SyncType).m_EquipSet = equipSet;
    }

    public void UpdateCharSkill(cs_packet_char_skill charSkill, int i32SyncType)
    {
        GetSyncChar(i32SyncType).m_pSkill = charSkill;
    }

    /// <summary>
    /// 背包物品(0)的战斗属性
    /// </summary>
    public void UpdateItemBattleAttr(cs_packet_battle_attr battleAttr)
    {
        if (battleAttr.m_i32Index < 0 || battleAttr.m_i32Index >= m_pItem.Length)
        {
            return;
        }
        SetItemBattleAttr(m_pItem[battleAttr.m_i32Index], battleAttr);
    }

    /// <summary>
    /// 身上装备(100)的战斗属性
    /// </summary>
    public void UpdateCharEquipBattleAttr(cs_packet_battle_attr battleAttr, int i32SyncType)
    {
        cs_char_data csChar = GetSyncChar(i32SyncType);
        if (battleAttr.m_i32Index < 0 || battleAttr.m_i32Index >= csChar.m_pEquip.Length)
        {
            return;
        }
        SetItemBattleAttr(csChar.m_pEquip[battleAttr.m_i32Index], battleAttr);
    }

    private static void SetItemBattleAttr(cs_item_data item, cs_packet_battle_attr battleAttr)
    {
        if (item == null)
        {
            return;
        }
        CopyBattleAttr(battleAttr.m_pBattleAttr, item.m_pBattleAttr);
        CopyBattleAttr(battleAttr.m_pNextLevelBattleAttr, item.m_pNextLevelBattleAttr);
        item.m_i32CombatPower = battleAttr.m_i32CombatPower;
    }

    /// <summary>
    /// 星位上法宝(101)的战斗属性
    /// </summary>
    public void UpdateCharFabaoBattleAttr(cs_packet_battle_attr battleAttr, int i32SyncType)
    {
        cs_char_data csChar = GetSyncChar(i32SyncType);
        if (battleAttr.m_i32Index < 0 || battleAttr.m_i32Index >= csChar.m_pFabao.Length)
        {
            return;
        }
        SetFabaoBattleAttr(csChar.m_pFabao[battleAttr.m_i32Index], battleAttr);
    }

    /// <summary>
    /// 魂魄背包(1)的战斗属性
    /// </summary>
    public void UpdateSoulItemBattleAttr(cs_packet_battle_attr battleAttr)
    {
        if (battleAttr.m_i32Index < 0 || battleAttr.m_i32Index >= m_pFabao.Length)
        {
            return;
        }
        SetFabaoBattleAttr(m_pFabao[battleAttr.m_i32Index], battleAttr);
    }

    private static void SetFabaoBattleAttr(cs_fabao_data fabao, cs_packet_battle_attr battleAttr)
    {
        if (fabao == null)
        {
            return;
        }
        CopyBattleAttr(battleAttr.m_pBattleAttr, fabao.m_pBattleAttr);
        fabao.m_i32CombatPower = battleAttr.m_i32CombatPower;
    }

    // ================================================================ 物品类型, 材料
    /// <summary>
    /// 物品ID所在的表决定物品类型 (每张表从 m_Id 起编号)
    /// </summary>
    public ZM_ITEM_TYPE GetItemType(uint u32ItemID)
    {
        cs_table table = dbc.m_Table;
        if (IsTableId(table.m_csTableEquip, u32ItemID))
            return ZM_ITEM_TYPE.EQUIP;
        if (IsTableId(table.m_csTableEquipFragment, u32ItemID))
            return ZM_ITEM_TYPE.MaterialFrag;
        if (IsTableId(table.m_csTableEquipMaterial, u32ItemID))
            return ZM_ITEM_TYPE.EquipMaterial;
        if (IsTableId(table.m_csTableHorseMaterial, u32ItemID))
            return ZM_ITEM_TYPE.ITEM;
        if (IsTableId(table.m_csTableFashion, u32ItemID))
            return ZM_ITEM_TYPE.FASHION;
        if (IsTableId(table.m_csTableFashionEssence, u32ItemID))
            return ZM_ITEM_TYPE.FASHION_ESSENCE;
        if (IsTableId(table.m_csTableRunestone, u32ItemID))
            return ZM_ITEM_TYPE.RUNESTONE;
        if (IsTableId(table.m_csTableHolyWeapon, u32ItemID))
            return ZM_ITEM_TYPE.HolyWeapon;
        if (IsTableId(table.m_csTableSoulItem, u32ItemID))
            return ZM_ITEM_TYPE.SoulItem;
        if (IsTableId(table.m_csTableIconInfo, u32ItemID))
            return ZM_ITEM_TYPE.IconInfo;
        return ZM_ITEM_TYPE.END;
    }

    private static bool IsTableId(cs_table_list list, uint u32Id)
    {
        return list != null && list.m_i32Num > 0 && u32Id >= list.m_Id && u32Id < list.m_Id + (uint)list.m_i32Num;
    }

    /// <summary>
    /// 货币类物品(金币, 元宝, 体力...)在道具表(dbc_icon_info)中的下标; 没有则返回 uint.MaxValue
    /// </summary>
    public uint GetIconInfoIndex(ZM_ITEM_TYPE eItemType)
    {
        cs_table_list iconInfo = dbc.m_Table.m_csTableIconInfo;
        int i32Num = iconInfo != null ? iconInfo.m_i32Num : 0;
        for (uint i = 0; i < i32Num; ++i)
        {
            if (dbc.m_Table.GetIconInfoType(i) == eItemType)
            {
                return i;
            }
        }
        return uint.MaxValue;
    }

    /// <summary>
    /// 玩家拥有的进化材料数量: 材料库存 + 背包里的物品
    /// </summary>
    public Dictionary<uint, int> MaterialCountInit()
    {
        Dictionary<uint, int> counts = new Dictionary<uint, int>(m_kEquipMaterialCounts);
        for (int i = 0; i < m_pItem.Length; ++i)
        {
            cs_item_data item = m_pItem[i];
            if (item == null)
            {
                continue;
            }
            int i32Count = item.m_i32Count > 0 ? item.m_i32Count : 1;
            int i32Old;
            counts.TryGetValue(item.m_u32ID, out i32Old);
            counts[item.m_u32ID] = i32Old + i32Count;
        }
        return counts;
    }

    /// <summary>
    /// 进化材料是否拥有, 或能由碎片合成, 或能由拥有的材料进化得到
    /// </summary>
    public EvolveState CheckMaterial(uint u32MaterialID, Dictionary<uint, int> materialCount = null, List<uint> checkedIDs = null)
    {
        if (materialCount == null)
        {
            materialCount = MaterialCountInit();
        }
        if (checkedIDs == null)
        {
            checkedIDs = new List<uint>();
        }

        int i32Count;
        if (materialCount.TryGetValue(u32MaterialID, out i32Count) && i32Count > 0)
        {
            materialCount[u32MaterialID] = i32Count - 1;
            return EvolveState.MaterialExsit;
        }

        ZM_ITEM_TYPE eType = GetItemType(u32MaterialID);
        if (eType == ZM_ITEM_TYPE.MaterialFrag)
        {
            return GetFragmentNum(u32MaterialID) >= dbc.m_Table.GetEquipFragmentNum(u32MaterialID) ? EvolveState.CanCompose : EvolveState.MaterialFragLack;
        }
        if (eType != ZM_ITEM_TYPE.EQUIP && eType != ZM_ITEM_TYPE.EquipMaterial)
        {
            return EvolveState.ItemTypeErr;
        }

        uint u32FragID = dbc.m_Table.GetEquipFragmentID(u32MaterialID);
        if (u32FragID != 0 && GetFragmentNum(u32FragID) >= dbc.m_Table.GetEquipFragmentNum(u32FragID))
        {
            return EvolveState.CanCompose;
        }

        if (checkedIDs.Contains(u32MaterialID))
        {
            return EvolveState.MaterialLack;
        }
        checkedIDs.Add(u32MaterialID);

        cs_equip_tree_data tree = dbc.m_Table.GetEquipEvolutionTree(eType, u32MaterialID);
        if (tree == null || tree.m_aMaterialIDs == null || tree.i32MaterialNum < 1 || u32FragID != 0)
        {
            return EvolveState.MaterialLack;
        }
        for (int i = 0; i < tree.i32MaterialNum && i < tree.m_aMaterialIDs.Length; ++i)
        {
            EvolveState eState = CheckMaterial(tree.m_aMaterialIDs[i], materialCount, checkedIDs);
            if (eState != EvolveState.MaterialExsit)
            {
                return EvolveState.MaterialLack;
            }
        }
        return EvolveState.CanEvolve;
    }

    private int GetFragmentNum(uint u32FragmentID)
    {
        int i32Index = dbc.m_Table.GetEquipFragmentIndex(u32FragmentID);
        int[] nums = m_csEquipFragment.m_pi32FragmentNum;
        if (i32Index < 0 || nums == null || i32Index >= nums.Length)
        {
            return 0;
        }
        return nums[i32Index];
    }

    public void UpdateEquipMaterial(EquipMaterialInfoPacket info)
    {
        uint u32HashID = dbc.m_Table.GetEquipMaterialHashID();
        for (int i = 0; i < info.UpdateNum; ++i)
        {
            uint u32ID = u32HashID + info.MaterialIndexes[i];
            m_kEquipMaterialCounts[u32ID] = info.MaterialCounts[i];
            m_kEquipMaterialDecomposeMaxNums[u32ID] = info.DecomposeMaxNums[i];
            // 装备界面从材料表读数量和可分解碎片数
            dbc.m_Table.SetEquipMaterialDynamicInfo(u32ID, info.MaterialCounts[i], info.DecomposeMaxNums[i]);
        }
    }

    public bool HasSuperiorSoulItem(uint u32SoulType, uint u32Color, int i32CombatPower)
    {
        for (int i = 0; i < m_pFabao.Length; ++i)
        {
            cs_fabao_data soul = m_pFabao[i];
            if (soul != null && soul.m_u32FabaoType == u32SoulType && soul.m_u32Color >= u32Color && soul.m_i32CombatPower > i32CombatPower)
            {
                return true;
            }
        }
        return false;
    }

    // ================================================================ 装备操作应答
    public void UpdateEquipFragment(cs_packet_equip_fragment frag)
    {
        m_csEquipFragment.m_bPriorUniversalFrag = frag.m_bPriorUniversalFrag;
        for (int i = 0; i < frag.m_i32Num; ++i)
        {
            int i32Index = frag.m_pi32Index[i];
            if (i32Index < 0)
            {
                continue;
            }
            if (m_csEquipFragment.m_pi32FragmentNum == null || i32Index >= m_csEquipFragment.m_pi32FragmentNum.Length)
            {
                int[] nums = new int[Math.Max(i32Index + 1, m_csServerConfig != null ? m_csServerConfig.m_i32EquipFragmentMaxNum : 0)];
                if (m_csEquipFragment.m_pi32FragmentNum != null)
                {
                    Array.Copy(m_csEquipFragment.m_pi32FragmentNum, nums, m_csEquipFragment.m_pi32FragmentNum.Length);
                }
                m_csEquipFragment.m_pi32FragmentNum = nums;
                int[,] attrs = new int[nums.Length, BATTLE_ATTR_NUM];
                Array.Copy(m_csEquipFragment.m_pBattleAttr, attrs, m_csEquipFragment.m_pBattleAttr.Length);
                m_csEquipFragment.m_pBattleAttr = attrs;
            }
            m_csEquipFragment.m_pi32FragmentNum[i32Index] = frag.m_pi32FragmentNum[i];
        }
    }

    public void UpdateEquipFragmentAttr(cs_packet_equip_fragment_attr FragAttr)
    {
        int[,] attrs = m_csEquipFragment.m_pBattleAttr;
        if (FragAttr.m_i32Index < 0 || FragAttr.m_i32Index >= attrs.GetLength(0))
        {
            return;
        }
        for (int i = 0; i < BATTLE_ATTR_NUM && i < FragAttr.m_pBattleAttr.Length; ++i)
        {
            attrs[FragAttr.m_i32Index, i] = FragAttr.m_pBattleAttr[i];
        }
    }

    public void UpdateEquipLevelupAnswer(cs_packet_equip_levelup_answer LevelupAnswer)
    {
        m_EquipLevelupAnswer = LevelupAnswer;
    }

    public void UpdateEquipDecompose(cs_packet_equip_decompose Decompose)
    {
        m_csEquipDecompose = Decompose;
    }

    public void UpdateEquipDecomposeAnswer(cs_packet_event_result_answer DecomposeAnswer)
    {
        m_EquipDecomposeAnswer.m_u32ComandID = DecomposeAnswer.m_u32CID;
        m_EquipDecomposeAnswer.m_i32ErrorCode = DecomposeAnswer.m_i32ErrorCode;
        m_EquipDecomposeAnswer.m_i32FragmentType = DecomposeAnswer.m_i32FragmentType;
        m_EquipDecomposeAnswer.m_i32FragmentNum = DecomposeAnswer.m_i32FragmentNum;
    }

    public void UpdateEquipSkillLevelupTable(cs_packet_equip_skill_levelup_table EquipSkillLevelup)
    {
        m_csEquipSkillLevelupTable = EquipSkillLevelup;
    }

    public void UpdateOperateAnswer(cs_packet_event_operate_answer Answer)
    {
        m_OperateAnswer.m_u32CID = Answer.m_u32CID;
        m_OperateAnswer.m_i32ErrorCode = Answer.m_i32ErrorCode;
        m_OperateAnswer.m_i32DstObjIndex = Answer.m_i32DstObjIndex;
        m_OperateAnswer.m_i32Fragment = Answer.m_i32Fragment;
    }

    public void UpdateResultAnswer(cs_packet_event_result_answer resultAnswer)
    {
        m_ResultAnswer.m_u32CID = resultAnswer.m_u32CID;
        m_ResultAnswer.m_i32ErrorCode = resultAnswer.m_i32ErrorCode;
        m_ResultAnswer.m_u32CommandID = resultAnswer.m_u32CommandID;
    }

    public void UpdateGetRewardAnswer(cs_packet_event_get_reward_answer GetRewardAnswer)
    {
        m_GetRewardAnswer = GetRewardAnswer.GetRewardAns;
        if (m_GetRewardAnswer.m_i32ErrorCode == 0 && m_GetRewardAnswer.m_u32RewardType == ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_SOUL_SACRIFICE)
        {
            // 献祭后当前的主神
            SacrificeMajorGodIndex = m_GetRewardAnswer.m_iCurMajorGod;
        }
    }

    /// <summary>
    /// 装备进化/查看应答: 物品基础数据 + (下标, 值)形式的战斗属性
    /// </summary>
    public void UpdateGetEvolutionAnswer(cs_packet_get_evolution_answer GetEvolutionAnswer)
    {
        cs_get_evolution_answer answer = new cs_get_evolution_answer();
        answer.m_i32Type = GetEvolutionAnswer.m_i32Type;
        answer.m_i32ErrorCode = GetEvolutionAnswer.m_i32ErrorCode;
        answer.CanEvolve = GetEvolutionAnswer.CanEvolve;
        answer.HasMaterialAttr = GetEvolutionAnswer.HasMaterialAttr;
        if (GetEvolutionAnswer.CanEvolve)
        {
            cs_packet_item_base itemBase = GetEvolutionAnswer.m_ItemBase;
            answer.m_i32Index = itemBase.m_i32Index;
            answer.m_u32ID = itemBase.m_u32ID;
            answer.m_i32Count = itemBase.m_i32Count;
            answer.m_i32MaxCount = itemBase.m_i32MaxCount;
            answer.m_u32EquipType = itemBase.m_u32EquipType;
            answer.m_i32EquipMaxLevel = itemBase.m_i32EquipMaxLevel;
            answer.m_i32Weight = itemBase.m_i32Weight;
            answer.m_u32DiamondNum = itemBase.m_u32DiamondNum;
            answer.m_i32CombatPower = itemBase.m_i32CombatPower;
            answer.m_u32EvolutionId = itemBase.m_u32EvolutionId;
            answer.m_u32QualityId = itemBase.m_u32QualityId;
            answer.m_i32blGodSeal = itemBase.m_i32blGodSeal;
            answer.m_u32Color = itemBase.m_u32Color;
            answer.m_i32Level = GetEvolutionAnswer.m_i32Level;
            answer.m_pBattleAttr = new int[BATTLE_ATTR_NUM];
            for (int i = 0; i < GetEvolutionAnswer.m_i32Num; ++i)
            {
                int i32Attr = GetEvolutionAnswer.m_pi32Index[i];
                if (i32Attr >= 0 && i32Attr < BATTLE_ATTR_NUM)
                {
                    answer.m_pBattleAttr[i32Attr] = GetEvolutionAnswer.m_pBattleAttr[i];
                }
            }
        }
        if (GetEvolutionAnswer.HasMaterialAttr)
        {
            answer.m_pMaterialBattleAttr = new int[BATTLE_ATTR_NUM];
            for (int i = 0; i < GetEvolutionAnswer.m_i32MaterialAttrNum; ++i)
            {
                int i32Attr = GetEvolutionAnswer.m_pi32MaterialIndex[i];
                if (i32Attr >= 0 && i32Attr < BATTLE_ATTR_NUM)
                {
                    answer.m_pMaterialBattleAttr[i32Attr] = GetEvolutionAnswer.m_pMaterialBattleAttr[i];
                }
            }
        }
        m_GetEvolutionAnswer = answer;
    }

    // ================================================================ 副本
    private static T[] GrowArray<T>(T[] array, int i32Size) where T : class, new()
    {
        if (array != null && array.Length >= i32Size)
        {
            return array;
        }
        T[] result = new T[i32Size];
        int i = 0;
        if (array != null)
        {
            Array.Copy(array, result, array.Length);
            i = array.Length;
        }
        for (; i < i32Size; ++i)
        {
            result[i] = new T();
        }
        return result;
    }

    /// <summary>
    /// 普通(102)/精英(103)副本的章节信息
    /// </summary>
    public void UpdateCampaignNormal(cs_packet_campaign_normal Campaign_Normal)
    {
        cs_campaign_normal_data data;
        if (Campaign_Normal.m_u32PacketID == (uint)ZM_SPID.ZM_SID_CAMPAIGN_ELITE)
        {
            m_pCampaignElite = GrowArray(m_pCampaignElite, Math.Max(Campaign_Normal.m_i32CampaignIndex + 1, m_i32CampaignEliteNum));
            m_i32CampaignEliteProgress = Campaign_Normal.m_i32CampaignProgress;
            data = m_pCampaignElite[Campaign_Normal.m_i32CampaignIndex];
        }
        else
        {
            m_pCampaignNormal = GrowArray(m_pCampaignNormal, Math.Max(Campaign_Normal.m_i32CampaignIndex + 1, m_i32CampaignNormalNum));
            m_i32CampaignNormalProgress = Campaign_Normal.m_i32CampaignProgress;
            data = m_pCampaignNormal[Campaign_Normal.m_i32CampaignIndex];
        }

        data.m_i32LevelTotal = Campaign_Normal.m_i32LevelTotal;
        data.m_i32LevelProgress = Campaign_Normal.m_i32LevelProgress;
        for (int i = Campaign_Normal.m_i32LevelUpdateIndex; i < Campaign_Normal.m_i32LevelUpdateIndex + Campaign_Normal.m_i32LevelUpdateNum && i < data.m_i32LevelStarNum.Length; ++i)
        {
            data.m_i32LevelStarNum[i] = Campaign_Normal.m_pi32StarLevelState[i];
            data.m_pi32ResetCosts[i] = Campaign_Normal.m_pi32ResetCosts[i];
            data.m_pi32FightNum[i] = Campaign_Normal.m_pi32FightNum[i];
            data.m_pi32FightNumMax[i] = Campaign_Normal.m_pi32FightNumMax[i];
            data.m_pi32VigorCost[i] = Campaign_Normal.m_pi32VigorCost[i];
            data.m_pi32RequestRoleLevel[i] = Campaign_Normal.m_pi32RequestRoleLevel[i];
            data.m_pi32AttackCombMin[i] = Campaign_Normal.m_pi32AttackCombMin[i];
            data.m_pi32HittedMax[i] = Campaign_Normal.m_pi32HittedMax[i];
            data.m_pi32TimeMax[i] = Campaign_Normal.m_pi32TimeMax[i];
            data.m_pi32FreeReviveTimes[i] = Campaign_Normal.m_pi32FreeReviveTimes[i];
        }
    }

    /// <summary>
    /// 每日重置普通副本挑战次数
    /// </summary>
    public void NormalLevelTimesUpdate()
    {
        for (int i = 0; i < m_pCampaignNormal.Length; ++i)
        {
            Array.Clear(m_pCampaignNormal[i].m_pi32FightNum, 0, m_pCampaignNormal[i].m_pi32FightNum.Length);
        }
    }

    private static cs_level_panel CreateLevelPanel(cs_campaign_normal_data data, int i32LevelIndex)
    {
        cs_level_panel panel = new cs_level_panel();
        if (data == null || i32LevelIndex < 0 || i32LevelIndex >= data.m_i32LevelStarNum.Length)
        {
            return panel;
        }
        panel.m_i32LevelProgress = data.m_i32LevelProgress;
        panel.m_i32RequestRoleLevel = data.m_pi32RequestRoleLevel[i32LevelIndex];
        panel.m_i32VigorCost = data.m_pi32VigorCost[i32LevelIndex];
        panel.m_i32FightNum = data.m_pi32FightNum[i32LevelIndex];
        panel.m_i32FightNumMax = data.m_pi32FightNumMax[i32LevelIndex];
        panel.m_i32ResetCost = data.m_pi32ResetCosts[i32LevelIndex];
        panel.m_iFreeReviveTimes = data.m_pi32FreeReviveTimes[i32LevelIndex];
        panel.m_i32AttackCombMin = data.m_pi32AttackCombMin[i32LevelIndex];
        panel.m_i32HittedMax = data.m_pi32HittedMax[i32LevelIndex];
        panel.m_i32TimeMax = data.m_pi32TimeMax[i32LevelIndex];
        return panel;
    }

    public cs_level_panel GetLevelNormalPanel(uint u32CampaignIndex, int i32LevelIndex)
    {
        cs_level_panel panel = CreateLevelPanel(u32CampaignIndex < m_pCampaignNormal.Length ? m_pCampaignNormal[u32CampaignIndex] : null, i32LevelIndex);
        panel.m_szName = dbc.m_Table.GetLevelNormalName(u32CampaignIndex, i32LevelIndex);
        panel.m_szPrefabName = dbc.m_Table.GetLevelNormalPrefabName(u32CampaignIndex, i32LevelIndex);
        panel.m_i32NeedTaskProgress = dbc.m_Table.GetLevelNormalTaskProgress(u32CampaignIndex, i32LevelIndex);
        panel.m_i32StoryTiggerID = (int)dbc.m_Table.GetLevelNormalStoryTriggerId(u32CampaignIndex, i32LevelIndex);
        panel.m_i32BattleGuideID = dbc.m_battleGuide.GetByGuideId(panel.m_i32StoryTiggerID) != null ? panel.m_i32StoryTiggerID : 0;
        panel.m_uiRecommendPower = dbc.m_Table.GetLevelNormalRecommendPower(u32CampaignIndex, i32LevelIndex);
        return panel;
    }

    public cs_level_panel GetLevelElitePanel(uint u32CampaignIndex, int i32LevelIndex)
    {
        cs_level_panel panel = CreateLevelPanel(u32CampaignIndex < m_pCampaignElite.Length ? m_pCampaignElite[u32CampaignIndex] : null, i32LevelIndex);
        panel.m_szName = dbc.m_Table.GetLevelEliteName(u32CampaignIndex, i32LevelIndex);
        panel.m_szPrefabName = dbc.m_Table.GetLevelElitePrefabName(u32CampaignIndex, i32LevelIndex);
        panel.m_i32StoryTiggerID = (int)dbc.m_Table.GetLevelEliteStoryTriggerId(u32CampaignIndex, i32LevelIndex);
        panel.m_uiRecommendPower = dbc.m_Table.GetLevelEliteRecommendPower(u32CampaignIndex, i32LevelIndex);
        return panel;
    }

    /// <summary>
    /// 魔神(m_u16DemonGodType != 0)或公会女神的关卡 (表ID是 m_i32LevelProgress)
    /// </summary>
    public cs_level_panel GetLevelGodPanel(cs_god_level_base godLevel)
    {
        cs_level_panel panel = new cs_level_panel();
        if (godLevel == null)
        {
            return panel;
        }
        if (godLevel.m_u16DemonGodType != 0)
        {
            panel.m_szName = dbc.m_Table.GetLevelGodName((uint)godLevel.m_i32LevelProgress);
            panel.m_szPrefabName = dbc.m_Table.GetLevelGodPrefabName((uint)godLevel.m_i32LevelProgress);
        }
        else
        {
            panel.m_szName = dbc.m_Table.GetLevelGoddessName((uint)godLevel.m_i32LevelProgress);
            panel.m_szPrefabName = dbc.m_Table.GetLevelGoddessPrefabName((uint)godLevel.m_i32LevelProgress);
        }
        panel.m_i32LevelProgress = godLevel.m_i32LevelProgress;
        return panel;
    }

    /// <summary>
    /// 关卡的显示序号: 普通副本(0)从第一章起连续编号, 从1开始; 精英副本(1)从0开始(调用处 +1)
    /// </summary>
    public int InstanceLevelIndex(int i32InstanceType, int i32CampaignIndex, int i32LevelIndex)
    {
        cs_campaign_normal_data[] campaigns = i32InstanceType == 0 ? m_pCampaignNormal : (cs_campaign_normal_data[])m_pCampaignElite;
        int i32Index = i32LevelIndex;
        for (int i = 0; i < i32CampaignIndex && i < campaigns.Length; ++i)
        {
            i32Index += campaigns[i].m_i32LevelTotal;
        }
        return i32InstanceType == 0 ? i32Index + 1 : i32Index;
    }

    public void UpdateCampaignFightAnswer(cs_packet_event_campaign_fight_answer CampaignFightAnswer)
    {
        cs_campaign_fight_answer answer = m_CampaignFightAnswer;
        answer.m_u32CID = CampaignFightAnswer.m_u32CID;
        answer.m_i32ErrorCode = CampaignFightAnswer.m_i32ErrorCode;
        answer.m_i32CampaignIndex = CampaignFightAnswer.m_i32CampaignIndex;
        answer.m_i32LevelIndex = CampaignFightAnswer.m_i32LevelIndex;
        answer.m_i32RestCount = CampaignFightAnswer.m_i32RestCount;
        answer.m_i32EndLessMaxScore = CampaignFightAnswer.m_i32EndLessMaxScore;
        answer.m_i32FastSeconds = CampaignFightAnswer.m_i32FastSeconds;
        answer.m_i32StatusCount = CampaignFightAnswer.m_i32StatusCount;
        answer.m_pi32Status = CampaignFightAnswer.m_pi32Status;
        answer.m_pi32P1 = CampaignFightAnswer.m_pi32P1;
        answer.m_pi32P2 = CampaignFightAnswer.m_pi32P2;
        answer.m_pi32P3 = CampaignFightAnswer.m_pi32P3;
        answer.m_u32FightStartTime = GetServerUtc();
    }

    public void CampaignGuardUpdate(cs_packet_campaign_guard data)
    {
        m_CampaignGuard = data;
    }

    public void CampaignEndlessUpdate(cs_packet_campaign_endless data)
    {
        m_CampaignEndless = data;
    }

    public void CampaignFastUpdate(cs_packet_campaign_fast data)
    {
        m_CampaignFast = data;
    }

    public void CampaignFastRankUpdate(cs_packet_campaign_fast_rank data)
    {
        m_CampaignFastRankPanel = data;
    }

    public void CampaignFastGuardUpdate(cs_packet_campaign_guard_rank data)
    {
        m_CampaignGuardRankPanel = data;
    }

    public void CampaignFastEndlessUpdate(cs_packet_campaign_endless_rank data)
    {
        m_CampaignEndlessRankPanel = data;
    }

    public void CampaignMountFightUpdate(cs_packet_campaign_endless data)
    {
        m_CampaignMountFight = data;
    }

    public void CampaignMountFightRankUpdate(cs_packet_campaign_endless_rank data)
    {
        m_CampaignMountFightRankPanel = data;
    }

    public void CampaignQinNaUpdate(cs_packet_campaign_guard data)
    {
        m_CampaignQinNa = data;
    }

    public void FastRewardUpdate(cs_packet_fast_reward_notify data)
    {
        m_i32FastRewardHas = data.m_i32Has;
    }

    public void UpdateDailyAdventureData(cs_packet_daily_adventure info)
    {
        m_csDailyAdventureData.m_i32ActivityIndex = info.m_i32ActivityIndex;
        m_csDailyAdventureData.m_i32OpenIndexBegin = info.m_i32OpenIndexBegin;
        m_csDailyAdventureData.m_i32OpenNum = info.m_i32OpenNum;
        m_csDailyAdventureData.m_pcsDailAdventureBase = info.m_pcsDailAdventureBase;
    }

    public void UpdateDailyAdventureDataState(cs_packet_daily_adventure info)
    {
        m_csDailyAdventureData.m_i32Done = info.m_i32Done;
        m_csDailyAdventureData.m_i32PurchaseFlag = info.m_i32PurchaseFlag;
    }

    // ================================================================ 神印探索
    public void UpdateSearchData(cs_packet_search_update Search)
    {
        cs_search_data data = m_csSearchData;
        data.m_u32Type = Search.m_u32Type;
        data.m_i32RefreshRmb = Search.m_i32RefreshRmb;
        data.m_i32SearchedAreaNum = Search.m_i32SearchedAreaNum;
        data.m_pu32Area = Search.m_pu32Area;
        data.m_pu32SearchedArea = Search.m_pu32SearchedArea;
        data.m_i32Exp = Search.m_i32Exp;
        data.m_i32Money = Search.m_i32Money;
        data.m_i32EnableReward = 0;
        data.m_i32RewardIndex = 0;
        data.m_i32RewardCombIndex = 0;

        List<cs_search_comb_data> combs = new List<cs_search_comb_data>();
        for (int i = 0; i < Search.m_pcsSearchComb.Length; ++i)
        {
            cs_search_comb comb = Search.m_pcsSearchComb[i];
            if (comb == null)
            {
                continue;
            }
            cs_search_comb_data combData = new cs_search_comb_data();
            combData.m_i32Num = comb.m_i32CombAreaNum;
            cs_search_comb_base_data combBase = new cs_search_comb_base_data();
            combBase.m_szCombName = dbc.m_Table.GetSearchCombName((uint)comb.m_i32Num);
            combBase.m_pu32CombArea = new uint[comb.m_i32CombAreaNum];
            combBase.m_pu32Enable = new uint[comb.m_i32CombAreaNum];
            bool blComplete = comb.m_i32CombAreaNum > 0;
            for (int j = 0; j < comb.m_i32CombAreaNum; ++j)
            {
                combBase.m_pu32CombArea[j] = comb.m_pu32CombArea[j];
                combBase.m_pu32Enable[j] = Array.IndexOf(Search.m_pu32SearchedArea, comb.m_pu32CombArea[j]) >= 0 ? 1u : 0u;
                blComplete &= combBase.m_pu32Enable[j] == 1;
            }
            combData.m_pcsCombBase = new cs_search_comb_base_data[] { combBase };
            if (blComplete && data.m_i32EnableReward == 0)
            {
                data.m_i32EnableReward = 1;
                data.m_i32RewardIndex = i;
                data.m_i32RewardCombIndex = comb.m_i32Num;
            }
            combs.Add(combData);
        }
        data.m_pcsSearchComb = combs.ToArray();
    }

    public void UpdateSearchDrop(cs_packet_search_drop SearchDrop)
    {
        if (SearchDrop.m_i32ErrorCode != 0)
        {
            return;
        }
        m_csSearchData.m_i32Money = SearchDrop.m_i32Money;
        m_csSearchData.m_i32Exp = SearchDrop.m_i32Exp;
    }

    // ================================================================ 战斗
    public void UpdateFightData(cs_packet_fight_data data)
    {
        m_csFightData = data;
        m_csFightData.m_blUpdate = true;
        m_CommandControlArray.Clear();      // 上一场多人战斗结束后剩下的帧不算这一场的
    }

    public void UpdateEndFight(cs_end_fight EndFight)
    {
        m_i32EndFightCommand = EndFight.m_iCommandID;
    }

    /// <summary>
    /// 战斗面板: 每个参战角色一个, i32SelfIndex 是自己
    /// </summary>
    public void CreateFightPanel(int i32Num, int i32SelfIndex)
    {
        m_FightPanel = new cs_fight_panel[i32Num > 0 ? i32Num : 1];
        for (int i = 0; i < m_FightPanel.Length; ++i)
        {
            m_FightPanel[i] = new cs_fight_panel();
        }
        m_i32SelfFightPanelIndex = (i32SelfIndex >= 0 && i32SelfIndex < m_FightPanel.Length) ? i32SelfIndex : 0;
    }

    public cs_fight_panel GetFightPanel()
    {
        if (m_FightPanel == null)
        {
            CreateFightPanel(1, 0);
        }
        return m_FightPanel[m_i32SelfFightPanelIndex];
    }

    public cs_fight_panel GetFightPanel(int i32Index)
    {
        if (m_FightPanel == null)
        {
            CreateFightPanel(1, 0);
        }
        if (i32Index < 0 || i32Index >= m_FightPanel.Length)
        {
            return null;
        }
        return m_FightPanel[i32Index];
    }

    public void AddControlCommand(cs_packet_control_command data)
    {
        cs_packet_multi_frame_sync frame = new cs_packet_multi_frame_sync();
        frame.m_u32PacketID = data.m_u32PacketID;
        frame.m_i32Frame = 1;
        cs_control_command command = new cs_control_command();
        command.m_u32CommandId = data.m_u32CommandId;
        command.m_i32Param1 = data.m_i32Param1;
        command.m_i32Param2 = data.m_i32Param2;
        command.m_i32PlayerIndex = m_i32SelfFightPanelIndex;
        frame.m_ControlCommand = new cs_control_command[] { command };
        m_CommandControlArray.Add(frame);
    }

    public void AddMultiPlayerFrameSync(cs_packet_multi_frame_sync data)
    {
        m_CommandControlArray.Add(data);
    }

    /// <summary>
    /// 多人战斗中途加入: 之前的战斗过程分包发来, m_blEnd 为最后一包
    /// </summary>
    public void AddMultiPlayerData(cs_packet_multi_player_data data)
    {
        byte[] pData = data.m_pData ?? new byte[0];
        if (m_pMultiPlayerData == null || !m_blMultiPlayerSync)
        {
            m_pMultiPlayerData = pData;
        }
        else
        {
            byte[] all = new byte[m_pMultiPlayerData.Length + pData.Length];
            Array.Copy(m_pMultiPlayerData, all, m_pMultiPlayerData.Length);
            Array.Copy(pData, 0, all, m_pMultiPlayerData.Length, pData.Length);
            m_pMultiPlayerData = all;
        }
        m_blMultiPlayerSync = data.m_blEnd == 0;
    }

    /// <summary>
    /// 多人战斗有新角色加入: 下标在本方角色之后的是敌方角色
    /// </summary>
    public void AddMultiPlayerAdd(cs_packet_multi_player_add data)
    {
        cs_packet_fight_data fightData = m_csFightData;
        int i32RoleNum = fightData.m_pcsFightRole != null ? fightData.m_pcsFightRole.Length : 0;
        if (data.m_i32Index < i32RoleNum)
        {
            fightData.m_pcsFightRole[data.m_i32Index] = data.m_csFightRole;
        }
        else if (fightData.m_pcsEnemyFightRole != null && data.m_i32Index - i32RoleNum < fightData.m_pcsEnemyFightRole.Length)
        {
            fightData.m_pcsEnemyFightRole[data.m_i32Index - i32RoleNum] = data.m_csFightRole;
        }
    }

    public void UpdateArenaInfo(cs_arena Arena)
    {
        ArenaInfoWithRank old = ArenaInfoWithReward.ArenaInfo;
        ArenaInfoWithRank info = Arena.ArenaInfo;
        if (!info.IsArenaRoleUpdate && old != null)
        {
            info.m_pArenaRole = old.m_pArenaRole;
            info.m_pCounterattackArenaRole = old.m_pCounterattackArenaRole;
            info.m_pTopThreeArenaRole = old.m_pTopThreeArenaRole;
            info.m_pBattleReport = old.m_pBattleReport;
        }
        ArenaInfoWithReward.ArenaInfo = info;
        m_i32FightArenaPoint = info.m_i32FightArenaPoint;
        m_i32ArenaRanking = info.m_i32Ranking;
    }

    /// <summary>
    /// 特殊物品: 类型0是竞技场第一名奖励的圣器
    /// </summary>
    public void UpdateSpecialItem(SpecialItemInfoPacket info)
    {
        if (info.SpecialType != 0)
        {
            return;
        }
        int[] attrs = new int[BATTLE_ATTR_NUM];
        if (info.ItemAttrIndexes != null)
        {
            for (int i = 0; i < info.ItemAttrIndexes.Length; ++i)
            {
                if (info.ItemAttrIndexes[i] < BATTLE_ATTR_NUM)
                {
                    attrs[info.ItemAttrIndexes[i]] = info.ItemAttrValues[i];
                }
            }
        }
        ArenaInfoWithReward.RankNo1ItemID = info.ItemID;
        ArenaInfoWithReward.RankNo1ItemAttrs = attrs;
    }

    public void UpdatePartyLootConfig(PartyLootConfigInfoPacket info)
    {
        m_kPartyLootConfig = info;
    }

    public void UpdateFightGodResult(cs_packet_fight_got_result Result)
    {
        m_FightGodResult = Result;
    }

    // ================================================================ 坐骑
    public void UpdateHorse(cs_packet_horse Horse)
    {
        cs_horse_data horse = m_csHorse;
        horse.m_u32ID = Horse.m_u32ID;
        horse.m_u32NextGradID = Horse.m_u32NextGradID;
        horse.m_i32Grad = Horse.m_i32Grad;
        horse.m_i32NextGradGrad = Horse.m_i32NextGradGrad;
        horse.m_i32Bless = Horse.m_i32Bless;
        horse.m_i32BlessMax = Horse.m_i32BlessMax;
        horse.m_i32CostMaterialNum = Horse.m_i32CostMaterialNum;
        horse.m_i32CurrProb = Horse.m_i32CurrProb;
        horse.m_i32RequestRoleLevel = Horse.m_i32RequestRoleLevel;
        horse.m_i32FightDuration = Horse.m_i32FightDuration;
        horse.m_i32NextGradFightDuration = Horse.m_i32NextGradFightDuration;
        horse.m_i32SkillLevelupLimit = Horse.m_i32SkillLevelupLimit;
        horse.m_i32NextGradSkillLevelupLimit = Horse.m_i32NextGradSkillLevelupLimit;
        horse.m_blSkillCardEnable = Horse.m_blSkillCardEnable;
        horse.m_i32SkillCardExchangeRmbCost = Horse.m_i32SkillCardExchangeRmbCost;
        horse.m_i32SkillCardMoneyCost = Horse.m_i32SkillCardMoneyCost;
        horse.m_pu32SkillCardId = Horse.m_pu32SkillCardId;
        horse.m_pcsPassiveSkill = Horse.m_pcsPassiveSkill;
        if (Horse.m_blBattleAttrUpdated != 0)
        {
            CopyBattleAttr(Horse.m_pBattleAttr, horse.m_pBattleAttr);
            CopyBattleAttr(Horse.m_pNextGradBattleAttr, horse.m_pNextGradBattleAttr);
            horse.m_i32CombatPower = Horse.m_i32CombatPower;
        }
    }

    public void UpdateHorseOperateAnswer(cs_packet_horse_operate_answer Answer)
    {
        m_HorseOperateAnswer.m_u32CID = Answer.m_u32CID;
        m_HorseOperateAnswer.m_i32ErrorCode = Answer.m_i32ErrorCode;
        m_HorseOperateAnswer.m_u32UpgradResult = Answer.m_u32UpgradResult;
        m_HorseOperateAnswer.m_i32BlessValue = Answer.m_i32BlessValue;
        m_HorseOperateAnswer.m_pi32SkillExp = Answer.m_pi32SkillExp;
        m_HorseOperateAnswer.m_pu32SkillCardId = Answer.m_pu32SkillCardId;
    }

    /// <summary>
    /// 坐骑进阶丹: 每种限时丹的剩余数量与剩余天数
    /// </summary>
    public void UpdateHorseUpgradMaterial(cs_packet_horse_upgrad_material Material)
    {
        m_csHorseUpgradMaterial.m_pi32ExpireCount = Material.m_pi32ExpireCount;
        m_csHorseUpgradMaterial.m_pi32ExpireDays = Material.m_pi32ExpireDays;
    }

    // ================================================================ 商城
    public void UpdatePurchaseInfo(cs_packet_purchase_info PurchaseInfo)
    {
        m_PurchasePanel = PurchaseInfo;
    }

    public cs_packet_purchase_info GetPurchasePanel()
    {
        return m_PurchasePanel;
    }

    public void UpdatePurchaseAnswer(cs_packet_purchase_answer purchaseAnswer)
    {
        m_PruchaseAnswer.m_u32CID = (ZM_PURCHASE_COMMAND)purchaseAnswer.m_u32CID;
        m_PruchaseAnswer.m_i32ErrorCode = purchaseAnswer.m_i32ErrorCode;
        m_PruchaseAnswer.m_i32Index = purchaseAnswer.m_i32Index;
    }

    public void UpdateLotteryInfo(cs_packet_lottery_info LotteryInfo)
    {
        m_LotteryPanel.Update(LotteryInfo);
    }

    public void UpdateRewardSystemInfo(cs_reward_system_info RewardSystem)
    {
        m_RewardSystemInfo = RewardSystem;
    }

    public void InvestInfoUpdate(cs_invest_info data)
    {
        m_InvestInfo = data;
    }

    // ================================================================ 好友, 聊天
    public void UpdateFriend(cs_packet_friend chat)
    {
        if (chat.IsUpdateAutoAcceptConfig)
        {
            m_FriendPanel.m_blAutoAccept = chat.m_blDisableAutoAccept == 0;
            return;
        }
        m_FriendPanel.m_i32Num = chat.m_i32Num;
        m_FriendPanel.m_pFriend = chat.m_pFriendArray ?? new cs_friend[0];
        if (m_csServerConfig != null)
        {
            m_FriendPanel.m_i32Max = m_csServerConfig.m_i32FriendMax;
        }
        for (int i = 0; i < m_FriendPanel.m_i32Num; ++i)
        {
            RemoveFriendRequest(m_FriendPanel.m_pFriend[i].m_szName);
        }
    }

    public cs_friend_panel GetFriendPanel()
    {
        return m_FriendPanel;
    }

    public cs_friend_panel GetFriendRequestPanel()
    {
        return m_FriendRequestPanel;
    }

    private void AddFriendRequest(cs_system_notify data)
    {
        string szName = data.m_szRoleName;
        if (string.IsNullOrEmpty(szName) || m_FriendRequestPanel.FriendIndex(szName) >= 0)
        {
            return;
        }
        cs_friend request = new cs_friend();
        request.m_szName = szName;
        request.m_u32Career = (uint)data.m_i32Value1;
        request.m_i32Level = data.m_i32Value2;
        request.m_i32CombatPower = data.m_i32Value3;
        List<cs_friend> list = new List<cs_friend>();
        for (int i = 0; i < m_FriendRequestPanel.m_i32Num; ++i)
        {
            list.Add(m_FriendRequestPanel.m_pFriend[i]);
        }
        list.Add(request);
        m_FriendRequestPanel.m_pFriend = list.ToArray();
        m_FriendRequestPanel.m_i32Num = list.Count;
    }

    private void RemoveFriendRequest(string szName)
    {
        int i32Index = m_FriendRequestPanel.FriendIndex(szName);
        if (i32Index < 0)
        {
            return;
        }
        List<cs_friend> list = new List<cs_friend>(m_FriendRequestPanel.m_pFriend);
        list.RemoveAt(i32Index);
        m_FriendRequestPanel.m_pFriend = list.ToArray();
        m_FriendRequestPanel.m_i32Num = list.Count;
    }

    public void UpdateFightFriendPanel(cs_packet_fight_friend_list FriendPanel)
    {
        m_FightFriendPanel.m_pFightFriend = FriendPanel.m_pFightFriend ?? new cs_fight_friend[0];
        m_FightFriendPanel.i32Num = m_FightFriendPanel.m_pFightFriend.Length;
    }

    public cs_fight_friend_panel GetFightFriendPanel()
    {
        return m_FightFriendPanel;
    }

    public void UpdateMessage(cs_packet_message Message)
    {
        cs_c_message_operate msg = new cs_c_message_operate();
        msg.m_u32CommandId = Message.m_u32CommandId;
        msg.m_szName = Message.m_szName;
        msg.m_szMessage = Message.m_szMessage;
        msg.isFromGM = Message.isFromGM;
        msg.IsToMe = Message.IsToMe;
        ChatManager.AddMessage(msg);
    }

    public void SystemNotify(cs_system_notify data)
    {
        string szMessage = null;
        switch (data.m_u32ID)
        {
            case ZM_SYSTEM_NOTIFY.FRIEND_REQ_ED:
                AddFriendRequest(data);
                szMessage = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatDataManager_36, data.m_szRoleName);
                break;
            case ZM_SYSTEM_NOTIFY.FRIEND_ACCEPT_ED:
                szMessage = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatDataManager_35, data.m_szRoleName);
                break;
            case ZM_SYSTEM_NOTIFY.FRIEND_DENY_ED:
                szMessage = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatDataManager_37, data.m_szRoleName);
                break;
            case ZM_SYSTEM_NOTIFY.FRIEND_ACCEPT:
            case ZM_SYSTEM_NOTIFY.FRIEND_DENY:
                RemoveFriendRequest(data.m_szRoleName);
                break;
            case ZM_SYSTEM_NOTIFY.DRINK_REQ_ED:
                szMessage = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatDataManager_34, data.m_szRoleName, data.m_i32Value1.ToString());
                break;
            case ZM_SYSTEM_NOTIFY.ZM_SYSTEM_NOTIFY_GUILD_REJECTED:
                szMessage = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatDataManager_33, data.m_szRoleName);
                break;
            case ZM_SYSTEM_NOTIFY.ZM_SYSTEM_NOTIFY_GOD_KILLED:
                szMessage = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatDataManager_32, data.m_szRoleName, data.m_i32Value1.ToString());
                break;
            case ZM_SYSTEM_NOTIFY.ZM_SYSTEM_NOTIFY_BEST_CAR:
                szMessage = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatDataManager_31, data.m_szRoleName);
                break;
        }
        if (!string.IsNullOrEmpty(szMessage))
        {
            cs_c_message_operate msg = new cs_c_message_operate();
            msg.m_u32CommandId = ZM_MESSAGE_OPERATE_COMMAND.SYSTEM_PERSONAL;
            msg.m_szMessage = szMessage;
            ChatManager.AddMessage(msg);
        }
    }

    public void SystemScreenNotify(cs_system_screen_notify data)
    {
        UI.PromptUI.ScreenNotify(data);
    }

    public void UpdateGMNotify(cs_packet_GM_notify data)
    {
        m_GMNotify = data;
    }

    /// <summary>
    /// 玩家状态查询结果: 私聊最近联系人的在线状态, MSDK好友对应的角色
    /// </summary>
    public void PlayerStateNotify(cs_packet_player_state data)
    {
        if (data.m_stateList == null)
        {
            return;
        }
        for (int i = 0; i < data.m_stateList.Length; ++i)
        {
            cs_packet_player_state_base state = data.m_stateList[i];
            if (data.m_command == ZM_CHECK_ROLE_TYPE.ZM_CHECK_ROLE_TYPE_BYACCOUNT)
            {
                if (state.m_u16State == (ushort)PLAYER_STATE.INVISIBLE)
                {
                    continue;
                }
                MsdkGameFriendDetail friend = new MsdkGameFriendDetail();
                friend.RoleId = state.m_u64PlayerID;
                friend.OpenId = state.m_accountName;
                friend.NickName = state.m_accountName;
                friend.RoleName = state.m_roleName;
                friend.Career = state.m_u16CareerID;
                friend.Level = state.m_level;
                friend.CombatPower = state.m_combatPower;
                friend.RefuseDonation = state.m_refuseDonation;
                Id2MsdkGameFriend[friend.RoleId] = friend;
            }
            else
            {
                ChatManager.UpdateRecentPlayerState(state);
            }
        }
    }

    // ================================================================ 魔神, 女神
    public void UpdateGodLevel(cs_packet_god_level_info GodLevel)
    {
        m_GodLevelPanel.Update(GodLevel.m_GodLevelBase, m_szRoleName);
    }

    public cs_god_level_panel GetGodLevelPanel()
    {
        return m_GodLevelPanel;
    }

    public ArrayList GetManDemonGodListSort()
    {
        return m_GodLevelPanel.GetSortedList(true, m_szRoleName, GetServerUtc());
    }

    public bool DemonGodOperateAlert(cs_god_level_base godLevel, uint u32Utc)
    {
        return m_GodLevelPanel.OperateAlert(godLevel, m_szRoleName, u32Utc);
    }

    public bool GoddessOperateAlert(cs_god_level_base godLevel, uint u32Utc)
    {
        return m_GodLevelPanel.OperateAlert(godLevel, m_szRoleName, u32Utc);
    }

    /// <summary>
    /// 离开公会后去掉公会女神
    /// </summary>
    public void ClearGoddess()
    {
        m_GodLevelPanel.RemoveGoddess();
    }

    // ================================================================ 城镇, 其他角色, 任务
    private static cs_other_role FindOtherRole(ArrayList roles, uint u32SessionID, int i32Start)
    {
        for (int i = i32Start; i < roles.Count; ++i)
        {
            cs_other_role role = roles[i] as cs_other_role;
            if (role != null && role.m_u32SessionID == u32SessionID)
            {
                return role;
            }
        }
        return null;
    }

    /// <summary>
    /// 主角进入场景: 城镇角色列表重新开始, 下标0是自己
    /// </summary>
    public void EnterWorldScenes(cs_enterworld EnterWorld)
    {
        Vector3 vPos = new Vector3(EnterWorld.m_i32PosX / 65536.0f, EnterWorld.m_i32PosY / 65536.0f, EnterWorld.m_i32PosZ / 65536.0f);

        cs_other_role self = new cs_other_role();
        self.m_u32SessionID = m_u32SessionID;
        self.m_uCareer = m_u16Career;
        self.m_szRoleName = m_szRoleName;
        self.m_szWeaponName = m_MainChar.m_szPrefabWeaponName;
        self.m_szDressName = m_MainChar.m_szPrefabSkinName;
        self.m_szGuildName = m_csUnionName;
        self.m_u16GuildRank = (ushort)m_u16GuildRank;
        self.m_i16GuildMemRank = (short)m_i16UnionPosition;
        self.m_fDstPosX = vPos.x;
        self.m_fDstPosY = vPos.y;
        self.m_fDstPosZ = vPos.z;
        self.m_blCharUpdated = true;
        m_OtherRoleArray.Clear();
        m_OtherRoleArray.Add(self);
    }

    private void SetOtherRole(cs_enter_world_Scenes info)
    {
        if (info.m_u32SessionID == m_u32SessionID)
        {
            return;
        }
        cs_other_role role = FindOtherRole(m_OtherRoleArray, info.m_u32SessionID, 1);
        if (role == null)
        {
            role = new cs_other_role();
            role.m_u32SessionID = info.m_u32SessionID;
            m_OtherRoleArray.Add(role);
        }
        role.m_uCareer = info.m_uCareer;
        role.m_szRoleName = info.m_szRoleName;
        role.m_szWeaponName = info.m_szWeaponName;
        role.m_szDressName = info.m_szDressName;
        role.m_szHorseSkinName = info.m_szHorseSkinName;
        role.m_uiHorseWeaponID = info.m_uiHorseWeaponID;
        role.m_szGuildName = info.m_szGuildName;
        role.m_u16GuildRank = info.m_u16GuildRank;
        role.m_i16GuildMemRank = info.m_i16GuildMemRank;
        role.m_i32DressIndex = info.m_i32DressIndex;
        role.m_fDstPosX = info.m_fDstPosX;
        role.m_fDstPosY = info.m_fDstPosY;
        role.m_fDstPosZ = info.m_fDstPosZ;
        role.m_blCharUpdated = true;
        role.m_blDstUpdated = true;
        role.m_blDestroy = false;
    }

    public void OtherRoleEnterWorldScenes(cs_enter_world_Scenes EnterWorldScenes)
    {
        SetOtherRole(EnterWorldScenes);
    }

    public void OtherRoleList(cs_role_list Others)
    {
        if (Others.m_pRole == null)
        {
            return;
        }
        for (int i = 0; i < Others.m_pRole.Length; ++i)
        {
            SetOtherRole(Others.m_pRole[i]);
        }
    }

    public void OtherRoleLeaveWorldScenes(cs_enter_world_Scenes EnterWorldScenes)
    {
        cs_other_role role = FindOtherRole(m_OtherRoleArray, EnterWorldScenes.m_u32SessionID, 1);
        if (role != null)
        {
            role.m_blDestroy = true;
        }
    }

    public void OtherRoleMove(cs_role_move Move)
    {
        if (Move.m_pRoleDst == null)
        {
            return;
        }
        for (int i = 0; i < Move.m_pRoleDst.Length; ++i)
        {
            cs_role_dst dst = Move.m_pRoleDst[i];
            cs_other_role role = FindOtherRole(m_OtherRoleArray, dst.m_u32SessionID, 1);
            if (role == null)
            {
                continue;
            }
            role.m_fDstPosX = dst.m_fDstPosX;
            role.m_fDstPosY = dst.m_fDstPosY;
            role.m_fDstPosZ = dst.m_fDstPosZ;
            role.m_blDstUpdated = true;
        }
    }

    public void UpdateOtherRole(cs_other_role_info OtherRole)
    {
        cs_other_role role = FindOtherRole(m_OtherRoleArray, OtherRole.m_u32SessionID, 0);
        if (role == null)
        {
            return;
        }
        role.m_uCareer = OtherRole.m_uCareer;
        role.m_szRoleName = OtherRole.m_szRoleName;
        role.m_szWeaponName = OtherRole.m_szWeaponName;
        role.m_szDressName = OtherRole.m_szDressName;
        role.m_szHorseSkinName = OtherRole.m_szHorseSkinName;
        role.m_uiHorseWeaponID = OtherRole.m_uiHorseWeaponID;
        role.m_szGuildName = OtherRole.m_szGuildName;
        role.m_u16GuildRank = OtherRole.m_u16GuildRank;
        role.m_i16GuildMemRank = OtherRole.m_i16GuildMemRank;
        role.m_i32DressIndex = OtherRole.m_i32DressIndex;
        role.m_blCharUpdated = true;
    }

    public void UpdateNpcList(cs_npc_list NpcList)
    {
        m_NpcList = NpcList;
    }

    /// <summary>
    /// 任务列表: 时装任务按任务ID所在的表(高位)分到三条时装任务链, 其余是主线/日常任务
    /// </summary>
    public void UpdateTaskList(cs_task_list Task)
    {
        m_i32MainTaskProgress = Task.m_i32MainTaskProgress;
        m_CityData.InitCityFunction();
        if (Task.m_TaskBase == null)
        {
            return;
        }

        cs_table table = dbc.m_Table;
        ArrayList mainTasks = new ArrayList();
        ArrayList fashion1 = new ArrayList();
        ArrayList fashion2 = new ArrayList();
        ArrayList fashion3 = new ArrayList();
        for (int i = 0; i < Task.m_TaskBase.Length; ++i)
        {
            cs_task_base task = Task.m_TaskBase[i];
            uint u32TableId = task.m_u32ID & 0x01ff0000;
            if (table.m_csTableFashion1Task != null && u32TableId == table.m_csTableFashion1Task.m_Id)
                fashion1.Add(task);
            else if (table.m_csTableFashion2Task != null && u32TableId == table.m_csTableFashion2Task.m_Id)
                fashion2.Add(task);
            else if (table.m_csTableFashion3Task != null && u32TableId == table.m_csTableFashion3Task.m_Id)
                fashion3.Add(task);
            else
                mainTasks.Add(task);
        }
        if (mainTasks.Count > 0)
        {
            // refilled in place: the city keeps the list it took at its start
            m_TaskArray.Clear();
            m_TaskArray.AddRange(mainTasks);
        }
        if (fashion1.Count > 0)
        {
            m_Fashion1TaskArray = fashion1;
            m_Fashion1TaskProgress = (int)(((cs_task_base)fashion1[0]).m_u32ID & 0xff);
        }
        if (fashion2.Count > 0)
        {
            m_Fashion2TaskArray = fashion2;
            m_Fashion2TaskProgress = (int)(((cs_task_base)fashion2[0]).m_u32ID & 0xff);
        }
        if (fashion3.Count > 0)
        {
            m_Fashion3TaskArray = fashion3;
            m_Fashion3TaskProgress = (int)(((cs_task_base)fashion3[0]).m_u32ID & 0xff);
        }
    }

    public void FashionUpdate(cs_packet_package_fashion data)
    {
        m_FashionData.Update(data);
    }

    // ================================================================ 运营活动
    /// <summary>
    /// 活动按大活动ID(BigOsaID == m_u32OsaID)分组
    /// </summary>
    public void UpdateOsaInfo(cs_osa_info_list OsaInfo)
    {
        if (OsaInfo.m_pOsaInfo == null)
        {
            return;
        }
        for (int i = 0; i < OsaInfo.m_pOsaInfo.Length; ++i)
        {
            cs_osa_info_base info = OsaInfo.m_pOsaInfo[i];
            List<cs_osa_info_base_panel> list;
            if (!GameOsaInfos.TryGetValue(info.m_u32OsaID, out list))
            {
                list = new List<cs_osa_info_base_panel>();
                GameOsaInfos[info.m_u32OsaID] = list;
            }
            cs_osa_info_base_panel panel = null;
            for (int j = 0; j < list.Count; ++j)
            {
                if (list[j].OsaInfoBase.MainActivity == info.MainActivity)
                {
                    panel = list[j];
                    break;
                }
            }
            if (panel == null)
            {
                panel = new cs_osa_info_base_panel();
                panel.IsNeedNotice = true;
                list.Add(panel);
            }
            panel.OsaInfoBase = info;
            panel.m_blNeedUpdated = true;
        }
    }

    public cs_osa_info_base_panel GetFirstEnabledOsa(BigOsaID eOsaID)
    {
        List<cs_osa_info_base_panel> list;
        if (!GameOsaInfos.TryGetValue((uint)eOsaID, out list))
        {
            return null;
        }
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].OsaEnabled())
            {
                return list[i];
            }
        }
        return null;
    }

    public void UpdateLoginNotify(cs_packet_login_notify login)
    {
        m_kLoginNotices = login.m_kLoginNotices;
    }

    public void UpdateVIPPrerogative(cs_packet_vip_prerogative prerogative)
    {
        VipPrerogative = prerogative.VipPrerogative;
        int i32VigorMax = VipPrerogative.VigorUpperLimit();
        if (i32VigorMax > 0)
        {
            m_i32VigorMaxNum = i32VigorMax;
        }
    }

    public void UpdateGameRecharge(cs_packet_game_recharge recharge)
    {
        m_kGameRecharges = recharge.m_kGameRecharges ?? new cs_game_recharge[0];
    }

    public void UpdateRechargeMask(cs_packet_game_recharge mask)
    {
        m_iRechargeMask = mask.m_iRechargeMask;
    }

    public void UpdateMonthCardInfo(cs_packet_month_card data)
    {
        m_kMonthCardInfo = data.m_kMonthCardInfo;
    }

    public void UpdateCooldownInfo(cs_packet_cooldown_info data)
    {
        m_kCooldownInfo = data;
    }

    /// <summary>
    /// CooldownType 的剩余冷却秒数
    /// </summary>
    public int CooldownTime(uint u32CooldownType)
    {
        return CooldownTime((int)u32CooldownType);
    }

    public int CooldownTime(int i32CooldownType)
    {
        if (m_kCooldownInfo == null || m_kCooldownInfo.m_kCooldownInfos == null
            || i32CooldownType < 0 || i32CooldownType >= m_kCooldownInfo.m_kCooldownInfos.Length)
        {
            return 0;
        }
        int i32Left = (int)((long)m_kCooldownInfo.m_kCooldownInfos[i32CooldownType].m_uiExpireTime - GetServerUtc());
        return i32Left > 0 ? i32Left : 0;
    }

    public void UpdateRechargeCompensate(cs_packet_recharge_compensate data)
    {
        m_bRechargeCompensate = data.m_bGetReward;
    }

    public void UpdatePlayerReturnReward(cs_packet_player_return_reward data)
    {
        m_kReturnLoginReward = data;
    }

    public void UpdateVigorOverflowGetback(cs_packet_player_return_reward data)
    {
        VigorOverflowGetbackInfo.m_u16DaysNoLogin = data.m_u16DaysNoLogin;
        VigorOverflowGetbackInfo.m_bGetReward = data.m_u16DaysNoLogin > 0;
    }

    public void UpdateDailyLoginReward(cs_packet_daily_login_reward data)
    {
        m_iDailyLoginReward = data.m_iRewardRmb;
    }

    public void UpdateZeroRevenueInfo(cs_packet_zero_revenue_info info)
    {
        ZeroRevenueInfo = info.ZeroRevenueInfo;
    }

    public void UpdateMealGiftFlag(LuxuryMealInfoPacket info)
    {
        LuxuryMealData = info.LuxuryMealData;
    }

    /// <summary>
    /// 当天已过的秒数(服务器时区)
    /// </summary>
    private int GetServerSecondOfDay()
    {
        long i64Local = (long)GetServerUtc() + (m_csServerConfig != null ? m_csServerConfig.m_iTimeZoneOff : 0);
        return (int)(i64Local % 86400);
    }

    /// <summary>
    /// 现在或接下来的膳食: 0午餐, 1晚餐
    /// </summary>
    public int GetMealType()
    {
        int i32Now = GetServerSecondOfDay();
        return i32Now < (int)dbc.m_Table.GetMealGiftEndTime(0) ? 0 : 1;
    }

    /// <summary>
    /// 膳食礼包: 在领取时间内且未领取时返回剩余秒数, 否则 -1
    /// </summary>
    public int CheckMealGift()
    {
        int i32Now = GetServerSecondOfDay();
        int i32MealType = GetMealType();
        int i32Start = (int)dbc.m_Table.GetMealGiftStartTime((uint)i32MealType);
        int i32End = (int)dbc.m_Table.GetMealGiftEndTime((uint)i32MealType);
        if (i32Now < i32Start || i32Now >= i32End)
        {
            return -1;
        }
        if (LuxuryMealData != null && (LuxuryMealData.ReceivedFlag & (1 << i32MealType)) != 0)
        {
            return -1;
        }
        return i32End - i32Now;
    }

    // ================================================================ 邮件
    /// <summary>
    /// 新邮件: 带附件的进奖励邮件列表, 其余进系统邮件列表
    /// </summary>
    public void EmailListUpdate(cs_packet_email_list data)
    {
        cs_packet_email_list list = data.mHasReward != 0 ? mEmailListReward : mEmailListSystem;
        if (list.mEmailList == null)
        {
            list.mEmailList = new List<cs_packet_email>();
        }
        if (data.mEmailList != null)
        {
            for (int i = 0; i < data.mEmailList.Count; ++i)
            {
                cs_packet_email mail = data.mEmailList[i];
                int j = list.mEmailList.FindIndex(delegate (cs_packet_email m) { return m.m_u32MailId == mail.m_u32MailId; });
                if (j >= 0)
                {
                    list.mEmailList[j] = mail;
                }
                else
                {
                    list.mEmailList.Add(mail);
                }
            }
        }
        list.mHasReward = data.mHasReward;
        list.mHasMoreMail = data.mHasMoreMail;
    }

    // ================================================================ 服务器配置, 时间
    public void UpdateConfig(cs_packet_event_config Config)
    {
        m_csServerConfig = Config;
        m_SafeDataServerConfig.Set(cCommon.GetServerConfigCheckSum(Config));
        m_i32VigorMaxNum = Config.m_i32VigorMaxNum;
        m_i32CampaignNormalNum = Config.m_i32CampaignNormalNum;
        m_i32CampaignEliteNum = Config.m_i32CampaignEliteNum;
        m_pCampaignNormal = GrowArray(m_pCampaignNormal, m_i32CampaignNormalNum);
        m_pCampaignElite = GrowArray(m_pCampaignElite, m_i32CampaignEliteNum);
        m_FriendPanel.m_i32Max = Config.m_i32FriendMax;
        if (VipPrerogative != null && VipPrerogative.VigorUpperLimit() > 0)
        {
            m_i32VigorMaxNum = VipPrerogative.VigorUpperLimit();
        }
    }

    /// <summary>
    /// 服务器当前UTC秒: 配置包带来的服务器时间加上收到后本机经过的时间
    /// </summary>
    public uint GetServerUtc()
    {
        uint u32ClientUtc = (uint)((DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks) / 10000000L);
        if (m_csServerConfig == null)
        {
            return u32ClientUtc;
        }
        return (uint)((long)m_csServerConfig.m_u32ServerUtc + ((long)u32ClientUtc - (long)m_csServerConfig.m_u32ClientUtc));
    }

    // ================================================================ 符石
    public void UpdateRunestoneItem(cs_packet_runestone_item_data data)
    {
        for (int i = 0; i < data.m_aIndexs.Length; ++i)
        {
            int i32Index = data.m_aIndexs[i];
            m_kRunestoneItemData.EnsureSize(i32Index + 1);
            cs_runestone_item item = data.m_kItem[i];
            if (item != null)
            {
                item.m_i16InlayType = (short)dbc.m_Table.GetRunestoneInlayType(item.m_uiID);
                item.m_i16NeedEquipStar = (short)dbc.m_Table.GetRunestoneNeedEquipStar(item.m_uiID);
                item.m_uiHoldExp = dbc.m_Table.GetRunestoneHoldExp(item.m_uiID);
            }
            m_kRunestoneItemData.m_kItem[i32Index] = item;
        }
        m_kRunestoneItemData.m_iItemNum = CountNotNull(m_kRunestoneItemData.m_kItem);
    }

    public void UpdateRunestoneOperateAnswer(cs_packet_runestone_operate_answer data)
    {
        m_kRunestoneOperateAnswer = data.m_kRunestoneOperateAnswer;
        if (m_kRunestoneOperateAnswer.m_u16ErrorCode == 0
            && m_kRunestoneOperateAnswer.m_u16OperateType == (ushort)ZM_RUNESTONE_OPERATE_TYPE.ZM_RUNESTONE_OPERATE_CULTIVATE_CONFIRM)
        {
            m_kUntreatedCultivateAttr = m_kRunestoneOperateAnswer.m_kUntreatedCultivateAttr;
        }
    }

    public void UpdateRunestoneLottery(cs_packet_runestone_lottery_data data)
    {
        mRunestoneLotteryData = data.mRunestoneLotteryData;
    }

    // ================================================================ 商队
    public void UpdateCaravanOperateAnswer(cs_packet_caravan_operate_answer data)
    {
        cs_packet_caravan_operate_answer answer = m_kCaravanOperateAnswer;
        answer.m_u16ErrorCode = data.m_u16ErrorCode;
        answer.m_u16OperateCommand = data.m_u16OperateCommand;
        if (data.m_u16ErrorCode != 0)
        {
            return;
        }
        switch ((CaravanOperateCommand)data.m_u16OperateCommand)
        {
            case CaravanOperateCommand.CARAVAN_REFRESH:
                answer.m_u16RefreshIndex = data.m_u16RefreshIndex;
                break;
            case CaravanOperateCommand.CARAVAN_LIST:
                answer.m_u16Begin = data.m_u16Begin;
                answer.m_u16Num = data.m_u16Num;
                answer.m_aCaravanInfos = data.m_aCaravanInfos;
                break;
            case CaravanOperateCommand.START_ESCORT:
            case CaravanOperateCommand.SELF_CARAVAN:
                answer.m_kSelfCaravanDetail = data.m_kSelfCaravanDetail;
                break;
            case CaravanOperateCommand.CARAVAN_DETAIL:
                answer.m_kCaravanDetail = data.m_kCaravanDetail;
                break;
            case CaravanOperateCommand.CARAVAN_REPORT:
                answer.m_kCaravanReports = data.m_kCaravanReports;
                break;
            case CaravanOperateCommand.ESCORT_REWARD:
                m_kCaravanEventInfo.m_bEscortReward = false;
                break;
            case CaravanOperateCommand.ROB_REWARD:
            case CaravanOperateCommand.ReceiveAssistCaravanReward:
                m_kCaravanEventInfo.m_bAssistEscortReward = false;
                break;
        }
    }

    /// <summary>
    /// 商队事件: 2进度, 1商队到达(自己的可领护送奖励, 助战的可领助战奖励)
    /// </summary>
    public void UpdateCaravanEventInfo(cs_packet_caravan_event_info data)
    {
        m_kCaravanEventInfo.m_u16EventType = data.m_u16EventType;
        if (data.m_kCaravanProgress != null)
        {
            m_kCaravanEventInfo.m_kCaravanProgress = data.m_kCaravanProgress;
        }
        if (data.m_u16EventType == 1)
        {
            cs_caravan_detail self = m_kCaravanOperateAnswer.m_kSelfCaravanDetail;
            if (self != null && self.m_kCaravanInfo != null && self.m_kCaravanInfo.m_uiCaravanID == data.m_uiCaravanID)
            {
                m_kCaravanEventInfo.m_bEscortReward = true;
                m_kCaravanOperateAnswer.m_kSelfCaravanDetail = null;
            }
            else
            {
                m_kCaravanEventInfo.m_bAssistEscortReward = true;
            }
        }
    }

    /// <summary>
    /// 离开商队场景: 丢掉商队列表和查看的商队
    /// </summary>
    public void ClearCaravanInfos()
    {
        m_kCaravanOperateAnswer.m_aCaravanInfos = null;
        m_kCaravanOperateAnswer.m_kCaravanDetail = null;
        m_kCaravanOperateAnswer.m_kCaravanReports = null;
    }

    // ================================================================ 公会
    /// <summary>
    /// 公会列表分页到达: 搜索结果(命令20)单独保存; 第一页(从0开始)换掉列表, 后续页追加.
    /// 列表面板(GuildList)只读 m_UnionList, 只看招募中公会时也是
    /// </summary>
    public void UnionListUpdate(cs_union_list data)
    {
        if (m_UnionOperate.m_u32CommandId == 20)
        {
            m_kSearchGuildList = data.m_kGuildList;
            return;
        }
        if (m_UnionList == null || m_UnionOperate.i32RankingStart == 0 || m_UnionList.m_kGuildList == null)
        {
            m_UnionList = data;
        }
        else
        {
            if (data.m_kGuildList != null)
            {
                m_UnionList.m_kGuildList.AddRange(data.m_kGuildList);
            }
            m_UnionList.m_i32UnionTotalNum = data.m_i32UnionTotalNum;
            m_UnionList.m_i32UnionNum = m_UnionList.m_kGuildList.Count;
        }
    }

    public void UnionOperateUpdate(cs_union_operate_answer data)
    {
        m_CUnionOperateAnswer = data;
    }

    public void UnionInfoUpdate(cs_union_info data)
    {
        m_UnionInfo = data;
        m_csUnionName = data.szGuildName;
        m_u16GuildRank = data.u16GuildFightRanking;
        if (data.pPackageGuildMemberInfo == null)
        {
            return;
        }
        for (int i = 0; i < data.pPackageGuildMemberInfo.Length; ++i)
        {
            if (data.pPackageGuildMemberInfo[i].szName == m_szRoleName)
            {
                m_i16UnionPosition = data.pPackageGuildMemberInfo[i].i32Position;
                break;
            }
        }
    }

    /// <summary>
    /// 本公会的成员(cs_union_member_info), 用于按职位给好友排序
    /// </summary>
    public ArrayList GetGuildChairman()
    {
        ArrayList members = new ArrayList();
        if (m_UnionInfo != null && m_UnionInfo.pPackageGuildMemberInfo != null)
        {
            members.AddRange(m_UnionInfo.pPackageGuildMemberInfo);
        }
        return members;
    }

    public Defined_Guild_Rank GetGuildRank(ArrayList guildMembers, string szName)
    {
        for (int i = 0; guildMembers != null && i < guildMembers.Count; ++i)
        {
            cs_union_member_info member = guildMembers[i] as cs_union_member_info;
            if (member == null || member.szName != szName)
            {
                continue;
            }
            switch (member.i32Position)
            {
                case 0:
                    return Defined_Guild_Rank.GUILD_CHAIRMAN;
                case 1:
                    return Defined_Guild_Rank.GUILD_VICE_CHAIRMAN;
                case 2:
                    return Defined_Guild_Rank.GUILD_KNIGHT;
                default:
                    return Defined_Guild_Rank.GUILD_MEMBER;
            }
        }
        return Defined_Guild_Rank.GUILD_NONE;
    }

    public void GVGInfoUpdate(cs_packet_gvg_info data)
    {
        m_kGVGInfo.Update(data, m_csUnionName);
    }

    // ================================================================ 组队
    public void UpdateTeamOperate(cs_team_operate_answer data)
    {
        m_TeamOperateAnswer = data;
    }

    public void UpdateTeamList(cs_team_list data)
    {
        m_TeamList = data;
    }

    public void UpdateTeamMemberInfo(cs_team_member_list data)
    {
        m_TeamMemberList = data;
    }

    public void UpdateTeamCampaignInfo(cs_team_campaign_info data)
    {
        m_TeamCampaignInfo = data;
    }

    public void UpdatePartyInviteState(cs_packet_party_invite_state state)
    {
        m_kPartyInviteState = state;
    }
}
