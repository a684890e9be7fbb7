public class cs_packet_fast_reward_notify : cs_packet_event_base
{
    public int m_i32Has;
}
