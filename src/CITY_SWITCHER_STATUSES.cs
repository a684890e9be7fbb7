/// <summary>
/// 主界面伸展形状态
/// </summary>
public enum CITY_SWITCHER_STATUSES
{
    /// <summary>
    /// CLOSED is 0, the default; OPEN is implicitly 1.
    /// </summary>
    CLOSED = 0,
    OPEN
}
