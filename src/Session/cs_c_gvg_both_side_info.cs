public class cs_c_gvg_both_side_info
{
}
