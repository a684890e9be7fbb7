// request record of ZM_CPID.SEARCH
public class cs_c_search
{
    public ZM_SEARCH_COMMAND m_u32CommandId;
    public int m_i32Index;
    public int m_i32CombIndex;
}
