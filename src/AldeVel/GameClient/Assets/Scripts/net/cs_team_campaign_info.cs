public class cs_team_campaign_info : cs_packet_event_base
{
    public int[] m_i32FightTimes;
    public int[] m_pi32ResetCosts;
}
