/// <summary>
/// 战斗中引导触发事件手指操作类型
/// </summary>
public enum BATTLE_GUIDE_GESTURE_TYPES
{
    /// <summary>
    /// NONE, at 0, means no gesture; the real gestures take 1 to 4.
    /// </summary>
    NONE           = 0,
    CLICKED        = 1,
    DOUBLE_CLICKED = 2,
    BUTTON_CLICKED = 3,
    SWIPED         = 4
}
