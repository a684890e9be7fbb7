public class cs_caravan_detail
{
}
