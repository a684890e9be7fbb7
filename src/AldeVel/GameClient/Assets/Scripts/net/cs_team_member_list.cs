public class cs_team_member_list : cs_packet_event_base
{
    public int m_i32CampaignInx;
    public int m_i32LevelInx;
    public int m_i32MaxCount;
    public int m_i32MinCount;
    public int m_i32MemberCount;
    public cs_team_member_base[] m_pMemberList;
}
