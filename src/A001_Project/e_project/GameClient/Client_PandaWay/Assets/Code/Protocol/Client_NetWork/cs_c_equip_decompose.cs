// request record of ZM_CPID.EQUIP_DECOMPOSE
public class cs_c_equip_decompose
{
    public ZM_EQUIP_DECOMPOSE_COMMAND m_u32CommandId;
    public ZM_PACKAGE_TYPE m_i32SrcPackageID;
    public int m_i32SrcObjIndex;
    public bool[] m_pblExchange = new bool[5];
}
