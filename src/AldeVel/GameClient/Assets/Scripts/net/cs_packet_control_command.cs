public class cs_packet_control_command : cs_packet_event_base
{
    public uint m_u32CommandId;
    public int m_i32Param1;
    public int m_i32Param2;
    public int m_i32Param3;
}
