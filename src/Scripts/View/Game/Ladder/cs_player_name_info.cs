public class cs_player_name_info
{
}
