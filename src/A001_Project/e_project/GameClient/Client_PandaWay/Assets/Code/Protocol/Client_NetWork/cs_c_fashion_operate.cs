// request record of ZM_CPID.FASHION_OPERATE
public class cs_c_fashion_operate
{
    public ZM_FASHION_OPERATE_COMMAND m_u32CommandId;
    public int m_i32Index;
}
