public class cs_runestone_lottery_data
{
}
