/*
 * Shows a compact chat widget for one channel. It has a headline with the latest message, a small
 * scrolling list of that channel's messages, and a switch that swaps the headline for an input.
 * Init must run first: it sets the channel, registers for new messages, loads the row prefab and
 * rebuilds the list from ChatManager's stored messages. New messages for the channel replace the
 * headline and append a row, dropping the oldest row once the channel's limit is reached. Remove
 * unregisters the events and destroys the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using static UI;

/// <summary>
/// mini chat panel
/// </summary>
public class MiniChatPanel : MonoBehaviourEx
{
    #region inspector parameter

    /// <summary>
    /// MainText shows the newest formatted message. The Input's parent object is shown in its place
    /// when the widget is switched.
    /// </summary>
    public UILabel MainText;
    public UIInput Input;
    public Transform ListRoot;

    #endregion

    #region private parameter

    /// <summary>
    /// Prefab for list rows, each carrying a MiniChatBox.
    /// </summary>
    private Object mChatBoxPrefab;

    /// <summary>
    /// vector3
    /// </summary>
    private Vector3 vec3;

    /// <summary>
    /// chat boxs height
    /// </summary>
    private int chatBoxsHeight;

    /// <summary>
    /// type of chat channel
    /// </summary>
    private ChatChannelType channelType = ChatChannelType.Guild;

    #endregion

    #region public methods

    /// <summary>
    /// init
    /// </summary>
    public void Init(ChatChannelType channelId)
    {
        // channelType stays Guild until Init sets it. Its numeric value indexes ChannelMessages
        // and ChannelMessageLimits.
        channelType = channelId;
        RegisterEvent<cs_c_message_operate>(GameEvent.NewChatMessage, UpdateChat);
        mChatBoxPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Chat/", "MiniChatBox");
        chatBoxsHeight = 0;
        List<cs_c_message_operate> chatMsgs = Game.PlayerData.ChatManager.ChannelMessages[(ushort)channelType];
        int msgCount = chatMsgs.Count;
        // An empty channel leaves the headline blank.
        MainText.text = msgCount > 0 ? Game.PlayerData.ChatManager.FormatChatMessage(chatMsgs[msgCount - 1]) : string.Empty;
        MainText.gameObject.SetActive(true);
        // The widget starts in headline mode, with the input hidden.
        Input.transform.parent.gameObject.SetActive(false);

        UIScrollView sliderComponent = ListRoot.parent.GetComponent<UIScrollView>();

        for (int i = 0; i < msgCount; i++)
        {
            CreateChatText(chatMsgs[i], sliderComponent);
        }
    }

    /// <summary>
    /// update chat
    /// </summary>
    /// <param name="chatMessage"></param>
    private void UpdateChat(cs_c_message_operate chatMessage)
    {
        // IsSelfMessage keeps only messages that belong to this widget's channel.
        if (Game.PlayerData.ChatManager.IsSelfMessage(channelType, chatMessage.m_u32CommandId))
        {
            // When the row count reaches the channel's limit, the oldest row is dropped and its
            // height plus gap is taken out of chatBoxsHeight before the new row is added.
            if (ListRoot.childCount >= Game.PlayerData.ChatManager.ChannelMessageLimits[(int)channelType])
            {
                GameObject chatBox = ListRoot.GetChild(0).gameObject;
                chatBoxsHeight -= chatBox.GetComponent<MiniChatBox>().Content.height + 2;
                GameUITool.Destroy(chatBox);
                chatBox = null;
            }

            MainText.text = Game.PlayerData.ChatManager.FormatChatMessage(chatMessage);
            CreateChatText(chatMessage, ListRoot.parent.GetComponent<UIScrollView>());
        }
    }

    /// <summary>
    /// create chat text
    /// </summary>
    /// <param name="chatInfo"></param>
    /// <param name="scrollView"></param>
    public void CreateChatText(cs_c_message_operate chatInfo, UIScrollView scrollView)
    {
        GameObject chatBox = Instantiate(mChatBoxPrefab) as GameObject;
        // Each new row is put on this widget's layer.
        NGUITools.SetLayer(chatBox, gameObject.layer);
        chatBox.transform.parent = ListRoot;
        vec3.x = 1f;
        vec3.y = 1f;
        vec3.z = 1f;
        chatBox.transform.localScale = vec3;
        MiniChatBox chatBoxScript = chatBox.GetComponent<MiniChatBox>();
        chatBoxScript.Init(chatInfo, scrollView);
        chatBoxsHeight += chatBoxScript.Content.height + 2;

        int distance = 0;
        vec3.x = 0f;
        vec3.z = 0f;
        // Rows stack downward from y 0. Once the total height exceeds 130, all rows shift up by
        // the excess. For example, heights 60, 60 and 20 give 62 + 62 + 22 = 146 and an excess of
        // 16, so the rows sit at y 16, -46 and -108.
        if (chatBoxsHeight > 130)
        {
            for (int j = 0; j < ListRoot.childCount; j++)
            {
                chatBox = ListRoot.GetChild(j).gameObject;
                chatBoxScript = chatBox.GetComponent<MiniChatBox>();
                vec3.y = chatBoxsHeight - 130 - distance;
                chatBox.transform.localPosition = vec3;
                distance += chatBoxScript.Content.height + 2;
            }
        }
        else
        {
            for (int m = 0; m < ListRoot.childCount; m++)
            {
                chatBox = ListRoot.GetChild(m).gameObject;
                chatBoxScript = chatBox.GetComponent<MiniChatBox>();
                vec3.y = -distance;
                chatBox.transform.localPosition = vec3;
                distance += chatBoxScript.Content.height + 2;
            }
        }
    }

    #endregion

    #region event handle

    /// <summary>
    /// chat switch click
    /// </summary>
    public void ChatSwitchClick()
    {
        // A visible headline is hidden and the input shown. Otherwise the headline comes back and
        // the input is hidden.
        bool status = MainText.gameObject.activeInHierarchy;
        MainText.gameObject.SetActive(!status);
        Input.transform.parent.gameObject.SetActive(status);
    }

    /// <summary>
    /// send click
    /// </summary>
    public void SendClick()
    {
        // Empty input, or input equal to the placeholder text, is rejected with a warning.
        if (string.IsNullOrEmpty(Input.value)
            || Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatChannelPanel_input) == Input.value)
        {
            PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(
                TipsTextType.input_chat_content));
            return;
        }
        else if (channelType == ChatChannelType.Guild)
        {
            // Sending on the guild channel requires the player to have a guild name.
            if (string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
            {
                PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.not_join_guild));
                return;
            }
        }

        // The message is sent under the local role name, and the input is cleared and deselected
        // once the request is issued.
        Game.NetworkRequest.RequestSendChat(Game.PlayerData.m_szRoleName, Input.value, 3);
        Input.value = string.Empty;
        Input.isSelected = false;
    }

    #endregion

    #region private methods

    /// <summary>
    /// clear chat boxs
    /// </summary>
    private void ClearChatBoxs()
    {
        // Children are destroyed from last to first.
        for (int i = ListRoot.childCount - 1; i > -1; i--)
        {
            GameUITool.Destroy(ListRoot.GetChild(i).gameObject);
        }
    }

    #endregion

    #region public override

    /// <summary>
    /// remove
    /// </summary>
    public void Remove()
    {
        // The owner must call this when the widget is done, because Init registered the event
        // handler and created the rows.
        UnregisterAllEvent();
        ClearChatBoxs();
        mChatBoxPrefab = null;
    }

    #endregion
}
