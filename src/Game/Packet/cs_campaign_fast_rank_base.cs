public class cs_campaign_fast_rank_base
{
}
