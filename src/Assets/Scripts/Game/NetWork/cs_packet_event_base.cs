public class cs_packet_event_base
{
    public uint m_u32PacketID;
}
