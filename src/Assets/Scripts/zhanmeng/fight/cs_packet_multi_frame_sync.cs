public class cs_packet_multi_frame_sync : cs_packet_event_base
{
    public int m_i32Frame;
    public cs_control_command[] m_ControlCommand;
}
