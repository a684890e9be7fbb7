public class cs_runestone_operate_answer
{
    public ushort m_u16ErrorCode;
    public ushort m_u16OperateType;
    public ushort m_u16RunestoneIndex;
    public ushort m_u16RunestoneAttrIndex;
    public ushort m_u16UniversalAttrIndex;
    public int m_iUniversalAttrValue;
    public cs_untreated_cultivate_attr m_kUntreatedCultivateAttr;
}
