/*
 * Defines the packet and record classes that carry game data, such as player lists, fight setup,
 * items, rankings and timed activities. Most derive from cs_packet_event_base and hold only public
 * fields, some of them arrays of nested records. Count fields sit beside the arrays they describe.
 * Some arrays are allocated at a fixed size by initialisers or constructors, while others stay
 * null until a caller knows the count and assigns them. The only real logic is in the OSA classes,
 * which read server time and item types through Game.PlayerData and build localised countdown text
 * through the LanguageWrapper singleton; two classes offer shallow copies through MemberwiseClone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TcpProto;

#region FromCS_NET_NOTIFY_OVER_LIMIT

//全服有新玩家(cs_packet_player_state)
public class cs_packet_player_state_base
{
    /// <summary>
    /// One entry of a player list. The same record type is reused by
    /// cs_packet_friendship_gift_result, so a field added here appears in both packets.
    /// </summary>
    public ulong m_u64PlayerID;                   /**< int64 玩家ID <N=m_u64PlayerID>*/
    public ushort m_u16CareerID;                      /**< int32 职业 <N=m_u16CareerID>*/
	public ushort m_u16State = (ushort)3;						/**< int32 玩家在线状态 <N=m_u16State>*/ // 0 不在线, 1 未接受, 2 拒绝, 3 在线
	public string m_accountName = string.Empty;               /**< string 账号名 <N=m_accountName>*/    
    public string m_roleName = string.Empty;                  /**< string 角色名 <N=m_roleName>*/  
    public bool m_refuseDonation;					// 是否拒绝赠送蜂蜜（只andoid上有效）
	public int m_level;					// 等级
	public int m_combatPower;				// 战斗力
	public int m_iQQVipType;		//QQ会员标识
} 

public class cs_packet_player_state : cs_packet_event_base
{
       public ZM_CHECK_ROLE_TYPE m_command;  /**< int32 命令字 <N=m_command>*/
       /// <summary>
       /// Left null by default; a reader must assign an array before iterating it, and its length
       /// gives the number of players carried.
       /// </summary>
       public cs_packet_player_state_base[] m_stateList; 
}
#endregion
#region FromClient
public class cs_packet_gvg_info : cs_packet_event_base
{
    /// <summary>
    /// Sizes m_kGVGGuildInfos and bounds the constructor loop, so changing it changes both
    /// together.
    /// </summary>
    public const int GUILD_COUNT = 2;

    public cs_c_gvg_both_side_info[] m_kGVGGuildInfos = new cs_c_gvg_both_side_info[GUILD_COUNT];

    //客户端请求用的字段
    public ushort m_u16CommandID = (ushort)2;

    //服务器返回用的字段
    public int m_iErrorCode;       //错误码, //0:成功 1:非仲裁帮成员 2:你的帮会在对方黑名单中 3:对方帮会在你的黑名单中 4:你处于空闲状态 5:对方处于空闲状态 6:pk cd内无法发起pk 7:帮派尚未获得pk挑战权限
    public bool m_bWaitMatch;      //是否在等待GVG　匹配
    public ushort m_u16VieRank;       //目前擂主的排行
    public uint m_uiStartTime;       //GVG　开始时间
    public ushort m_u16SelfRank;      //本公会的排行
    public bool m_bBonusEnabled;    //是否有奖励
    /// <summary>
    /// Fills every slot of m_kGVGGuildInfos with a fresh object, so each side's info can be written
    /// directly without a null check. With GUILD_COUNT = 2 it creates two separate instances, and
    /// they share no state.
    /// </summary>
    public cs_packet_gvg_info()
    {
        for (int i = 0; i < GUILD_COUNT; i++)
        {
            m_kGVGGuildInfos[i] = new cs_c_gvg_both_side_info();
        }
    }
}
#endregion
#region FromFS_ACTIVITY_INFO_LEVEL_DEMON_GOD
/// <summary>
/// Holds the state of one demon-god instance. Every field is a value type, an enum or a string, so
/// a shallow clone already gives a fully independent copy.
/// </summary>
public class cs_god_level_base : ICloneable
{
    public const int constMaxTotalAttackNum = 10;
    public uint m_u32CommandID;
    public ushort m_u16DemonGodType;//魔神副本类型
    public int m_i32Index;			// 当前魔神副本索引
    public uint m_u32StartTime;     // 奖励领取剩余时间
    public uint m_u32EndTime;       // 奖励领取剩余时间
    public uint m_u32GetRewardTime;
    public int m_i32LevelProgress;			// 当前魔神副本进度
    public int m_i32MaxHp;//魔神副本最大HP
    public int m_i32CurrHp;//魔神副本当前HP
    public string m_szCurrAttack;//当前进攻者名字
    public int m_i32MaxVipLevel;				//历史最高VIP
    public int m_i32TotalAttackNum;        // 挑战次数
    public int m_blInvitedFriend;
    public int m_i32Damage;         //自己的伤害值
    public string m_szFinder;       //发现者
    public int m_i32FiendPointCostGetReward;
    public int m_i32GuildGodFightAgainRmb;

    public int m_i32FirstAttack;//完成时先挑战者
    public int m_blReward;            // -1表示无法领取, 0表示可以领取, 1表示已领取
    public DemonGodOperateType m_operateType = DemonGodOperateType.Detail;//魔神副本大厅用

    public cs_god_level_base()
    {}

    /// <summary>
    /// MemberwiseClone copies each field. Strings are immutable and all other fields are values, so
    /// editing the copy never changes the original.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}

public class cs_packet_god_level_info : cs_packet_event_base
{
    /// <summary>
    /// Allocated up front so that m_GodLevelBase is never null on a new packet.
    /// </summary>
    public cs_god_level_base m_GodLevelBase = new cs_god_level_base();
}

public class cs_packet_god_level_role_info
{
    public string m_szName;
    public int i32VipLevel;
    public uint m_u32Career;
    public int m_i32Damage;
    public int m_i32HorseUpgradMaterialNum;
    public int m_i32HorseUpgradMaterialTimeLimitNum;
    public int m_i32ArenaFightNum;
    public int m_i32EquipFregmentNum;
    public int ReceivedFlag;
} 

public class cs_packet_fight_got_result : cs_packet_event_base
{
    /// <summary>
    /// Holds the role count as a separate field; m_pFightGodLevelRoleInfo stays null until
    /// assigned, and its length is not tied to this value by any code here.
    /// </summary>
    public int m_i32RoleNum = 0;
    public uint m_u32GodId;
    public cs_packet_god_level_role_info[] m_pFightGodLevelRoleInfo;
}
#endregion

#region FromFS_NET_ROLE_ATTR
public class cs_packet_event_role_attr : cs_packet_event_base
{
	public uint m_u32Money;				// 金币
	public int m_i32RMB;				// 绑定钻石
    public int m_i32LotteryRmb;			// 抽取获得的绑定钻石
	public int m_i32Vigor;				// 体力
    public int m_i32Reputation;			// 声望
	public int m_i32FriendPoint;		/**< int32 友情点 <N=m_i32FriendPoint>*/
    public int m_i32FriendPointMax;		/**< int32 友情点上限 <N=m_i32FriendPointMax>*/
    public int m_i32StarEssence;		/**< int32 星辉之髓 <N=m_i32StarEssence>*/
	public int m_i32MountPoint;			/**< int32 坐骑碎片 <N=m_i32MountPoint>*/
	public int m_i32EscortToken;		/**< int32 Token <N=m_i32EscortToken> */
    public int m_i32FabaoRecruitLevel; //自动招募等级 0代表归零状态
    public int m_i32SoulPower; //召唤兽的声望
    public int m_i32FabaoRecruitFreeNum; //当日剩余次数
    public int m_i32LuckCoupon; //好人卡数量
    public int m_i32ArenaCoin; //战场币数量， <N=m_i32ArenaCoin>*/
    public int m_i32CombatPowerBest;/* 曾经最强 <N=m_i32CombatPowerBest>*/
	public int m_i32SearchToken;	// 搜索卷的数量
	public int m_i32GuildGiftReceivedFlag;    // 是否已经领取公会礼包
	public int m_i32GuildMedal;		//公会勋章数量 星辉之章
	public int m_i32GuildSpellPoint;		//重铸点数
    public uint m_uiRmbCostTotal;	//累计消费vip钻石数
}

public class cs_packet_event_recover : cs_packet_event_base
{
    public int m_u32Type;  /**< int32 类型 <N=Type>*/
    public int m_i32Value;  /**< int32 增减值，如果变成满，则填入上限值 <N=Value>*/
    public int m_i32RemainTime; /**< int32 下级剩余时间 <N=RemainTime>*/
}
#endregion
#region FromItem


/// <summary>
/// Carries three parallel arrays: position i of m_aUpdateTypes, m_aIndexs and m_kItem describe the
/// same runestone update.
/// </summary>
public class cs_packet_runestone_item_data : cs_packet_event_base
{
    public ushort[] m_aUpdateTypes;
    public ushort[] m_aIndexs;
    public cs_runestone_item[] m_kItem;

    /// <summary>
    /// Allocates all three arrays at the same length so that they stay index-aligned. For example,
    /// uiNum = 3 gives three update types, three indexes and three null item slots, which still
    /// have to be filled. With uiNum = 0 all three arrays are empty.
    /// </summary>
    public cs_packet_runestone_item_data(uint uiNum)
    {
        m_aUpdateTypes = new ushort[uiNum];
        m_aIndexs = new ushort[uiNum];
        m_kItem = new cs_runestone_item[uiNum];
    }
}

#endregion

public class cs_packet_equip_fragment : cs_packet_event_base
{
    public bool m_bPriorUniversalFrag;//是否优先使用万用碎片
    public int m_i32Num;
    public int[] m_pi32Index;
    public int[] m_pi32FragmentNum;

    /// <summary>
    /// Records the count and allocates both arrays at that length, so m_i32Num equals each array's
    /// Length as long as the arrays are not replaced. A negative count makes the array allocation
    /// throw an OverflowException.
    /// </summary>
    public cs_packet_equip_fragment(int i32ItemNum)
    {
        m_i32Num = i32ItemNum;
        m_pi32Index = new int[m_i32Num];
        m_pi32FragmentNum = new int[m_i32Num];
    }

    ~cs_packet_equip_fragment()
    {
        m_pi32Index = null;
        m_pi32FragmentNum = null;
    }
}

public class cs_packet_equip_fragment_attr : cs_packet_event_base
{
    public int m_i32Index;
    public uint TargetMaterialID;
    /// <summary>
    /// Has 23 slots, like every other battle-attribute array in this file, so values can be copied
    /// between them index for index.
    /// </summary>
    public Int32[] m_pBattleAttr = new Int32[23];
}
#region FromFS_ITEM_HORSE
public class cs_packet_horse_upgrad_material : cs_packet_event_base
{
    public int m_i32UpdateFlag;
    /// <summary>
    /// Only m_pi32Current is pre-sized to 32; the two expiry arrays start null and must be assigned
    /// before use.
    /// </summary>
    public int[] m_pi32Current = new int[32];
    public int[] m_pi32ExpireCount;
    public int[] m_pi32ExpireDays;

}

#endregion

#region FromFS_EQUIP_LEVELUP

public class cs_packet_equip_levelup_answer : cs_packet_event_base
{
    public int m_i32ErrorCode;      //错误码:0表示szLevelUp生效，非0表示szLevelUp不生效
    public int m_i32DstPackageID;   //物品所属包裹
    public int m_i32DstObjIndex;    //包裹位置
    public int m_blSkillLevelup;    //是否技能升级
    public int m_i32ExpType;        //可能的经验类型
}
#endregion
#region FromFS_EQUIP_EVOLUTION

public class cs_packet_get_evolution_answer : cs_packet_event_base
{
    public int m_i32Type;
    public int m_i32ErrorCode;
    //Base
    public cs_packet_item_base m_ItemBase = new cs_packet_item_base();
    /// <summary>
    /// Index array and attribute array are both 23 long, so each index at position i pairs with the
    /// attribute value at the same position.
    /// </summary>
    public int[] m_pi32Index = new int[23];
    public Int32[] m_pBattleAttr = new Int32[23];
    //Succeed
    public bool CanEvolve;
    public int m_i32Level;
    public int m_i32SkillCombatPower;
    //Material
    public int m_i32Num;
    //Material Attr
    public bool HasMaterialAttr;
    public int m_i32MaterialAttrNum;
    /// <summary>
    /// The material arrays mirror the base pair above them with the same 23-slot length.
    /// </summary>
    public int[] m_pi32MaterialIndex = new int[23];
    public Int32[] m_pMaterialBattleAttr = new Int32[23];
}
#endregion
#region FromFS_EQUIP_DECOMPOSE

public class cs_packet_equip_decompose : cs_packet_event_base
{
    public int m_i32Type;
    /// <summary>
    /// Fixed at five card IDs when the packet is created.
    /// </summary>
    public uint[] m_pu32Card = new uint[5];  //卡片ID
    public int m_i32CurrProb;
    public int m_i32NextProb;
    public int m_i32Rmb;
    public int m_i32CardCombType;    //组合类型
    public int m_i32FragmentProb;   //碎片概率
}
#endregion   
#region From_FS_NET_CAMPAIGN_INFO
public class cs_packet_campaign_normal : cs_packet_event_base
{
    public int m_i32CampaignProgress;
    public int m_i32CampaignIndex;
    public int m_i32LevelTotal;
    public int m_i32LevelProgress;
    public int m_i32LevelUpdateNum;
    public int m_i32LevelUpdateIndex;
    
    /// <summary>
    /// Each per-level table is pre-allocated at 32 entries, so an index within one campaign can
    /// read any of these arrays at the same position without a null check.
    /// </summary>
    public int[] m_pi32StarLevelState = new int[32];
    public int[] m_pi32ResetCosts = new int[32];
    public int[] m_pi32FightNum = new int[32];
    public int[] m_pi32FightNumMax = new int[32];
    public int[] m_pi32VigorCost = new int[32];
    public int[] m_pi32RequestRoleLevel = new int[32];
    public int[] m_pi32AttackCombMin = new int[32];
    public int[] m_pi32HittedMax = new int[32];
    public int[] m_pi32TimeMax = new int[32];
    public int[] m_pi32FreeReviveTimes = new int[32];
    
    ~cs_packet_campaign_normal()
    {
        m_pi32StarLevelState = null;
        m_pi32ResetCosts = null;
        m_pi32FightNum = null;
        m_pi32VigorCost = null;
        m_pi32RequestRoleLevel = null;
        m_pi32AttackCombMin = null;
        m_pi32HittedMax = null;
        m_pi32TimeMax = null;
    }
}
#endregion
#region FromFS_NET_SEARCH_INFO
public class cs_search_comb
{
    public Int32 m_i32Num;//方案编号
    public Int32 m_i32CombAreaNum; //当前挑中区域总数
    public UInt32[] m_pu32CombArea;//区域信息
    public Int32[] m_pi32DropIndex;//对应金币和经验的掉落包索引
}

public class cs_packet_search_update : cs_packet_event_base
{

    public UInt32 m_u32Type;//0:没有前置任务 1:锁定 2:被锁定 3:HarvestReceive状态 4:被锁定且有前置任务
    public Int32 m_i32RefreshRmb;// 刷新钻石
    public Int32 m_i32SearchedAreaNum; //待搜索区域剩余数量
    /// <summary>
    /// Creates four null slots; each cs_search_comb must be constructed before its fields are
    /// written.
    /// </summary>
    public cs_search_comb[] m_pcsSearchComb = new cs_search_comb[4];
    public UInt32[] m_pu32Area = new UInt32[3];
    /// <summary>
    /// Its length comes from UI.Data.AreaSearchHistoryCount, which ties this packet's size to that
    /// UI constant.
    /// </summary>
    public UInt32[] m_pu32SearchedArea = new UInt32[UI.Data.AreaSearchHistoryCount]; 
    public Int32 m_i32Exp;
    public Int32 m_i32Money;//已领取的
}
public class cs_packet_search_drop : cs_packet_event_base
{
    public Int32 m_i32ErrorCode;// <N=ErrorCode>*/
    public UInt32 m_u32Type;
    public Int32 m_i32Money;
    public Int32 m_i32Exp;
    public Int32 m_i32Param1;
    public Int32 m_i32Param2;
}
#endregion
#region FromFS_NET_ENTER_FIGHT

public class cs_skill
{
    public UInt32 m_u32Id;
    public Int32 m_i32SkillLevel;
    public Int32 m_i32MaxLevel;
    public Int32 m_i32Damage;
    public Int32 m_i32DamageProb;
    public cs_Int32 m_i32Duration;
    public cs_Int32 m_i32CoolDown;
    public cs_Int32 m_i32MpCost;
    public Int32 m_i32CombatPower;
    public cs_Int32 m_i32EndFrame;

    /// <summary>
    /// Creates each cs_Int32 member so a new skill never holds a null duration, cooldown, MP cost
    /// or end frame; the plain Int32 fields start at zero.
    /// </summary>
    public cs_skill()
    {
        m_i32Duration = new cs_Int32();
        m_i32CoolDown = new cs_Int32();
        m_i32MpCost = new cs_Int32();
        m_i32EndFrame = new cs_Int32();
    }
}

public class cs_fight_role
{
    public String m_szName;
    public Int32 m_i32Lucky;
    public UInt32 m_uCareer;
    public UInt32 m_u32Type;
    public Int32 m_i32RoleLevel;
    public Int32 m_i32Duration;
    public String m_szWeaponName;
    public String m_szDressName;
    public String m_szFashionWeaponName;
    public String m_szGuildName;
    public UInt16 m_u16GuildRank;
    public Int16 m_i16GuildMemRank;
    public String m_szRoleBornPoint;
    public Int32 m_i32BattleAttrCheckSum;

    // 被动技能
    public Int32 m_i32PassiveSkillNum;
    /// <summary>
    /// These two passive-skill arrays stay null until assigned, whereas the horse passive arrays
    /// below are pre-sized to 10 null elements.
    /// </summary>
    public cs_passive_skill_base[] m_pcsPassiveSkillBase;
    public cs_passive_skill[] m_pcsPassiveSkill;

    // 主动技能
    public Int32 m_i32SkillNum;
    public cs_skill[] m_pcsSkill;
    public Int32 m_i32NormalAttackNum;
    public cs_skill[] m_pcsNormalAttack;
    /// <summary>
    /// GameObject references from UnityEngine, left null until assigned.
    /// </summary>
    public GameObject[] m_pSkillList;
    public Int32 m_blEnableHorse;
    public String m_szHorseName;
    public uint m_uiHorseWeaponID;
    public String m_szHorseDressName;
    public Int32 m_i32FightDuration;
    public Int32 m_i32InvincibleDuration;

    public Int32 m_i32HorseSkillNum;
    /// <summary>
    /// Ten null slots each; elements must be created before use.
    /// </summary>
    public cs_passive_skill_base[] m_pcsHorsePassiveSkillBase = new cs_passive_skill_base[10];
    public cs_passive_skill[] m_pcsHorsePassiveSkill = new cs_passive_skill[10];
    
    public Int32 m_i32FashionSkillNum;
    public cs_skill[] m_pcsFashionSkill;
    public GameObject[] m_pFashionSkillList;

    // 战斗属性
    public Int32[] m_pi32BattleAttr = new Int32[23];
    public Int32[] m_pi32BattleAttrBack = new Int32[23];
}

public class cs_fight_monster
{
    public UInt32 m_u32Id;
    public String m_szName;
    public String m_szAiName;
    public UInt32 m_u32Type;
    public Int32 m_i32Level;

    // 战斗属性
    public Int32 m_i32BattleAttrCheckSum;
    public Int32[] m_pi32BattleAttr = new Int32[23];
    public Int32[] m_pi32BattleAttrBack = new Int32[23];
}

public class cs_fight_monster_drop
{
    public UInt32 m_u32Id;
    public Int32 m_i32HpBallNum;
    public Int32 m_i32Hp;
    public Int32 m_i32MpBallNum;
    public Int32 m_i32Mp;
}

public class cs_fight_monster_config
{
    public Int32 m_i32MonsterIndex;
    public Int32 m_i32DropIndex;
    public Int32 m_i32BornTime;
    public String m_szBornPoint;
}

public class cs_fight_monster_born
{
    /// <summary>
    /// The count is a cs_Int32 object rather than a plain Int32, and no constructor here creates
    /// it, so it is null on a new cs_fight_monster_born.
    /// </summary>
    public cs_Int32 m_i32ConfigNum;
    public cs_fight_monster_config[] m_pConfig;
}

/// <summary>
/// Bundles everything needed to set up a fight: shared settings, the player's roles, team monsters,
/// PVP enemies and PVE monsters with their drops and spawn configs.
/// </summary>
public class cs_packet_fight_data : cs_packet_event_base
{
    public ZM_FIGHT_DATA_TYPE m_u32Type;
    public Int32 m_blMultiPlayer;
    public Int32 m_i32CollisionConfig;// 0表示不做碰撞检测，方便测试
    public UInt32 m_u32RandomSeed;

    //FS_FIGHT_GOD_LEVEL_SYNC 魔神副本专用数据
    public String m_szGodFinder;	//猎魔人的名字
    public Int32 m_i32GodLevel;
    public Int32 m_i32GodHp;
    public Int32 m_i32GodEndTime;
    public Int32 m_i32GodCurrEndTime;
    public Int32 m_i32Time1;
    public Int32 m_i32Time2;
    //fs_fight 无尽之塔专用数据
    public Int32 m_i32EndlessStart;
    //公会战副本专用数据
    public bool m_blUpdate = false;

    public String m_szLeftTopPoint;
    public String m_szRightBottomPoint;

    public Int32 m_i32RoleDataNum;
    public cs_fight_role[] m_pcsFightRole;

    /// <summary>
    /// Unlike the plain Int32 counts beside it, this count is an object allocated by the
    /// constructor.
    /// </summary>
    public cs_Int32 m_i32TeamDataNum;
    public cs_fight_monster[] m_pcsFightTeam;
    public Int32 m_i32TeamDropNum;
    public cs_fight_monster_drop[] m_pcsFightTeamDrop;
    public cs_Int32 m_i32TeamBornNum;
    public cs_fight_monster_born[] m_pcsFightTeamBorn;
    public String m_szArenaLevel;	//竞技场tier
	public String m_szStatusPoint;	// 属性点

	/// PVP 战斗
	public Int32 m_i32EnemyRoleDataNum;//目标玩家数量
	public cs_fight_role[] m_pcsEnemyFightRole;//这里预留一个的个人的，如果以后有多个人PK的话直接改为数组就行了

	/// PVE 战斗
	public cs_Int32 m_i32MonsterDataNum;
	public cs_fight_monster[] m_pcsFightMonster;
	public Int32 m_i32MonsterDropNum;
	public cs_fight_monster_drop[] m_pcsFightMonsterDrop;
	public cs_Int32 m_i32MonsterBornNum;
	public cs_fight_monster_born[] m_pcsFightMonsterBorn;
    public Int32 m_i32ChestDropNum;
    public cs_fight_monster_drop[] m_pcsFightChestDrop;
    public cs_fight_monster_config[] m_pChestConfig;

    /// <summary>
    /// Allocates the four cs_Int32 counts so they are never null on a new packet. All arrays and
    /// the plain Int32 counts keep their defaults of null and zero.
    /// </summary>
    public cs_packet_fight_data()
    {
        m_i32TeamDataNum = new cs_Int32();
        m_i32TeamBornNum = new cs_Int32();
        m_i32MonsterDataNum = new cs_Int32();
        m_i32MonsterBornNum = new cs_Int32();
    }
}


#endregion

#region FromItemEquipSkilllevelupTable
public class cs_equip_skill_levelup_table_base
{
    public int m_i32SkillLevelupProbNum;
    public UInt32[] m_pi32SkillLevelupProb;
}

public class cs_packet_equip_skill_levelup_table : cs_packet_event_base
{
    public int m_i32EquipQualityNum;
    public cs_equip_skill_levelup_table_base[] m_pcsEquipQuality;
}
#endregion
#region From_FS_NET_LOTTERY_INFO
public class cs_packet_lottery_info : cs_packet_event_base
{
	/// <summary>
	/// Sizes m_pu32BindRmbCost and m_pu32BetNum.
	/// </summary>
	public const int LOTTERY_BET_NUM = 3;			// 抽奖语句可下注个数
	/// <summary>
	/// Sizes m_pi32BetNum.
	/// </summary>
	public const int LOTTERY_HISTORY_NUM = 24;		// 抽奖历史记录个数

	public Int32	m_i32Flag;               //是否成功
	public UInt32	m_u32RewardRmb;          //当前奖池Rmbde，除点数之外的部分计入vip账户
	public Int32	m_i32ReplaceRmbCost;     //替换物品话费rmb
	public UInt32	m_u32NextLotteryTime;    //下次可抽现时间
	public UInt32	m_u32LastLotteryTime;    //剩余抽现截至时间 
	public UInt32	m_u32LotteryCode;        // 期号
	/// <summary>
	/// Both bet arrays share LOTTERY_BET_NUM as their length, so position i in one matches position
	/// i in the other.
	/// </summary>
	public UInt32[]	m_pu32BindRmbCost = new UInt32[LOTTERY_BET_NUM];// 花费的金额
	public UInt32[]	m_pu32BetNum = new UInt32[LOTTERY_BET_NUM];     // 投中次数
	public Int32	m_i32RewardNum;
	/// <summary>
	/// The reward name and amount arrays start null, unlike the fixed-size arrays around them.
	/// </summary>
	public String[]	m_pszRewardName;
	public Int32[]	m_pi32RewardRmb;
	public Int32[]	m_pi32BetNum = new Int32[LOTTERY_HISTORY_NUM];
	public UInt32	m_u32LotteryTime;        // 上一次抽奖时间
	public UInt32   m_u32LotteryBetFlag;     //是否可下彩票
}

public class cs_reward_system_info : cs_packet_event_base
{
    public Int32 m_i32Flag;               //是否成功
    public cs_reward_system_base[] m_pRewardSystemBase; 
}
#endregion

public class cs_end_fight : cs_packet_event_base
{
	public int m_iCommandID;
};

public class LuxuryMealInfoPacket : cs_packet_event_base
{
    public LuxuryMealInfo LuxuryMealData;
};
public class cs_packet_rmb_query : cs_packet_event_base
{
    public int m_rmb;
}

public class cs_packet_platform_vip_query : cs_packet_event_base
{
    public int m_vipLevel;
}
#region FromFS_PVP
public class cs_arena_role
{
    public Int32 m_i32CombatPower;  // 战力
    public Int32 m_i32Ranking;      // 排名
    public Int32 m_i32RoleLevel;    // 等级
    public Int32 m_i32VipLevel;		//VIP等级
    public UInt32 m_u32Career;      // 职业
    public String m_szName;         // 姓名
    public String m_szWeaponName;   // 武器对应的预置体名字
    public String m_szDressName;    // 装备对应的预置体名字
    public String m_szHorseSkinName; // 坐骑对应的预置体名字
    public UInt32 m_uiHorseWeaponID; // 坐骑武器对应的预置体名字
    public String m_szGuildName;
    public UInt16 m_u16GuildRank;       //帮会级别
    public Int16 m_i16GuildMemRank;     //帮会成员等级
}

public class cs_battle_report
{
    public Int32 m_i32Type;
    public Int32 m_blWin;		//false/true==lose/win
    public Int32 m_i32Ranking;  //名次
    public String m_szEnemyName;
}

public class cs_arena : cs_packet_event_base
{
    public ArenaInfoWithRank ArenaInfo;
}
#endregion


#region FromFS_NET_ENTER_WORLD
public class cs_data : cs_packet_event_base
{
    public Int32 m_i32GuideProgress;
    public Int32 m_i32GuidePhaseCompleted;
    public Int32 m_i32FightGuideProgress; //战斗引导开始100 END为-1
    public Int32 m_i32FightGuideStep;       //战斗引导阶段，0-摇杆走动，1-空动作，5动作流程
}

public class cs_disconnet : cs_packet_event_base
{
    public Int32 m_i32Code;                     /**< int32 原因 <N=m_iLen>*/
    public Int32 m_i32Param;
}

public class cs_enterworld : cs_packet_event_base
{
    public Int32 m_i32MapID;                     /**< int32 进入地图 <N=m_iLen>*/
    public Int32 m_i32PosX;                      /**< int32 进入世界的X坐标 <N=m_i32PosX >*/
    public Int32 m_i32PosY;                      /**< int32 进入世界的Y坐标 <N=m_i32PosY >*/
    public Int32 m_i32PosZ;                      /**< int32 进入世界的Z坐标 <N=m_i32PosZ >*/
}

public class cs_enter_world_Scenes : cs_packet_event_base
{
    public UInt32 m_u32SessionID;				// 会话ID
    public Int32 m_i32RoleLevel;				// 角色等级
    public Int32 m_uCareer;                     // 职业类型
    public Int32 m_i32VipLevel;					// Vip等级
    public String m_szRoleName;					// 角色名称
    public String m_szWeaponName;				// 武器对应的预置体名字
    public String m_szDressName;				// 装备对应的预置体名字
    public String m_szHorseSkinName;			// 坐骑对应的预置体名字
    public UInt32 m_uiHorseWeaponID;			// 坐骑武器对应的预置体名字
    public String m_szGuildName;				// 公会名字
	public UInt16 m_u16GuildRank;				// 公会级别
	public Int16 m_i16GuildMemRank;				// 公会成员等级
	public Int32 m_i32DressIndex;				// 装备索引
	public UInt32 m_u32MapId;					// 地图ID
	public float m_fSrcPosX;					// 当前坐标位置
	public float m_fSrcPosY;
	public float m_fSrcPosZ;
	public float m_fDstPosX;					// 目标坐标位置
	public float m_fDstPosY;
	public float m_fDstPosZ;
};

public class cs_role_dst
{
    public UInt32 m_u32SessionID;				// 会话ID
    public float m_fDstPosX;						// 目标坐标位置
    public float m_fDstPosY;
    public float m_fDstPosZ;

};
public class cs_role_move : cs_packet_event_base
{
    public UInt32 m_u32MapId; /**< uint32 当前地图 id <N=m_u32MapId >*/
    public cs_role_dst[]    m_pRoleDst;
};

public class cs_other_role_info : cs_packet_event_base
{
    public UInt32 m_u32SessionID;				// 会话ID
    public Int32 m_i32RoleLevel;				// 角色等级
    public Int32 m_uCareer;						// 职业类型
    public Int32 m_i32VipLevel;					// Vip等级
    public String m_szRoleName;					// 角色名称
    public String m_szWeaponName;				// 武器对应的预置体名字
    public String m_szDressName;				// 装备对应的预置体名字
    public String m_szHorseSkinName;			// 坐骑对应的预置体名字
    public UInt32 m_uiHorseWeaponID;			// 坐骑武器对应的预置体名字
    public String m_szGuildName;				// 公会名字
	public UInt16 m_u16GuildRank;				// 公会级别
	public Int16 m_i16GuildMemRank;				// 公会成员等级
	public Int32 m_i32DressIndex;				// 装备索引
}

public class cs_role_list : cs_packet_event_base
{
    public UInt32 m_u32MapId; /**< uint32 当前地图 id <N=m_u32MapId >*/
    public cs_enter_world_Scenes[] m_pRole;
};
#endregion


public class cs_npc_list : cs_packet_event_base
{
    public UInt32[] m_pu32NpcID;
}




#region FromTask
public class cs_task_base
{
    public UInt32 m_u32ID;
    public ZM_TASK_STATE m_i32State;
    public Int32 m_i32PassNum;
    public Int32 m_i32RequestPassNum;
}

public class cs_task_list : cs_packet_event_base
{
    public ZM_TASK_TYPE m_u32TaskType;
    public Int32 m_i32MainTaskProgress;
    public cs_task_base[] m_TaskBase;
}
#endregion

#region FromOsa

/// <summary>
/// Describes one OSA reward tier. m_puiItemID, m_puiItemCount and m_pu16ItemStar are read in
/// parallel, and m_u16ItemNum says how many leading positions are valid.
/// </summary>
public class cs_osa_reward_base
{
    public Int32 m_i32Param1;
    public Int32 m_i32Param2;
    public byte NeedVIPLevel;
    public byte VIPRewardTimes;
    public UInt16 m_u16ItemNum;
    public UInt32[] m_puiItemID;
    public UInt32[] m_puiItemCount;
    public UInt16[] m_pu16ItemStar;



    /// <summary>
    /// Maps a reward slot to its item type by looking up the slot's item ID through
    /// Game.PlayerData.
    /// </summary>
    public ZM_ITEM_TYPE GetRewardType(int index)
    {
        // Checks only the upper bound m_u16ItemNum; m_puiItemID must hold at least that many
        // entries or the lookup throws.
        if (index < m_u16ItemNum)
        {
            return Game.PlayerData.GetItemType(m_puiItemID[index]);
        }
        // An index of m_u16ItemNum or more returns ZM_ITEM_TYPE.END instead of throwing.
        return ZM_ITEM_TYPE.END;
    }
}

/// <summary>
/// Holds one OSA activity's timing, progress and reward tiers. The two methods below turn its time
/// fields into a localised countdown string.
/// </summary>
public class cs_osa_info_base
{
    public UInt32 m_u32OsaID;          /**< int32 osa ID <N=osa_id>*/     
    public bool m_blEnable;                          //是否开启
    public UInt32 m_u32TimeStart;         //开始时间
    public UInt32 m_u32TimeEnd;           //结束时间
    public Int16 m_i16TimeType;
    public Int16 m_i16RefreshType;
    public UInt32 m_u32DaysAfterServerOpen;
    public UInt32 m_u32SingleDoubleWeekIdx;

    public UInt32 MainActivity;          /**< osa主活动ID <N=m_u32MainActivity>*/ // osa的附属活动对应的主活动,作为判断附属活动是否显示的条件
    public Int32 ActivitySort;
    public Int32 ReceivedFlag; //是否领取
    public Int32 CanReceiveFlag; //是否领取

    public Int32 m_i32Value;/**< int32 当前完成进度 <N=m_i32Value>*/ 
    public Int32 m_i32RewardNum;/**< int32 奖励列表总数 <N=m_i32RewardListNum>*/ 
    public cs_osa_reward_base[] pReward;

   
    
    /// <summary>
    /// Chooses an end instant based on m_i16TimeType and passes it to GetOsaLeftTime. Type 10
    /// returns the closed text, and any type not listed returns an empty string.
    /// </summary>
    public String GetOsaTime()
    {
        switch (m_i16TimeType)
        {
            // Types 0 and 1 treat m_u32TimeEnd as an absolute end time in the same seconds scale
            // as GetServerUtc.
            case 0:
            case 1:
                {
                    return GetOsaLeftTime(m_u32TimeEnd);
                }
            case 2:
                {
                    // Applies only to OSA IDs 1 through 7; any other ID falls through to the break
                    // and returns an empty string.
                    if (m_u32OsaID >= 1 && m_u32OsaID <= 7)
                    {
                        uint currTime = Game.PlayerData.GetServerUtc();
                        // Adds the server time-zone offset to the Unix-seconds clock, so TimeOfDay
                        // below is the local server time of day.
                        DateTime currDate = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(currTime + Game.PlayerData.m_csServerConfig.m_iTimeZoneOff);
                        uint week = 7;
                        // Counts from the next local midnight. Example: m_u32TimeStart = 7 at
                        // 10:00 local gives 86400 * 1 - 36000 = 50400, so the end is 14 hours from
                        // now. With m_u32TimeStart = 5 the end is two more days after that
                        // midnight.
                        return GetOsaLeftTime(86400 * (week + 1 - m_u32TimeStart) - (uint)currDate.TimeOfDay.TotalSeconds + currTime);
                    }
                    // Leaving the switch here, instead of returning, gives the empty string at the
                    // end of the method.
                    break;
                }
            case 3:
            case 4:
            case 5:
            case 6:
                {
                    uint currTime = Game.PlayerData.GetServerUtc();
                    DateTime currDate = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(currTime + Game.PlayerData.m_csServerConfig.m_iTimeZoneOff);
                    // DayOfWeek counts Sunday as 0. Mapping it to 7 gives Monday = 1 through
                    // Sunday = 7.
                    uint week = (uint)(currDate.DayOfWeek == 0 ? 7 : (int)currDate.DayOfWeek);
                    // Reduces m_u32TimeEnd to the same 1–7 day numbering; a remainder of 0 means
                    // Sunday.
                    uint endWeek = m_u32TimeEnd % 7;
                    if (endWeek == 0)
                    {
                        endWeek = 7;
                    }
                    // Targets the midnight that ends day endWeek. Example: Wednesday (3) at 10:00
                    // with endWeek = 5 gives 86400 * 3 - 36000 = 223200 seconds from now, which is
                    // Saturday 00:00. If endWeek is earlier in the week than today, the offset
                    // wraps in unsigned arithmetic, and GetOsaLeftTime then shows zero seconds.
                    return GetOsaLeftTime(86400 * (endWeek + 1 - week) - (uint)currDate.TimeOfDay.TotalSeconds + currTime);
                }
            case 10:
                {
                    // Puts a colour markup prefix before the localised closed-activity text.
                    return "[ff0000]" + Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.osa_closed);
                }
        }
        // Reached for unlisted time types and for type 2 with an ID outside 1–7.
        return String.Empty;
    }
    /// <summary>
    /// Formats the time left until endTime in one unit only: seconds under a minute, minutes under
    /// an hour, hours under a day, and whole days otherwise.
    /// </summary>
    public string GetOsaLeftTime(uint endTime)
    {
        // The subtraction is unsigned, so an endTime already in the past wraps, and the Int32 cast
        // turns it back into a negative difference.
        Int32 leftTime = (Int32)(endTime - Game.PlayerData.GetServerUtc());
        // Any past deadline shows as zero seconds rather than as a negative number.
        if (leftTime < 0)
        {
            return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.distance_osa_deadline_second, "0");
        }
        else if (leftTime / 60 == 0)
        {
            // Below 60 seconds, for example 45, the raw seconds are shown.
            return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.distance_osa_deadline_second, leftTime.ToString());
        }
        else if (leftTime / 3600 == 0)
        {
            // From 60 to 3599 seconds the value is truncated to whole minutes, so 3599 shows 59.
            return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.distance_osa_deadline_minute, (leftTime / 60).ToString());
        }
        else if (leftTime / 86400 == 0)
        {
            // Below one day the modulo changes nothing, so 7200 seconds shows 2 hours and 5399
            // shows 1.
            return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.distance_osa_deadline_hour, (leftTime % 86400 / 3600).ToString());
        }
        else
        {
            // One day or more is truncated to whole days, so 90000 seconds shows 1.
            return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.distance_osa_deadline, (leftTime / 86400).ToString());
        }
    }
}

public class cs_osa_info_list : cs_packet_event_base
{
    /// <summary>
    /// Stored apart from m_pOsaInfo; this code does not compare the two.
    /// </summary>
    public Int32 m_i32MaxNum;      /**< int32 osa 最大数量 <N=maxnum> */
    public cs_osa_info_base[] m_pOsaInfo;
};
#endregion

#region FromRanking
public class cs_ranking_info_base
{
    public string m_szName;
    public string m_szWeaponName;
    public string m_szDressName;
    public string m_szHorseDressName;
    public string m_szHorseName;
    public Int32 m_i32Value;
    public Int32 m_i32Guard;
    public Int32 m_i32GuardTime;
    public Int32 m_i32VipLevel;
    public Int32 m_i32Career;
    public Int32 m_i32Rank;
    public int m_iQQVipType;
}

/// <summary>
/// Holds one page of a ranking plus the player's own ranking, value and guard fields.
/// m_i32RankingStart and m_pRankingInfo describe the entries in the page.
/// </summary>
public class cs_ranking_info_list : cs_packet_event_base
{
    public UInt32 m_u32RankingID;
    public Int32 m_i32MaxNum;
    public Int32 m_i32SelfRanking;
    public Int32 m_i32SelfValue;
    public Int32 m_i32SelfGuard;
    public Int32 m_i32SelfGuardTime;
    public Int32 m_i32RankingStart;
    public cs_ranking_info_base[] m_pRankingInfo;
};
#endregion
#region FromBADWORD

public class cs_system_screen_notify : cs_packet_event_base  /**< int32 命令字 <N=Command>*/
{
    public ZM_SYSTEM_SCREEN_NOTIFY m_u32ID; /**< int32 系统公告ID <N=ID>*/ 
    public String[] m_pszRoleName;
    public Int32[] m_pi32Value;
    public UInt32[] m_pu32Value;
    public UInt32 m_u32GetEquidDesc;
    public UInt32 m_u32SkillId;
}

public class cs_system_notify : cs_packet_event_base
{
    public ZM_SYSTEM_NOTIFY m_u32ID;
    public String m_szRoleName;
    public String m_szRoleName1;
    public Int32 m_i32Value1;
    public Int32 m_i32Value2;
    public Int32 m_i32Value3;
} 

#endregion
#region FromGM
public class cs_packet_GM_notify : cs_packet_event_base
{
    public ushort m_u16Type;
    public String m_szContent = string.Empty;
}
#endregion
#region: FromLoginNotify

public class cs_packet_login_notify : cs_packet_event_base
{
    public cs_login_notify[] m_kLoginNotices;
};
#endregion

#region 零元购
public class cs_packet_zero_revenue_info : cs_packet_event_base 
{
    public cs_zero_revenue_info ZeroRevenueInfo;
}
#endregion 

#region FromFS_NET_SMELT_SHOP_INFO
public class EquipMaterialInfoPacket : cs_packet_event_base
{
    public Int32 UpdateNum;/**< int32 更新留言数量 <N=UpdateNum>*/
    public UInt32[] MaterialIndexes;/**< uint32 物品指标数列表 <N=Index>*/
    public Int32[] MaterialCounts;/**< int32 剩余物资数量列表 <N=Count>*/
    public Int32[] DecomposeMaxNums;/**< int32 能分解物资的留言数量列表 <N=MaxNum>*/
  
};
#endregion
#region FromFS_NET_ONE_ROLE_INFO

public class SpecialItemInfoPacket : cs_packet_event_base
{
    public UInt16 SpecialType;             /**< uint16 类型 1:vip <N=Type>*/
    public UInt32 ItemID;                 /**< uint32 物品ID */
    public UInt16[] ItemAttrIndexes;       /**< uint16 属性指标数列表 <N=AttrIndexes>*/
    public Int32[] ItemAttrValues;        /**< uint32 属性列表 <N=AttrValues>*/
};

#endregion 

public class PartyLootConfigInfoPacket : cs_packet_event_base
{
	public Int32 ConfigCount;
	public UInt32[] RequestLevels;
	public UInt32[] GuildContributions;
	/// <summary>
	/// Both lists start empty but non-null, while RequestLevels and GuildContributions stay null
	/// until assigned; each list element is an array of its own.
	/// </summary>
	public List<UInt32[]> LootItemIDs = new List<UInt32[]>();
	public List<Int32[]> LootItemCounts = new List<Int32[]>();
};

#region FromFS_NET_VIP_PERROGATIVE

public class cs_packet_vip_prerogative : cs_packet_event_base
{
    public VipPrerogativeInfo VipPrerogative;
} 

#endregion // "FromFS_NET_VIP_PERROGATIVE" 

#region FromFS_GAME_RECHARGE
public class cs_packet_game_recharge : cs_packet_event_base
{
    public cs_game_recharge[] m_kGameRecharges;
    public int m_iRechargeMask;
};
#endregion // FromFS_GAME_RECHARGE

#region FromFS_MONTH_CARD_INFO

public class cs_packet_month_card : cs_packet_event_base
{
    public cs_month_card_info m_kMonthCardInfo;
}

#endregion // FromFS_MONTH_CARD_INFO

#region FromFS_NEW_PLAYER_COOLDOWN_INFO
public class cs_packet_cooldown_info : cs_packet_event_base
{
    public cs_cooldown_info[] m_kCooldownInfos;
}
#endregion // FromFS_NEW_PLAYER_COOLDOWN_INFO

#region FromFS_RECHARGE_COMPENSATE

public class cs_packet_recharge_compensate : cs_packet_event_base
{
    public bool m_bGetReward;
}

#endregion // "FromFS_RECHARGE_COMPENSATE" 

#region FromFS_RUNESTONE_OPERATE_ANSWER
public class cs_packet_runestone_operate_answer : cs_packet_event_base
{
    /// <summary>
    /// Allocated at construction, so m_kRunestoneOperateAnswer is never null on a new packet.
    /// </summary>
    public cs_runestone_operate_answer m_kRunestoneOperateAnswer = new cs_runestone_operate_answer();
};
#endregion //FromFS_RUNESTONE_OPERATE_ANSWER

#region FromFS_NET_CARAVAN_OPERATE_ANSWER
public class cs_packet_caravan_operate_answer : cs_packet_event_base
{
    public ushort m_u16ErrorCode;
    public ushort m_u16OperateCommand;

    public ushort m_u16RefreshIndex;
    public ushort m_u16Begin;
    public ushort m_u16Num;
    public cs_caravan_info[] m_aCaravanInfos;

    public cs_caravan_detail m_kSelfCaravanDetail;
    public cs_caravan_detail m_kCaravanDetail;
    /// <summary>
    /// Starts null, unlike the pre-created lists in PartyLootConfigInfoPacket, so it must be
    /// assigned before items are added.
    /// </summary>
    public List<cs_caravan_rob_report> m_kCaravanReports;
};
#endregion //FromFS_NET_CARAVAN_OPERATE_ANSWER

#region FromFS_NET_CARAVAN_EVENT_INFO
public class cs_packet_caravan_event_info : cs_packet_event_base
{
    public ushort m_u16EventType;
    public uint m_uiCaravanID;
    public string m_szRobber;
    public cs_caravan_progress m_kCaravanProgress;
    public cs_caravan_info m_kCaravanInfo;
    public cs_caravan_rob_report m_kCaravanReport;
};
#endregion //FromFS_NET_CARAVAN_EVENT_INFO

#region FromFS_NET_PLAYER_RETURN_REWARD
public class cs_packet_player_return_reward : cs_packet_event_base
{
    public ushort m_u16DaysNoLogin;
}
#endregion

#region FromFS_RUNESTONE_LOTTERY_DATA
public class cs_packet_runestone_lottery_data : cs_packet_event_base
{
    public cs_runestone_lottery_data mRunestoneLotteryData;
}
#endregion

#region FromFS_FRIENDSHIP_GIFT_ACK

public class cs_packet_friendship_gift_result : cs_packet_event_base
{
    /// <summary>
    /// Defaults to the get-gift command when none is set.
    /// </summary>
    public emFriendShipGiftSubID Command = emFriendShipGiftSubID.emFriendShipGiftGet;
    public FriendshipGiftErrorCode Result;             // 错误号
    /// <summary>
    /// Reuses the player-list record from cs_packet_player_state.
    /// </summary>
    public cs_packet_player_state_base[] PlayerStateList;        // 玩家列表 CS_PACKET_PLAYER_STATE_LIST_NUM
    public bool RefuseDonation;				// 是否拒绝赠送蜂蜜
    public int MaxGotGiftNum;			//每天可领取总数
    public int HasGotGiftNum;			//当前已领取数
    public ulong RoleId;				//玩家角色ID
};  
#endregion

#region FromFS_INVEST_INFO

public class cs_invest_info : cs_packet_event_base
{
    public UInt32 m_blEnable;                         //是否开启	
    public Int32 m_i32TotalBindRmb;                   // 总投资禁用钻石
    public Int32 m_i32GetBindRmb;                     // 总已领取禁用钻石
    public Int32 m_i32CanGetRmb;                      // 当前可领取禁用钻石
}
#endregion

#region FromFS_NET_FASHION
/// <summary>
/// Describes one fashion item, with its costs, state, skill and battle attributes for the current
/// and next level.
/// </summary>
public class cs_package_fashion_base : ICloneable
{
	public Int32 m_i32Index;			/**< int32 服务器包裹索引 <N=Index>*/
	public UInt32 m_u32ID;			/**< uint32 系统时装 ID <N=m_u32ID>*/
    public Int32 m_i32Level;
	public UInt32 m_u32SkillId;	/**< uint32 时装技能 ID <N=m_u32SkillId>*/ 
	public Int32 m_i32BuyRmb;		/**< int32 解锁花费的绑钻 <N=m_i32BuyRmb>*/
	public Int32 m_i32BuyRmb2;		/**< int32 升级花费的Bband 钻 <N=m_i32BuyRmb2>*/
	public SByte m_sbBuyNeedVipLevel;	/**< int8 解锁需要vip等级 <N=m_sbBuyNeedVipLevel> */
	public Int32 m_i32Weight; //重量占比
    public Int32 m_i32Lucky; //好运占比
	public Int32 m_i32FashionEssence;		/**< int32 使用时装需求的源质级别 <N=m_i32FashionEssence> */
	public Int32 m_i32EssenceIndex;		/**< int32 源质包裹索引 <N=m_i32EssenceIndex> */
	public Int32 m_iState;				/**< int32 状态 00111:能升级, 000001:解锁, 000011:使用, 其他不能操作 <N=m_iState>*/
	public Int32 m_i32SkillLevel;		/**< int32 技能等级 <N=m_i32SkillLevel>*/
	public Int32 m_i32SkillEnableGet;	/**< int32 技能是否可以获得 <N=m_i32SkillEnableGet>*/
	public UInt32 m_u32PanelId;
    public String m_szPrefabSkinName;
    public String m_szPrefabWeaponName;
    public String m_szPriceDesc;//入库的时候不包含desc，通过m_u32ID表拿，为了不影响lua脚本那里驱动生成的字段顺序。
    /// <summary>
    /// Both attribute arrays are 23 long, so the current and next-level values line up by index.
    /// </summary>
    public Int32[] m_pBattleAttr = new Int32[23];
    public Int32[] m_pNextLevelBattleAttr = new Int32[23];
	/// <summary>
	/// The copy is shallow. Value fields and strings become independent, but m_pBattleAttr and
	/// m_pNextLevelBattleAttr stay shared, so writing an element through either object changes both
	/// unless the copy gets new arrays.
	/// </summary>
	public object Clone()
	{
		return this.MemberwiseClone();
	}
}


#endregion
