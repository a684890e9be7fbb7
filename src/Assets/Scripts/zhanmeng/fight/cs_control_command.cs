public class cs_control_command
{
    public int m_i32PlayerIndex;
    public uint m_u32CommandId;
    public int m_i32Param1;
    public int m_i32Param2;
}
