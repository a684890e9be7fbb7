/// <summary>
/// Rank list categories in hex, 0x00 to 0x0c with no gaps; the four DEFENCE entries take 8 to 11.
/// </summary>
public enum RANKLISTPANEL
{
    NONE = 0x00,

    ROLE_LEVEL      = 0x01,   

    ROLE_ARENA      = 0x02,  

    ROLE_TOTAL_POWER = 0x03, 

    ROLE_HORSE      = 0x04,   

    EQUIP_POWER     = 0x05, 

    FASHION_POWER   = 0x06,   

    RUNESTONE_POWER = 0x07,

    DEFENCE15 = 0x08,
    DEFENCE30 = 0x09,
    DEFENCE45 = 0x0a,
    DEFENCE60 = 0x0b,

    ENDLESS = 0x0c,
};
