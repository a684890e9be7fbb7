// request record of ZM_CPID.TASK_OPERATE
public class cs_c_task_operate
{
    public ZM_TASK_COMMAND m_u32CommandId;
    public uint m_u32TaskId;
}
