public class cs_caravan_progress
{
}
