public class cs_item_data
{
}
