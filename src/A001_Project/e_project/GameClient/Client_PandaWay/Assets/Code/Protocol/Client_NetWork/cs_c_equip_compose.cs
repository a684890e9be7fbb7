// request record of ZM_CPID.EQUIP_COMPOSE
public class cs_c_equip_compose
{
    public int m_i32FragmentIndex;
    public int m_i32FragmentFirst;
}
