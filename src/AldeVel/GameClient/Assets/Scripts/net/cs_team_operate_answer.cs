public class cs_team_operate_answer : cs_packet_event_base
{
    public int m_i32Error;
    public int m_i32CommandID;
    public int m_i32MemberIndex;
    public int m_i32TeamID;
    public int m_i32StartCD;
}
