public class cs_packet_event_result_answer : cs_packet_event_base
{
    public uint m_u32CID;
    public int m_i32ErrorCode;
    public uint m_u32CommandID;
    public int m_i32FragmentType;
    public int m_i32FragmentNum;
    public int m_i32NextProb;
}
