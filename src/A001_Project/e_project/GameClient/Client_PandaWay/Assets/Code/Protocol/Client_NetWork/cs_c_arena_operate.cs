// request record of ZM_CPID.ARENA_OPERATE
public class cs_c_arena_operate
{
    public ZM_ARENA_COMMAND m_u32CommandId;
}
