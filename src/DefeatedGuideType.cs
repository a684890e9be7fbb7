/// <summary>
/// 经验不足提示类型
/// </summary>
public enum DefeatedGuideType
{
    NIL             = 0,    //未知
    EQUIP_WEAR      = 1,    //装备穿戴
    EQUIP_EVOLVE    = 2,    //装备进阶
    EQUIP_UPGRADE   = 3,    //装备强化
    FASHION_UPGRADE = 4,    //时装强化
    MOUNT_ADVANCE   = 5,    //坐骑进阶
    MOUNT_SPELL     = 6,    //御兽
    EQUIP_INLAY     = 7,    //宝石镶嵌
    RUNESTONE_CULTIVATE = 8,//符石培养
    /// <summary>
    /// TOTAL is implicitly 9 and counts NIL along with the eight real types.
    /// </summary>
    TOTAL                   //总数
}
