public class cs_packet_event_auth_session : cs_packet_event_base
{
    public int m_i32ErrorCode;
}
