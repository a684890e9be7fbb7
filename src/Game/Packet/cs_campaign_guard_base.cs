public class cs_campaign_guard_base
{
}
