using System.Collections.Generic;

/// <summary>
/// 聊天数据: the messages of each channel (ChatChannelType: General holds every message), the recent
/// private chat partners and the new-private-message tip (cs_player_data.ChatManager)
/// </summary>
public class ChatDataManager
{
    public List<cs_c_message_operate>[] ChannelMessages;
    public int[] ChannelMessageLimits = new int[] { 50, 50, 50, 50 };
    public ChatChannelType CurrentChannelType = ChatChannelType.General;
    public List<cs_c_check_player_state> RecentPrivatePlayers = new List<cs_c_check_player_state>();
    public string RecentName;                   //最近的私聊对象
    public bool NewPrivateChatTip;

    public ChatDataManager()
    {
        ChannelMessages = new List<cs_c_message_operate>[(int)ChatChannelType.Total];
        for (int i = 0; i < ChannelMessages.Length; ++i)
        {
            ChannelMessages[i] = new List<cs_c_message_operate>();
        }
    }

    /// <summary>
    /// 消息是否属于这个频道
    /// </summary>
    public bool IsSelfMessage(ChatChannelType eChannel, ZM_MESSAGE_OPERATE_COMMAND eCommand)
    {
        switch (eChannel)
        {
            case ChatChannelType.General:
                return true;
            case ChatChannelType.World:
                return eCommand == ZM_MESSAGE_OPERATE_COMMAND.WORLD || eCommand == ZM_MESSAGE_OPERATE_COMMAND.SYSTEM_WORLD;
            case ChatChannelType.Guild:
                return eCommand == ZM_MESSAGE_OPERATE_COMMAND.GUILD || eCommand == ZM_MESSAGE_OPERATE_COMMAND.SYSTEM_GUILD;
            case ChatChannelType.Private:
                return eCommand == ZM_MESSAGE_OPERATE_COMMAND.PERSONAL || eCommand == ZM_MESSAGE_OPERATE_COMMAND.SYSTEM_PERSONAL;
            default:
                return false;
        }
    }

    /// <summary>
    /// 新消息: 放进所属的频道(超过上限丢掉最旧的), 私聊记下对方, 然后通知界面
    /// </summary>
    public void AddMessage(cs_c_message_operate msg)
    {
        for (int i = 0; i < ChannelMessages.Length; ++i)
        {
            if (!IsSelfMessage((ChatChannelType)i, msg.m_u32CommandId))
            {
                continue;
            }
            ChannelMessages[i].Add(msg);
            while (ChannelMessages[i].Count > ChannelMessageLimits[i])
            {
                ChannelMessages[i].RemoveAt(0);
            }
        }

        if (msg.m_u32CommandId == ZM_MESSAGE_OPERATE_COMMAND.PERSONAL && !string.IsNullOrEmpty(msg.m_szName))
        {
            AddRecentPlayer(msg.m_szName);
            if (msg.IsToMe)
            {
                RecentName = msg.m_szName;
                if (CurrentChannelType != ChatChannelType.Private)
                {
                    SetNewPrivateChatTip(true);
                }
            }
        }
        EventWrapper.Dispatch<cs_c_message_operate>(GameEvent.NewChatMessage, msg);
    }

    private void AddRecentPlayer(string szName)
    {
        for (int i = 0; i < RecentPrivatePlayers.Count; ++i)
        {
            if (RecentPrivatePlayers[i].m_szName == szName)
            {
                cs_c_check_player_state player = RecentPrivatePlayers[i];
                RecentPrivatePlayers.RemoveAt(i);
                RecentPrivatePlayers.Insert(0, player);
                return;
            }
        }
        cs_c_check_player_state newPlayer = new cs_c_check_player_state();
        newPlayer.m_szName = szName;
        newPlayer.m_u16State = 1;
        RecentPrivatePlayers.Insert(0, newPlayer);
        while (RecentPrivatePlayers.Count > cs_player_data.CHAT_PRIVATE_RECENT_MAX)
        {
            RecentPrivatePlayers.RemoveAt(RecentPrivatePlayers.Count - 1);
        }
    }

    /// <summary>
    /// 查询到的玩家在线状态(1 在线)和职业
    /// </summary>
    public void UpdateRecentPlayerState(cs_packet_player_state_base state)
    {
        for (int i = 0; i < RecentPrivatePlayers.Count; ++i)
        {
            if (RecentPrivatePlayers[i].m_szName == state.m_roleName)
            {
                RecentPrivatePlayers[i].m_u16State = state.m_u16State;
                RecentPrivatePlayers[i].m_u16CareerID = state.m_u16CareerID;
                RecentPrivatePlayers[i].m_u64PlayerID = state.m_u64PlayerID;
            }
        }
    }

    public void SetNewPrivateChatTip(bool blShow)
    {
        NewPrivateChatTip = blShow;
        EventWrapper.Dispatch(GameEvent.NewPrivateChatTip);
    }

    private static string ChannelName(ZM_MESSAGE_OPERATE_COMMAND eCommand)
    {
        switch (eCommand)
        {
            case ZM_MESSAGE_OPERATE_COMMAND.WORLD:
                return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatDataManager_world);
            case ZM_MESSAGE_OPERATE_COMMAND.GUILD:
                return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatDataManager_guild);
            case ZM_MESSAGE_OPERATE_COMMAND.PERSONAL:
                return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatDataManager_private_chat);
            default:
                return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatDataManager_system);
        }
    }

    /// <summary>
    /// 消息正文: 系统消息只有内容, 私聊区分发出/收到, 其他是 名字: 内容
    /// </summary>
    public string FormatChatMessage(cs_c_message_operate msg, out string szChannel)
    {
        szChannel = ChannelName(msg.m_u32CommandId);
        if (string.IsNullOrEmpty(msg.m_szName))
        {
            return msg.m_szMessage;
        }
        if (msg.m_u32CommandId == ZM_MESSAGE_OPERATE_COMMAND.PERSONAL && !msg.IsToMe)
        {
            return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatDataManager_you_talk_to, msg.m_szName, msg.m_szMessage);
        }
        return msg.m_szName + ": " + msg.m_szMessage;
    }

    public string FormatChatMessage(cs_c_message_operate msg)
    {
        string szChannel;
        string szMessage = FormatChatMessage(msg, out szChannel);
        return szChannel + szMessage;
    }

    /// <summary>
    /// 主界面显示的最新一条消息
    /// </summary>
    public string GetMainChatMessage()
    {
        List<cs_c_message_operate> msgs = ChannelMessages[(int)ChatChannelType.General];
        return msgs.Count > 0 ? FormatChatMessage(msgs[msgs.Count - 1]) : string.Empty;
    }

    public string GetMainChatMessage(cs_c_message_operate msg)
    {
        return msg == null ? string.Empty : FormatChatMessage(msg);
    }

    public void OpenChatPanel()
    {
        GameUI.OpenPanel<string>("chat_private", RecentName);
    }
}
