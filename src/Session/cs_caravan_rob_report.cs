public class cs_caravan_rob_report
{
}
