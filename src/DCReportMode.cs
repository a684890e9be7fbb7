public enum DCReportMode
{
    /// <summary>
    /// Starts at 1, so the default value 0 names no report mode.
    /// </summary>
    DC_DEFAULT = 1,        //默认 - 在SDK初始化时进行上报
    DC_AFTER_LOGIN,        //登录后上报 - 当设备标识可获取时上报；游戏强依赖，可保证设备标识和account绑定紧密。
}
