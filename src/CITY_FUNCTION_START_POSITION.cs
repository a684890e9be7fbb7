/// <summary>
/// 城镇主界面中新功能按钮的动画开始位置类型
/// </summary>
public enum CITY_FUNCTION_START_POSITION
{
    /// <summary>
    /// SCREEN_CENTER is 0, so an unset start position begins at the screen center.
    /// </summary>
    SCREEN_CENTER   = 0,
    BEFORE_BAR      = 1
}
