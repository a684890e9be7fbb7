public class cs_fight_result
{
}
