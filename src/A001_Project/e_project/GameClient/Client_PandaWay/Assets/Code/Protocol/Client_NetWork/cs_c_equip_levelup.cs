// request record of ZM_CPID.ZM_CID_EQUIP_LEVELUP (also read for EQUIP_EVOLUTION, EQUIP_STAR_UP, INLAY and MATERIAL_MAKE):
// the target object and the material objects (bag indexes and counts) consumed on it
public class cs_c_equip_levelup
{
    public ZM_PACKAGE_TYPE m_i32DstPackageID;
    public int m_i32DstObjIndex;
    public int m_i32GetEvolutionDst;        // ZM_EQUIP_EVOLUTION_ACTION
    public int m_i32SrcObjNum;
    public int[] m_pi32SrcObjIndex = new int[256];  // at most one material per bag slot (the equip branch writes u8 indexes)
    public int[] m_pi32SrcObjCount = new int[256];
}
