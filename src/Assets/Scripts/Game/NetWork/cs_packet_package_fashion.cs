public class cs_packet_package_fashion : cs_packet_event_base
{
    public uint m_u32FashionID;
    public int[] m_pEssenceNum;
    public cs_package_fashion_base[] m_pcsPackageFashionBase;
}
