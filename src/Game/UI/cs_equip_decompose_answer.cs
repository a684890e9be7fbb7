public class cs_equip_decompose_answer
{
    public uint m_u32ComandID;
    public int m_i32ErrorCode;
    public int m_i32FragmentType;
    public int m_i32FragmentNum;
    public int m_i32NextProb;
}
