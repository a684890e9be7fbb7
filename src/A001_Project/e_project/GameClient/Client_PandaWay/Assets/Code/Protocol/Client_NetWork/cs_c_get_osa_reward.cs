// request record of ZM_CPID.OSA_REWARD
public class cs_c_get_osa_reward
{
    public uint m_u32OsaId;
    public int m_i32Index;
}
