// request record of ZM_CPID.ZM_CID_ITEM_SELL: the bag and the sold objects (indexes and counts, arrays set by the caller)
public class cs_c_item_sell
{
    public ZM_PACKAGE_TYPE m_i32PackageID;
    public int m_i32ObjNum;
    public int[] m_pi32ObjIndex;
    public int[] m_pi32ObjCount;
}
