public class cs_runestone_item
{
}
