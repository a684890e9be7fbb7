public class cs_zero_revenue_info
{
}
