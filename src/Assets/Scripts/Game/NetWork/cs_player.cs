using UnityEngine;

/// <summary>
/// 网络会话: 玩家数据, 消息编码器, 当前的断线重连处理器
/// </summary>
public class cs_player
{
    public cs_player_data m_PlayerData;
    public cs_reconnect_handler m_ReconnecHandler;

    private cs_encode_packet m_EncodePacket;

    public cs_player()
    {
        m_PlayerData = new cs_player_data();
        m_EncodePacket = new cs_encode_packet(m_PlayerData);
    }

    /// <summary>
    /// 换一份空的玩家数据 (回到登录/选角时)
    /// </summary>
    public void ResetData()
    {
        m_PlayerData = new cs_player_data();
        m_EncodePacket.m_PlayerData = m_PlayerData;
    }

    /// <summary>
    /// 新连接: 消息计数从头开始
    /// </summary>
    public void ResetPacketEncoder()
    {
        m_EncodePacket.m_u32Index = 0;
    }

    public void SendPacket(ushort u16PacketID)
    {
        SendPacket((ZM_CPID)u16PacketID);
    }

    /// <summary>
    /// 按 m_PlayerData 里的请求数据编码消息并发给服务器
    /// </summary>
    public void SendPacket(ZM_CPID PacketID)
    {
        ZM_ERRORCODE ret = m_EncodePacket.Encode(PacketID);
        if (ret != ZM_ERRORCODE.OK)
        {
            Debuger.LogError("cs_player SendPacket " + PacketID + " encode failed: " + ret);
            return;
        }

        cs_network network = Game.CSStart.m_network;
        if (network == null)
        {
            Debuger.LogWarning("cs_player SendPacket " + PacketID + " dropped, no connection");
            return;
        }
        network.Send(m_EncodePacket.m_pBuffer, (int)m_EncodePacket.m_u32DataSize);
    }

    /// <summary>
    /// 把保存的发送记录写到文件 (cs_start.m_bSavePacket)
    /// </summary>
    public void CreateFile()
    {
        m_EncodePacket.CreateFile();
    }

    /// <summary>
    /// 场景默认的重连处理: 断线时提示重连, 连上后经 reconnect 场景重新登录并回到当前场景;
    /// completeCallback 不为 null 时用它代替
    /// </summary>
    public void SetDefaultReconnectHandler(cs_reconnect_handler.ConnectSuccessHandler completeCallback)
    {
        if (completeCallback == null)
        {
            completeCallback = delegate()
            {
                UI.Data.ReconnectLevelName = Application.loadedLevelName;
                Game.LoadScene("reconnect");
            };
        }

        m_ReconnecHandler = new cs_reconnect_handler(
            delegate() {
                return true;
            },
            completeCallback,
            delegate() {
                Utils.GameQuit();
            },
            Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1), // 连接断开
            Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2), // 网络连接已断开，是否尝试重连
            Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_3), // 重新连接
            Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_4), // 尝试重连
            Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_5), // 返回
            Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_6)  // 无网络连接，请检查您的网络情况
        );
    }
}
