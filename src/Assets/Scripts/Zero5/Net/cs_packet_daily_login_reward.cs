public class cs_packet_daily_login_reward : cs_packet_event_base
{
    public int m_iRewardRmb;
}
