public class cs_packet_purchase_answer : cs_packet_event_base
{
    public uint m_u32CID;
    public int m_i32ErrorCode;
    public int m_i32Index;
}
