public class cs_packet_event_get_reward_answer : cs_packet_event_base
{
    public cs_get_reward_answer GetRewardAns = new cs_get_reward_answer();
}
