public class cs_packet_fast_reward_resp : cs_packet_event_base
{
    public int m_i32Index;
    public int m_i32LimitRewardIconID;
}
