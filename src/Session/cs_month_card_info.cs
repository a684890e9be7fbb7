public class cs_month_card_info
{
}
