public class cs_reward_system_base
{
    public int m_blEnable;
    public int m_i32Progress;
    public int m_i32GetProgress;
    public int m_i32CurrValue;
    public int m_i32ExpectValue;
    public int m_i32ExpandReward;
}
