// request record of ZM_CPID.HORSE
public class cs_c_horse_operate
{
    public ZM_HORSE_COMMAND m_u32CommandId;
    public bool[] m_pblExchange = new bool[5];
}
