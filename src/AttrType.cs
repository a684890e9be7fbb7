/// <summary>
/// Numbers attribute kinds from 1 to 5, with NONE at 0 meaning no attribute.
/// </summary>
public enum AttrType
{
    NONE = 0,
    RMB = 1,
    LotteryRmb = 2,
    MONEY = 3,
    VIGOR = 4,
    STAR_ESSENCE = 5,
}
