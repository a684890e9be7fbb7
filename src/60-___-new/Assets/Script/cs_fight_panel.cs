public class cs_fight_panel
{
}
