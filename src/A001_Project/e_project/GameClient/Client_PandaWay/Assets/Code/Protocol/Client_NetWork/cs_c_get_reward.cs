// request record of ZM_CPID.GET_REWARD
public class cs_c_get_reward
{
    public ZM_GET_REWARD_COMMAND m_u32CommandId;
    public int m_i32Index;
    public string m_szActivationCode;
}
