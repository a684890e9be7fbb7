public class cs_packet_item : cs_packet_event_base
{
    public int m_i32MaxGridNum;
    public int m_i32GridNum;
    public int m_i32Num;
    public int[] m_pi32Index;
    public cs_item_data[] m_pItem;
}
