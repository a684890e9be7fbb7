/// <summary>
/// 交流聊天分类
/// </summary>
public enum ChatChannelType
{
    /// <summary>
    /// Same 0 to 4 layout as ChatPanelSubId; Total is the channel count.
    /// </summary>
    General = 0,
    World   = 1,
    Guild   = 2,
    Private = 3,
    Total   = 4
}
