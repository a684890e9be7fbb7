public class cs_c_message_operate
{
    public ZM_MESSAGE_OPERATE_COMMAND m_u32CommandId;
    public string m_szName;
    public string m_szMessage;
    public bool isFromGM;
    public bool IsToMe;
}
