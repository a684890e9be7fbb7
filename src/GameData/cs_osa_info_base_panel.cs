public class cs_osa_info_base_panel
{
}
