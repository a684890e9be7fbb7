/*
 * Enumerations for hit-number kinds, GVG commands, item effect and quality tiers, experience
 * events and transfer codes, fight types and VIP functions. Most members carry explicit numbers,
 * so their values do not depend on order. The implicit ones in HurtValueType and
 * GVG_CHECK_INFO_COMMAND do depend on order.
 */
namespace TcpProto
{

    public enum HurtValueType
    {
        Damage,
        Crit,
        Dodge,
        Recover
    }
    public enum GVG_CHECK_INFO_COMMAND
    {
        GVG_JOIN,
        GVG_QUIT,
        GVG_INFO,
        GVG_READY,
        GVG_BONUS,
        GVG_ADVANCE_NOTIFY,
        GVG_SHOW_JION,
        GVG_CLOSE_JOIN,
        GVG_NEXT_TIME,
        /// <summary>
        /// Jumps to 100 after GVG_NEXT_TIME at 8, with no members for 9 to 99.
        /// </summary>
        GVG_GET_FIGHT_DATA = 100
    }
    public enum ItemEffectType
    {
        NONE = 0,
        GREEN_EFFECT0 = 1,
        GREEN_EFFECT1 = 2,
        BLUE_EFFECT0 = 3,
        BLUE_EFFECT1 = 4,
        PURPLE_EFFECT0 = 5,
        PURPLE_EFFECT1 = 6,
        /// <summary>
        /// Numbering stays contiguous while the names skip from EFFECT1 to EFFECT3, so
        /// PURPLE_EFFECT3 is 7.
        /// </summary>
        PURPLE_EFFECT3 = 7,
        PURPLE_EFFECT4 = 8,
        /// <summary>
        /// TOTAL is 9, the count of members from NONE to PURPLE_EFFECT4.
        /// </summary>
        TOTAL = 9,
    }
    public enum QualityType
    {
        GREEN = 0,
        BLUE = 1,
        PURPLE = 2,
        PURPLE_ADVANCE = 3,
        ORIGINAL = 4,
        /// <summary>
        /// TOTAL is 5, the count of quality tiers declared above it.
        /// </summary>
        TOTAL = 5,
    }

    public enum ExpEvent
    {
        AddExp = 200,          // 角色获得Exp
        LossExp = 201,          // 角色损失Exp，死亡时触发
        LevelUp = 202,          // 角色升级
        AddMountExp = 250,     // 坐骑获得Exp
        MountLevelUp = 251,     // 坐骑升级
        HorseSoulLevelUp = 260,
    }
    public enum ExpTransferCode
    {
        PlayerAddExp = 852,     //角色exp添加
        PlayerLevelUp = 853,        //角色升级
        HorseAddExp = 1004,         //坐骑exp添加
        HorseLevelUp = 1008,        //坐骑升级
        HorseSoulExpAdd = 1009,     //魂魄强化添加
        HorseSoulLevelUp = 1010,        //魂魄强化升级
    }



    public enum FIGHT_TYPE
    {
        NONE = 0,
        FRIEND = 1,
        FASHION = 2,
    }


    public enum VIP_FUNCTION_TYPE
    {
        VIP_RAPIDLY_FIGHT = 1, //快速战斗//ZM_HACK_LARGER_SEARCH_COUNT  扫荡次数
        VIP_MATERIALS_BACK = 2, //材料返还
        VIP_TOWER_COUNT = 3, //破天峰挑战次数
        VIP_DIAMOND_BUY_STAMINA_COUNT = 4,  // 购买体力
        VIP_DIAMOND_BUY_STAMINA_TIME = 5,  // 体力购买时间
        /// <summary>
        /// No member has value 6, and VIP_LEVEL_LIMIT stands apart at 99.
        /// </summary>
        VIP_ARENA_SEARCH_COUNT = 7, //竞技场扫荡
        VIP_DIAMOND_BUY_ARENA_FIGHT_COUNT = 8, //竞技场挑战次数
        VIP_DIAMOND_BUY_ARENA_FIGHT_COUNT_TIME = 9, //竞技场挑战时间
        VIP_BOSS_BLOOD_BUY_COUNT = 10,//仙魔战购买血量购买次数
        VIP_DIAMOND_BUY_PREY_COUNT = 11,//掠夺次数
        VIP_DIAMOND_BUY_INVEST_COUNT = 12,//投资次数
        VIP_DIAMOND_CHOOSE_REWARD = 13,//欢乐奖励翻牌
        VIP_DIAMOND_LUCKY_EGG_COUNT = 14,//欢乐奖励砸蛋次数
        VIP_VISIT_MONEY_TREE = 15,//摇钱树摇奖
        VIP_VISIT_PRAY_TREE = 16,//许愿树
        VIP_EXPLORE_RETURN = 17,//探险探回仙桃
        VIP_SOLOGN_COUNT = 18,//宝物归属抢夺次数
        VIP_LEVEL_LIMIT = 99,
    }
}
