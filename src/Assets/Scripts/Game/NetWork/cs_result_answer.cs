public class cs_result_answer
{
    public uint m_u32CID;
    public int m_i32ErrorCode;
    public uint m_u32CommandID;
}
