public class cs_packet_friend : cs_packet_event_base
{
    public bool IsUpdateAutoAcceptConfig;
    public int m_blDisableAutoAccept;
    public int m_i32Num;
    public cs_friend[] m_pFriendArray;
}
