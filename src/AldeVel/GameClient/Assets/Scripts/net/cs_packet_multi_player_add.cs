public class cs_packet_multi_player_add : cs_packet_event_base
{
    public int m_i32Index;
    public cs_fight_role m_csFightRole;
}
