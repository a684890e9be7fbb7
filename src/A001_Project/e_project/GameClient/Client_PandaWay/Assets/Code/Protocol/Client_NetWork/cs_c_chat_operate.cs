// request record of ZM_CPID.CHAT_OPERATE (friend operations)
public class cs_c_chat_operate
{
    public ZM_CHAT_OPERATE_COMMAND m_u32CommandId;
    public string m_szName;
}
