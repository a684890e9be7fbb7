public class cs_player
{
}
