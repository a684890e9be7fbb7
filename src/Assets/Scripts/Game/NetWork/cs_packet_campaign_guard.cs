public class cs_packet_campaign_guard : cs_packet_event_base
{
    public uint m_u32RestCount;
    public uint m_i32CompainGuardActiveCount;
    public uint m_u32ConfigCount;
    public cs_campaign_guard_base[] m_pcsCampaignGuardBase;
}
