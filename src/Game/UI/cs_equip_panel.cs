public class cs_equip_panel
{
}
