public class cs_packet_event_create_role : cs_packet_event_base
{
    public int m_i32ErrorCode;
}
