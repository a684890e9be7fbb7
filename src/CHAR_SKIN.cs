/// <summary>
/// NORMAL at 0, then five DEAD skins 1 to 5; END is 6.
/// </summary>
public enum CHAR_SKIN
{
    NORMAL = 0,
    DEAD01 = 1,
    DEAD02 = 2,
    DEAD03 = 3,
    DEAD04 = 4,
    DEAD05 = 5,
    END    = 6
}
