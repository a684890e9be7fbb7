public class cs_packet_campaign_endless_rank : cs_packet_event_base
{
    public uint m_u32ConfigCount;
    public cs_campaign_endless_rank_base[] m_pcsCampaignEndlessRankBase;
}
