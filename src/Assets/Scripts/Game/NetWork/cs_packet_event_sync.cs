public class cs_packet_event_sync : cs_packet_event_base
{
    public uint m_u32SyncId;
}
