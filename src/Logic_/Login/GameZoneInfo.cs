using TcpProto;

/// <summary>
/// 一个游戏大区(服务器): 服务器列表页面的一项
/// </summary>
public class GameZoneInfo
{
    public int sid;
    public string name;
    public string host;
    public int port;
    public GameZoneStatuses status;
    public string desc;
}
