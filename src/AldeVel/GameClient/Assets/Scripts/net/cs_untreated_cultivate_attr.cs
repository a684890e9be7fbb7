public class cs_untreated_cultivate_attr
{
    public ushort m_u16UntreatedRunestoneIndex;
    public ushort m_u16UntreatedAttrIndex;
    public int m_iUntreatedAttrValue;
}
