/*
 * Renders one chat message as a channel tag label followed by a content label, and turns a click
 * on it into a popup menu of actions on the sender. Init keeps the message, attaches both labels
 * to the shared scroll view so dragging them scrolls the list, and places the content to the right
 * of the tag. ChatBoxClick fills the menu from the kept message. PopupChatChange maps the chosen
 * entry back to an action by comparing it with the same localized strings, so both methods must
 * use matching text keys.
 */
using UnityEngine;
using System.Collections;
using static UI;

/// <summary>
/// chat text box
/// </summary>
public class ChatTextBox : MonoBehaviour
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

    /// <summary>
    /// popup menu
    /// </summary>
    public UIPopupMenu PopupMenu;

    #endregion

    /// <summary>
    /// chat info
    /// </summary>
    private cs_c_message_operate chatInfo;

    /// <summary>
    /// Total row width in pixels shared by the tag and the content. The content gets whatever width
    /// the tag leaves.
    /// </summary>
    public int WholeWidth = 780;

    #region public methods

    /// <summary>
    /// init
    /// </summary>
    /// <param name="chatMessage"></param>
    /// <param name="scrollView"></param>
    public void Init(cs_c_message_operate chatMessage, UIScrollView scrollView)
    {
        // Kept so that the menu handlers can later read the sender's name.
        chatInfo = chatMessage;

        ChannelScrollView.scrollView = scrollView;
        ContentScrollView.scrollView = scrollView;

        string channelMsg;
        // FormatChatMessage returns the message body and passes the channel tag out through
        // channelMsg.
        string chatMsg = Game.PlayerData.ChatManager.FormatChatMessage(chatInfo, out channelMsg);

        Channel.text = channelMsg;
        // Content starts at the tag's right edge. For example, a tag at x 0 with width 80 puts the
        // content at x 80 with width 780 - 80 = 700.
        Content.transform.localPosition = new Vector3(Channel.transform.localPosition.x + Channel.width, Content.transform.localPosition.y,
                                                        Content.transform.localPosition.z);
        Content.width = WholeWidth - Channel.width;
        Content.text = chatMsg;
    }

    /// <summary>
    /// chat box click
    /// </summary>
    /// <param name="szParam"></param>
    private void ChatBoxClick(string szParam)
    {
        // The menu is rebuilt on every click. Entries are added only when the message has a sender
        // name that differs from the local role name, so clicking your own or a nameless message
        // leaves the menu empty.
        PopupMenu.items.Clear();
        if (!string.IsNullOrEmpty(chatInfo.m_szName) && chatInfo.m_szName != Game.PlayerData.m_szRoleName)
        {
            PopupMenu.items.Add(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatPrivateChannelPanel_look_info));
            PopupMenu.items.Add(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatPrivateChannelPanel_talk_her));
            // The third entry switches between delete friend (when FriendIndex finds the name,
            // returning > -1) and add friend (otherwise).
            PopupMenu.items.Add(Game.PlayerData.GetFriendPanel().FriendIndex(chatInfo.m_szName) > -1 ?
                Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatPrivateChannelPanel_delete_friend)
                : Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatPrivateChannelPanel_add_friend));

            PopupMenu.PopupMenuUpdate();
        }
    }

    /// <summary>
    /// popup chat change
    /// </summary>
    public void PopupChatChange()
    {
        int type = 0;
        // The selected text is matched against each localized label in the order the menu was
        // built, giving type 0 to 3.
        if (Content.gameObject.GetComponent<UIPopupMenu>().value.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatPrivateChannelPanel_look_info)))
        {
            type = 0;
        }
        else if (Content.gameObject.GetComponent<UIPopupMenu>().value.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatPrivateChannelPanel_talk_her)))
        {
            type = 1;
        }
        else if (Content.gameObject.GetComponent<UIPopupMenu>().value.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatPrivateChannelPanel_delete_friend)))
        {
            type = 2;
        }
        else if (Content.gameObject.GetComponent<UIPopupMenu>().value.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatPrivateChannelPanel_add_friend)))
        {
            type = 3;
        }

        switch (type)
        {
            case 0: //view the information
                Game.NetworkRequest.RequestPlayerDetailInfo(chatInfo.m_szName);
                break;
            case 1: //private chat
                // All panels are closed before the private chat panel opens, with the sender's
                // name passed as its open parameter.
                GameUI.CloseAll();
                GameUI.OpenPanel<string>("chat_private", chatInfo.m_szName);
                break;
            case 2: //delete friend
                // Deleting goes through a confirmation popup that carries the name in an
                // ArrayList, instead of sending a request directly.
                ArrayList items = new ArrayList();
                items.Add(chatInfo.m_szName);
                PromptUI.ShowPopupPanel(PopupType.DELETE_FRIEND, items);
                break;
            case 3: //add friend
                Game.NetworkRequest.RequestAddFriendByName(chatInfo.m_szName);
                break;
            default:
                PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(
                    TipsTextType.function_no_realize));
                break;
        }
    }

    #endregion
}
