/// <summary>
/// 开放的系统(城市功能表的功能编号)
/// </summary>
public enum ZM_OPEN_SYSTEM
{
    GuildDonate = 15,       // 公会捐献(公会功能)
}
