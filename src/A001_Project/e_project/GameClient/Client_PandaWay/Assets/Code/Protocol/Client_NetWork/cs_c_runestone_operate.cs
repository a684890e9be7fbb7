using System.Collections.Generic;

// request record of ZM_CPID.RUNESTONE_OPERATR
public class cs_c_runestone_operate
{
    public RunestoneOperateType m_eOperateType;
    public ZM_PACKAGE_TYPE m_eBagType;
    public ushort m_u16EquipIndex;
    public ushort m_u16RunestoneIndex;
    public ushort m_u16RunestoneAttrIndex;
    public List<ushort> m_aCultivateMaterials = new List<ushort>();
}
