/*
 * Runs the private chat screen. It has a scrolling list of private messages, a list of recent
 * private partners, and an input that sends to the partner held in chatName. chatName can come
 * from the OpenPanel event, from ChatManager.RecentName when the panel shows, or from a click on a
 * recent entry. It drives the input hint, the prompt button and which recent entry is highlighted.
 * Showing the panel rebuilds both lists from ChatManager and asks the server for each partner's
 * state. Replies and new messages arrive through the events registered in OnCreatePanel and update
 * the lists in place.
 */
using UnityEngine;
using System.Collections.Generic;
using static UI;

/// <summary>
/// chat private channel panel
/// </summary>
public class ChatPrivateChannelPanel : GamePanel
{
    #region inspector parameter

    /// <summary>
    /// list root
    /// </summary>
    public Transform ListRoot;

    /// <summary>
    /// recent list root
    /// </summary>
    public Transform RecentListRoot;

    /// <summary>
    /// chat input
    /// </summary>
    public UIInput Input;

    /// <summary>
    /// prompt button
    /// </summary>
    public GameObject BtnPrompt;

    #endregion

    #region private parameter

    /// <summary>
    /// Prefab for message rows, each carrying a ChatTextBox. Loaded in OnCreatePanel and released
    /// in OnDestroyPanel.
    /// </summary>
    private Object chatBoxPrefab;

    /// <summary>
    /// item prefab
    /// </summary>
    private Object itemPrefab;

    /// <summary>
    /// vector3
    /// </summary>
    private Vector3 vec3;

    /// <summary>
    /// chat boxs height
    /// </summary>
    private int chatBoxsHeight;

    /// <summary>
    /// chat name
    /// </summary>
    private string chatName;

    #endregion

    #region public override

    /// <summary>
    /// on create panel
    /// </summary>
    protected override void OnCreatePanel()
    {
        // These three events feed, in turn, the partner name, new private messages and partner
        // state replies.
        RegisterEvent<string>(GameEvent.OpenPanel, OnOpenPanel);
        RegisterEvent<cs_c_message_operate>(GameEvent.NewChatMessage, OnChatUpdate);
        RegisterEvent<cs_packet_player_state>(GameEvent.CHECK_PLAYER_STATE, OnRecentPlayerUpdate);
        chatBoxPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Chat/", "ChatBoxPrivate");
        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Chat/", "ChatRecentItem");
        // Text, active text and caret are all tinted with the private-channel color.
        Input.label.color = ChatInputColor.PRIVATE;
        Input.activeTextColor = ChatInputColor.PRIVATE;
        Input.caretColor = ChatInputColor.PRIVATE;
    }

    /// <summary>
    /// on destroy panel
    /// </summary>
    protected override void OnDestroyPanel()
    {
        // Destruction reuses the hide cleanup, so scheduled Invoke calls are cancelled and both
        // lists' rows are destroyed before the prefab references are dropped.
        OnHidePanel();
        chatBoxPrefab = null;
        itemPrefab = null;
    }

    /// <summary>
    /// on show panel
    /// </summary>
    protected override void OnShowPanel()
    {
        GameUITool.DestroyChildren(ListRoot);
        // ChatTextInit resolves chatName before CreateRecentItems runs, because each recent item
        // receives chatName to decide its highlight.
        ChatTextInit();
        GameUITool.DestroyChildren(RecentListRoot);
        CreateRecentItems();
        // Marks private as the current channel and clears the new-private-chat tip while this
        // screen is open.
        Game.PlayerData.ChatManager.CurrentChannelType = ChatChannelType.Private;
        Game.PlayerData.ChatManager.SetNewPrivateChatTip(false);
        // State requests are sent after the recent items exist, so the replies handled in
        // OnRecentPlayerUpdate can repaint them.
        RequestUpdateRecentList();
    }

    /// <summary>
    /// on hide panel
    /// </summary>
    protected override void OnHidePanel()
    {
        // CancelInvoke stops any Invoke scheduled on this component.
        CancelInvoke();
        GameUITool.DestroyChildren(ListRoot);
        GameUITool.DestroyChildren(RecentListRoot);
    }

    #endregion

    #region private methods

    /// <summary>
    /// on open panel
    /// </summary>
    /// <param name="name"></param>
    private void OnOpenPanel(string name)
    {
        chatName = name;
    }

    /// <summary>
    /// on chat update
    /// </summary>
    /// <param name="chatMessage"></param>
    private void OnChatUpdate(cs_c_message_operate chatMessage)
    {
        // Only messages that ChatManager assigns to the private channel for this command id are
        // shown.
        if (Game.PlayerData.ChatManager.IsSelfMessage(ChatChannelType.Private, chatMessage.m_u32CommandId))
        {
            // When the rows reach the limit stored in slot 3, the oldest row (child 0) is removed
            // and its height plus gap is subtracted. This keeps chatBoxsHeight equal to the sum
            // over the remaining rows before the new row is added.
            if (ListRoot.childCount >= Game.PlayerData.ChatManager.ChannelMessageLimits[3])
            {
                GameObject chatBox = ListRoot.GetChild(0).gameObject;
                chatBoxsHeight -= chatBox.GetComponent<ChatTextBox>().Content.height + 2;
                GameUITool.Destroy(chatBox);
            }
            CreateTextBox(chatMessage, ListRoot.parent.GetComponent<UIScrollView>());
        }
    }

    /// <summary>
    /// on recent player update
    /// </summary>
    private void OnRecentPlayerUpdate(cs_packet_player_state playerState)
    {
        // Only the first entry of the reply's state list is read.
        cs_packet_player_state_base player = playerState.m_stateList[0];
        // If the reply is about the current partner, state 1 hides the prompt button and shows the
        // "talk to" hint. Any other state shows the choose-one hint and the prompt button.
        if (!string.IsNullOrEmpty(chatName) && chatName == player.m_roleName)
        {
            if (player.m_u16State == 1)
            {
                BtnPrompt.SetActive(false);
                Input.defaultText = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(
                                            DynamicTextType.ChatDataManager_you_talk_to, "【" + chatName + "】", string.Empty);
            }
            else
            {
                Input.defaultText = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(
                                            DynamicTextType.ChatPrivateChannelPanel_chose_one);
                BtnPrompt.SetActive(true);
            }
        }
        // A change in the number of recent partners forces a full rebuild. Otherwise each existing
        // item is repainted in place with the current chatName.
        if (Game.PlayerData.ChatManager.RecentPrivatePlayers.Count != RecentListRoot.childCount)
        {
            GameUITool.DestroyChildren(RecentListRoot);
            CreateRecentItems();
        }
        else
        {
            for (int i = 0; i < RecentListRoot.childCount; i++)
            {
                RecentListRoot.GetChild(i).GetComponent<ChatRecentItem>().UpdateItem(chatName);
            }
        }
    }

    /// <summary>
    /// request update recent list
    /// </summary>
    private void RequestUpdateRecentList()
    {
        // One state request goes out per recent partner, and each reply arrives through the
        // CHECK_PLAYER_STATE event.
        System.Collections.Generic.List<cs_c_check_player_state> playerList = Game.PlayerData.ChatManager.RecentPrivatePlayers;
        for (int i = 0; i < playerList.Count; i++)
        {
            Game.NetworkRequest.RequestPlayerStateByName(playerList[i].m_szName);
        }
    }

    /// <summary>
    /// chat text init
    /// </summary>
    private void ChatTextInit()
    {
        // Reset because OnShowPanel has just emptied ListRoot, and CreateTextBox will add each
        // row's height again.
        chatBoxsHeight = 0;

        if (string.IsNullOrEmpty(chatName))
        {
            // Falls back to the last partner stored by ChatManager when no name was supplied on
            // open.
            chatName = Game.PlayerData.ChatManager.RecentName;
        }
        // An empty name or the player's own name means no usable partner, so the prompt button is
        // shown.
        if (string.IsNullOrEmpty(chatName) || chatName == Game.PlayerData.m_szRoleName)
        {
            Input.defaultText = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatPrivateChannelPanel_chose_one);
            BtnPrompt.SetActive(true);
        }
        else
        {
            BtnPrompt.SetActive(false);
            Input.defaultText = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatDataManager_you_talk_to,
                    "【" + chatName + "】", string.Empty);
        }

        UIScrollView sliderComponent = ListRoot.parent.GetComponent<UIScrollView>();
        // Slot 3 of the stored history is replayed row by row, and each CreateTextBox call lays
        // out all rows again.
        List<cs_c_message_operate> chatMsgs = Game.PlayerData.ChatManager.ChannelMessages[3];
        for (int i = 0; i < chatMsgs.Count; i++)
        {
            CreateTextBox(chatMsgs[i], sliderComponent);
        }
    }

    /// <summary>
    /// create text box
    /// </summary>
    /// <param name="chatInfo"></param>
    /// <param name="scrollView"></param>
    private void CreateTextBox(cs_c_message_operate chatInfo, UIScrollView scrollView)
    {
        GameObject chatBox = Instantiate(chatBoxPrefab) as GameObject;
        chatBox.transform.parent = ListRoot;
        // Scale is set to one after the row is parented under ListRoot.
        vec3.x = 1f;
        vec3.y = 1f;
        vec3.z = 1f;
        chatBox.transform.localScale = vec3;
        ChatTextBox chatBoxScript = chatBox.GetComponent<ChatTextBox>();
        chatBoxScript.Init(chatInfo, scrollView);
        // chatBoxsHeight collects each row's content height plus a 2-pixel gap.
        chatBoxsHeight += chatBoxScript.Content.height + 2;

        int distance = 0;
        vec3.x = -176f;
        vec3.z = 0f;
        // Rows stack downward from y 290 at x -176, each spaced by its height + 2. Once the total
        // exceeds 490, every row shifts up by the excess. For example, heights 200, 200 and 100
        // give a total of 506 and an excess of 16, so the rows sit at y 306, 104 and -98.
        if (chatBoxsHeight > 490)
        {
            for (int j = 0; j < ListRoot.childCount; j++)
            {
                chatBox = ListRoot.GetChild(j).gameObject;
                chatBoxScript = chatBox.GetComponent<ChatTextBox>();
                vec3.y = 290 - distance + (chatBoxsHeight - 490);
                chatBox.transform.localPosition = vec3;
                distance += chatBoxScript.Content.height + 2;
            }
        }
        else
        {
            for (int k = 0; k < ListRoot.childCount; k++)
            {
                chatBox = ListRoot.GetChild(k).gameObject;
                chatBoxScript = chatBox.GetComponent<ChatTextBox>();
                vec3.y = 290 - distance;
                chatBox.transform.localPosition = vec3;
                distance += chatBoxScript.Content.height + 2;
            }
        }
    }

    /// <summary>
    /// create recent items
    /// </summary>
    private void CreateRecentItems()
    {
        // One item is created per recent partner, placed at y 212 - 75 * i, so the third item (i =
        // 2) sits at y 62. Passing i to Init ties each click back to this list position.
        for (int i = 0; i < Game.PlayerData.ChatManager.RecentPrivatePlayers.Count; i++)
        {
            GameObject item = Instantiate(itemPrefab) as GameObject;
            item.transform.parent = RecentListRoot;
            item.transform.localPosition = new Vector3(-328f, 212 - 75 * i);
            item.transform.localScale = Vector3.one;
            //you should set the item's scroll view
            item.GetComponent<UIDragScrollView>().scrollView = RecentListRoot.parent.GetComponent<UIScrollView>();
            item.GetComponent<ChatRecentItem>().Init(i, chatName, RecentItemClick);
        }
    }

    /// <summary>
    /// recent item click
    /// </summary>
    /// <param name="param"></param>
    private void RecentItemClick(string param)
    {
        // param is the index string set by ChatRecentItem.Init.
        int itemIndex = int.Parse(param);
        cs_c_check_player_state player = Game.PlayerData.ChatManager.RecentPrivatePlayers[itemIndex];
        // A partner in state 2 gets the offline warning and is not selected.
        if (player.m_u16State == 2)
        {
            PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.offline_player));
            return;
        }

        // Selecting a partner updates the hint, clears and deselects the input, and then moves the
        // highlight on every item through SelectItem.
        chatName = player.m_szName;

        BtnPrompt.SetActive(false);
        Input.defaultText = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatDataManager_you_talk_to,
                "【" + chatName + "】", string.Empty);
        Input.value = string.Empty;
        Input.isSelected = false;
        for (int i = 0; i < RecentListRoot.childCount; i++)
        {
            RecentListRoot.GetChild(i).GetComponent<ChatRecentItem>().SelectItem(itemIndex);
        }
    }

    #endregion

    #region public methods

    /// <summary>
    /// prompt click
    /// </summary>
    public void PromptClick()
    {
        PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatPrivateChannelPanel_chose_one));
    }

    /// <summary>
    /// send click
    /// </summary>
    public void SendClick()
    {
        // A message is sent only if a partner is chosen, the partner is not the player, and the
        // input is neither empty nor equal to the "talk to" hint text. The input is cleared after
        // the request goes out.
        if (string.IsNullOrEmpty(chatName))
        {
            PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatPrivateChannelPanel_chose_one));
            return;
        }
        else if (chatName == Game.PlayerData.m_szRoleName)
        {
            PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cannot_chat_myself));
            return;
        }
        else if (string.IsNullOrEmpty(Input.value)
            || Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatDataManager_you_talk_to, "【" + chatName + "】", string.Empty) == Input.value)
        {
            PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.input_chat_content));
            return;
        }

        Game.NetworkRequest.RequestSendChat(chatName, Input.value, 1);
        Input.value = string.Empty;
        Input.isSelected = false;
    }

    #endregion
}
