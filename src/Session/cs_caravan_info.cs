public class cs_caravan_info
{
}
