public class cs_operate_answer
{
    public uint m_u32CID;
    public int m_i32ErrorCode;
    public int m_i32SrcPackageID;
    public int m_i32SrcObjIndex;
    public int m_i32DstPackageID;
    public int m_i32DstObjIndex;
    public int m_i32Fragment;
    public int m_i32Money;
}
