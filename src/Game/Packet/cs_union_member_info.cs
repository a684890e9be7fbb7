public class cs_union_member_info
{
}
