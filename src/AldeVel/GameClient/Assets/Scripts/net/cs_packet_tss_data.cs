public class cs_packet_tss_data : cs_packet_event_base
{
    public byte[] m_pData;
}
