public class cs_campaign_fast_base
{
}
