/// <summary>
/// 交流聊天面板ID
/// </summary>
public enum ChatPanelSubId
{
    /// <summary>
    /// Same 0 to 4 layout as ChatChannelType; END is the panel count.
    /// </summary>
    GENERAL = 0,
    WORLD   = 1,
    UNION   = 2,
    PERSONAL= 3,
    END     = 4
}
