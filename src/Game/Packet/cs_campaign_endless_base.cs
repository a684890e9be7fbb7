public class cs_campaign_endless_base
{
}
