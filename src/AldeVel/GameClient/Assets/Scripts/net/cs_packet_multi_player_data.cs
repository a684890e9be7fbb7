public class cs_packet_multi_player_data : cs_packet_event_base
{
    public int m_blEnd;
    public byte[] m_pData;
}
