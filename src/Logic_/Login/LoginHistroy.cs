/// <summary>
/// 一次成功进入游戏的记录: 帐号, 角色, 大区, 平台, 渠道, 渠道的附加数据(MSDK: "qq"/"wx")
/// </summary>
public class LoginHistroy
{
    public string AccountName;
    public ulong RoleId;
    public int ServerId;
    public string ServerName;
    public DEVICE_TYPES Platform;
    public CHANNEL_TYPES Channel;
    public string ExtData;
}
