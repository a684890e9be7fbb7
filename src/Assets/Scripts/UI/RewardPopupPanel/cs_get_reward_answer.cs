public class cs_get_reward_answer
{
}
