public class cs_game_recharge
{
}
