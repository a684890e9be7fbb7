/// <summary>
/// 主界面中功能按钮列支持的对齐方式
/// </summary>
public enum CITY_BAR_ANCHORS
{
    /// <summary>
    /// Top corners take 0 and 1, bottom corners 2 and 3, unlike BATTLE_GUIDE_DISPLAY_ANCHOR, where
    /// BOTTOM_LEFT is 0.
    /// </summary>
    TOP_LEFT        = 0,
    TOP_RIGHT       = 1,
    BOTTOM_LEFT     = 2,
    BOTTOM_RIGHT    = 3
}
