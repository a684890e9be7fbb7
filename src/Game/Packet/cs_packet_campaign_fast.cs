public class cs_packet_campaign_fast : cs_packet_event_base
{
    public uint m_u32RestCount;
    public uint m_u32ConfigCount;
    public cs_campaign_fast_base[] m_pcsCampaignFastBase;
}
