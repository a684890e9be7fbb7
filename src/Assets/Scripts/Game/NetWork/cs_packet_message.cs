public class cs_packet_message : cs_packet_event_base
{
    public ZM_MESSAGE_OPERATE_COMMAND m_u32CommandId;
    public bool isFromGM;
    public string m_szName;
    public bool IsToMe;
    public string m_szMessage;
}
