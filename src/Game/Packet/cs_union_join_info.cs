public class cs_union_join_info
{
}
