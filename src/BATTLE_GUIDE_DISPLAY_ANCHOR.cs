/// <summary>
/// 战斗中引导的显示对应位置
/// </summary>
public enum BATTLE_GUIDE_DISPLAY_ANCHOR
{
    /// <summary>
    /// Corners take values 0 to 3; DATUM_CENTER follows them at 4.
    /// </summary>
    BOTTOM_LEFT = 0,
    TOP_LEFT    = 1,
    TOP_RIGHT   = 2,
    BOTTOM_RIGHT= 3,
    DATUM_CENTER= 4,
}
