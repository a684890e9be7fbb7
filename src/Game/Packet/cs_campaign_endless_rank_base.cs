public class cs_campaign_endless_rank_base
{
}
