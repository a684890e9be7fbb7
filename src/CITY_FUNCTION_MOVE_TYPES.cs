/// <summary>
/// 城镇主界面中新功能按钮的移动方式
/// </summary>
public enum CITY_FUNCTION_MOVE_TYPES
{
    /// <summary>
    /// Starts at 1, so the default value 0 names no move type.
    /// </summary>
    NORMAL          = 1,
    NEW_FUNCTION    = 2
}
