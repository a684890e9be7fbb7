/// <summary>
/// 战斗中新手引导的终结方式
/// </summary>
public enum BATTLE_GUIDE_TERMINATORS
{
    /// <summary>
    /// 屏幕单击
    /// </summary>
    CLICK = 1,
    /// <summary>
    /// 设定的按钮单击
    /// </summary>
    CLICK_BUTTON = 2,
    /// <summary>
    /// 屏幕双击
    /// </summary>
    DOUBLE_CLICK = 3,
    /// <summary>
    /// 屏幕滑动
    /// </summary>
    SWIPE = 4
}
