/// <summary>
/// 聊天频道(发送聊天的信息类型, 同ZM_MESSAGE_OPERATE_COMMAND)
/// </summary>
public enum ZM_CHAT_CHANNEL
{
    Legend = 3,             // 军团(公会)频道, ZM_MESSAGE_OPERATE_COMMAND.GUILD
}
