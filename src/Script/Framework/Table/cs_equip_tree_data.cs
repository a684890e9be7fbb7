public class cs_equip_tree_data
{
}
