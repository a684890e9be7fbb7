/// <summary>
/// 主界面按钮列支持的摆放方式
/// </summary>
public enum CITY_BAR_DIRECTION
{
    /// <summary>
    /// HORIZONTAL is 0, so an unset direction lays the bar out horizontally.
    /// </summary>
    HORIZONTAL  = 0,
    VERTICAL    = 1
}
