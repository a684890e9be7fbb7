using UnityEngine;

/// <summary>
/// mini chat box
/// </summary>
public class MiniChatBox : MonoBehaviour
{
    #region inspector parameter

    /// <summary>
    /// channel
    /// </summary>
    public UILabel Channel;

    /// <summary>
    /// content
    /// </summary>
    public UILabel Content;

    /// <summary>
    /// channel scroll view
    /// </summary>
    public UIDragScrollView ChannelScrollView;

    /// <summary>
    /// content scroll view
    /// </summary>
    public UIDragScrollView ContentScrollView;

    #endregion

    /// <summary>
    /// This is the row width shared by channel and content. For example, a channel width of 75
    /// leaves the content 475 - 75 = 400.
    /// </summary>
    public int WholeWidth = 475;

    #region public methods

    /// <summary>
    /// init
    /// </summary>
    /// <param name="chatMessage"></param>
    /// <param name="scrollView"></param>
    public void Init(cs_c_message_operate chatMessage, UIScrollView scrollView)
    {
        // Both labels pass drags on to the list's scroll view.
        ChannelScrollView.scrollView = scrollView;
        ContentScrollView.scrollView = scrollView;

        string channelMsg;
        Content.text = Game.PlayerData.ChatManager.FormatChatMessage(chatMessage, out channelMsg);
        Channel.text = channelMsg;
        // Channel.width is read after Channel.text has been assigned, and the content is placed
        // right after the channel label.
        Content.transform.localPosition = new Vector3(Channel.transform.localPosition.x + Channel.width, Content.transform.localPosition.y,
                                                        Content.transform.localPosition.z);
        Content.width = WholeWidth - Channel.width;
    }

    #endregion
}
