public class cs_packet_campaign_endless : cs_packet_event_base
{
    public uint m_u32RestCount;
    public uint m_u32ConfigCount;
    public cs_campaign_endless_base[] m_pcsCampaignEndlessBase;
}
