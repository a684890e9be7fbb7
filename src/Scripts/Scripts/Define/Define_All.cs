/*
 * Enumerations for UI gestures, info-panel pages and the GameEvent ids used across panels, battle
 * and server messages. GameEvent mixes explicit and implicit values, so most of its members take
 * their number from their position after the last explicit one. Inserting or moving a member
 * renumbers everything below it.
 */
using System.Diagnostics;

// UGUIEvent事件控制
public enum GESTURES_TYPE
{
    /// <summary>
    /// Gestures count up from NONE = 0, so SWIPE is 6.
    /// </summary>
    NONE = 0,
    BEGAN,
    MOVED,
    ENDED,
    CLICK,
    DOUBLECLICK,
    SWIPE,
};


public enum GAMEINFOPANEL
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 of this enum names no member.
    /// </summary>
    METHOD = 1,
    WORLD = 2,
    EPEQUIP = 3,
    STORYANNIE = 4,
    STORYTIANLING = 5,
    STORYYAO = 6,
}

public enum GameEvent
{
    None = 0,
    OpenPanel = 1, //由LSceneMgr处理
    SheetShift = 2, //界面之间切换控制
    ShowSheetCenter = 3,
    CoverSceneWhenOpenPanel = 4,
    Return2SceneWhenClosePanel = 5,
    AuthSessionSucc = 6,
    ConnectKicked = 7,
    RoleListUpdate = 8,
    RoleCreateResult = 9,
    LoginTaskSdkLogin = 10,
    LoginTaskSdkAuth = 11,
    TaskUpdate = 12,
    WaitServerDataFinished = 13,
    OsaNoticeUpdate = 14,
    OpenStartFightPanel = 15,
    SetMopUpTimes = 16,
    UpdateGVGLoading = 17,
    CloseGVGLoadingPanel = 18,
    UpdateGVGDeadCountdown = 19,
    CloseGVGDeadPanel = 20,
    CloseCaravanPopupPanel = 21,
    /// <summary>升级动画涉及到的事件从这里开始</summary>
    LevelUpAnimation = 22,
    JumpOutAnimation = 23,
    LevelUpEffectFinish = 24,
    /// <summary>升级动画涉及到的事件在这里结束</summary>
    NavigateToNpc = 25,
    LeaveNPC = 26,
    OperateGuideTip = 27,
    EquipFragNumUpdate = 28,
    EquipFragUpdate = 29,
    CharacterDataUpdate = 30,
    SoulItemUpdate = 31,
    StarPosItemUpdate = 32,
    ResultAnswer = 33,
    NewbieGuideStepChanged = 34,
    NewbieGuideClick = 35,
    NewbieGuideElfFinished = 36,
    QuestCommitGossipStart = 37,

    #region BattleEvent
    BattleStart = 38,
    BattleBeforeBossCreated = 39,
    BattleBossCreate = 40,
    BattleBossDead = 41,
    BattleBossPhase2 = 42,
    BattleBossPhase3 = 43,
    BattleFirstLowHp = 44,
    BattleEnd = 45,
    BattleButtonClicked = 46,
    BattleRedSoulTrigger = 47,
    BattleBlueSoulTrigger = 48,
    /// <summary>
    /// Values turn implicit here: BattleButtonClickQuit is 49, one past BattleBlueSoulTrigger, and
    /// the run reaches BattleDemonGodStart at 53.
    /// </summary>
    BattleButtonClickQuit,
    BattleReturn2City,
    BattleShowRevive,
    BattleHidePlayerName,
    BattleDemonGodStart,
    #endregion

    /// <summary>
    /// OperateFashionIndex is 54 and RelationshipCheckBattlePower is 55, which fits exactly before
    /// the explicit ENTER_MAIN_UI = 56. Adding a member between 48 and 56 would give two members
    /// the value 56, which C# allows without error.
    /// </summary>
    OperateFashionIndex,
    RelationshipCheckBattlePower,//好友界面查看战力

    /// <summary>消息命令从这里开始</summary>
    ENTER_MAIN_UI = 56,
    /// <summary>
    /// From 57 on, each member is one more than the one above. RESULT_ANSWER here is 58 and is a
    /// different member from ResultAnswer, which is 33.
    /// </summary>
    OPERATE_ANSWER,
    RESULT_ANSWER,
    EQUIP_LEVELUP_ANSWER,
    EQUIP_DECOMPOSE_ANSWER,
    CAMPAIGN_FIGHT_ANSWER,
    CAMPAIGN_FIGHT_RESULT,
    GetRewardAnswer,
    SEARCH_ANSWER,
    ROLE_ATTR,
    LEVEL_FIGHT_DATA,
    SEARCH_DROP,
    REFRESH_VIGOR,
    SERVER_DISCONNECT,
    SERVER_HORSE_OPERATE_ANSWER,
    SERVER_ROLE_LEVELUP,
    FRIEND_UPDATE,
    FIGHT_FRIEND_UPDATE,
    FIGHT_GOD_LEVEL_INFO,
    GOD_LEVEL_UPDATE,
    PurchaseAnswer,
    LOTTERY_INFO,
    REWARD_SYSTEM_INFO,
    GET_EQUIP_LEVEL_ANSWER,
    END_FIGHT,
    ArenaInfoUpdate,
    REFRESH_ARENA_FIGHT_POINT,
    OTHER_ROLE_INFO,
    EQUIP_INFO_ANSWER,
    REPEAT_LOGIN,
    OsaInfoUpdate,
    RANKING_UPDATE,
    SYSTEM_SCREEN_NOTIFY,
    /// <summary>
    /// SYSTEM_NOTIFY works out to 89, because blank lines and comments do not affect the count.
    /// </summary>
    SYSTEM_NOTIFY,

    CAMPAIGN_GUARD,
    CAMPAIGN_ENDLESS,
    CAMPAIGN_FAST,
    CAMPAIGN_FAST_RANK,
    FASHION_UPDATE,
    FASHION_UPGRADE,
    CAMPAIGN_GUARD_RANK,
    CAMPAIGN_ENDLESS_RANK,
    //私聊好友新消息通知
    NewPrivateChatTip,
    NewChatMessage,
    /// <summary>
    /// FAST_REWARD_UPDATE is 100, counting on from CAMPAIGN_GUARD at 90.
    /// </summary>
    FAST_REWARD_UPDATE,

    INVEST_PLAN_INFO,//投资计划
    ROLE_COMBATPOWER_CHANGE,//角色战力改变
    SELECT_FIGHT_ROLE, //选英雄时
    UNION_LIST_UPDATE,//公会列表
    UNION_OPERATE_ANSWER,//公会操作回复
    UNION_INFO,//公会信息

    ROLE_LIST,//同角色所有人
    ROLE_ENUM,//枚举可攻击对象

    TEAM_OPERATE,//队伍操作
    TEAM_LIST_INFO,//队伍列表信息
    TEAM_MEMBER_INFO,//队伍成员信息
    TEAM_CAMPAIGN_INFO,//组队副本信息

    UNION_SYSYSTEM_MSG,//公会的系统提示

    CHECK_PLAYER_STATE,//检查角色状态

    GVG_INFO_UPDATE,   //gvg接口信息更新，包括状态在里面

    MAIN_CITY_CLICK_EVENT,//从点击的地方跳转到其他地方，现在点击左下角头像进入我的角色界面，点击系统通知进入邮件系统
    GET_NEW_FASHION,//获取了新的时装
    UpdateItem,
    GM_NOTIFY,//gm通知

    PARTY_INVITE_STATE, //聚星状态
    GAME_RECHARGE,//游戏充值，包括一般充值和月卡充值,零元购充值
    MONTH_CARD,

    CooldownInfoUpdate,
    MOUNT_ADVANCE_MATERIAL,//坐骑进阶材料刷新
    MOUNT_INFO,//坐骑信息

    RECHARGE_COMPENSATE,//补偿翻倍

    RUNESTONE_OPERATE_ANSWER,
    RUNESTONE_ITEM_UPDATE,

    //////////////////////////////////////////////////////////////////////////
    CAMPAIGN_MOUNT_FIGHT,//坐骑试炼
    CAMPAIGN_QIN_NA,
    CAMPAIGN_MOUNT_FIGHT_RANK,
    //////////////////////////////////////////////////////////////////////////

    CARAVAN_OPERATE_ANSWER, //商队多人副本小厅
    CARAVAN_EVENT_NOTIFY,  //商队多人副本界面提示
    RUNESTONE_LOTTERY_UPDATE,

    EMALL_PURCHASE,  //#商城购买

    ZeroRevenueNotify,//#零元购广播
    EquipMaterialUpdate,
    ArenaShopResult,

    Daily_Adventure_Event, //小飞侠任务代码
    FriendShipGift,     //亲密礼
    LuxuryMealUpdate,
    FightComradeUpdate,//同房奴隶
    EquipItemUpdate,//装备物品
    EvolutionAnswer,//进化表现
    AddEmail,//发送邮件
    ReadEmail,
    GuildSpellUpdate,   //公会技能更新

    /// <summary>
    /// NormalTimesUpdate, the last member, is 148 when counted on from ENTER_MAIN_UI = 56.
    /// </summary>
    NormalTimesUpdate,
}
