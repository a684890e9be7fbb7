public class cs_packet_party_invite_state : cs_packet_event_base
{
    public int m_iState;
    public string m_szName;
    public int m_iLevelIndex;
}
