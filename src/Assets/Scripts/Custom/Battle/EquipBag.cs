/*
 * Declares only enums, with no logic: the slots of an equipment bag, the kinds of equipment piece,
 * keys for base and per-level equipment attributes, and the result states of evolve and compose
 * checks.
 */
using UnityEngine;

public enum EquipBagSlot
{
    /// <summary>
    /// Values count up from 0 in declaration order, so Total comes to 14, one past Stardust.
    /// </summary>
    Weapon = 0,
    Cuirass,
    Tasses,
    Boots,
    Bracers,
    Belt,
    Shoulder,
    Helmet,
    Necklace,
    Ring,
    ExpPotion,
    Coin,
    Material,
    Stardust,
    Total,       // 槽子总数
}
#region 装备属性

internal enum EQUIP_TYPE
{
	TOUKUI = 0,
    XIOANGJIA,
    TUIJIA,
    ZHANXUE,
    SHOUTAO,
    YAODAI,
    HUJIAN,
    ZUOJIEZHI,
    YOUJIEZHI,
    XIANGLIAN,
    /// <summary>
    /// END is 10, the count of types above it.
    /// </summary>
    END,
}

internal enum EQUIP_BASE_ATTR
{
    ID=0,
    TYPE,
    COLOR,
    DiamondNum,
    LIGHTING,
    DESC,
    LEVEL_MAX,
    UPGRADE_EQUIP_ID,
    EXP,
    LEVEL,
    /// <summary>
    /// END is 10, the count of base attributes above it.
    /// </summary>
    END
}

internal enum EQUIP_LEVEL_ATTR
{
	EXP = 0,
    MONEY,
	SELL_MONEY,
	LITTLE_CRIT_PROB,
    BIG_CRIT_PROB,
    END
}

public enum EvolveState
{
    MaterialExsit = 0,
    CanCompose = 1,
    CanEvolve = 2,
    MaterialFragLack = 3,
    MaterialLack = 4,
    CannotEvolve = 5,
    CannotCompose = 6,
    ItemTypeErr = 7,
    End = 8,
}
#endregion
