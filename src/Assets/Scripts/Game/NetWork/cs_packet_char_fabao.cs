public class cs_packet_char_fabao : cs_packet_event_base
{
    public int m_i32Num;
    public int[] m_pi32Index;
    public cs_fabao_data[] m_pFabao;
}
