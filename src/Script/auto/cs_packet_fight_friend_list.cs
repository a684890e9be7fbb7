public class cs_packet_fight_friend_list : cs_packet_event_base
{
    public int m_i32CommandId;
    public cs_fight_friend[] m_pFightFriend;
}
