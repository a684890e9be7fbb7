public class cs_reward_system_base
{
}
