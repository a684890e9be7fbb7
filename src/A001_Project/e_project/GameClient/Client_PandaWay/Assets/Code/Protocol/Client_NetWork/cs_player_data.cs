public class cs_player_data
{
}
