public class cs_campaign_guard_rank_base
{
}
