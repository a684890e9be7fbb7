public class cs_union_list_base
{
}
