// request record of ZM_CPID.TEAM_OPERATE
public class cs_c_team_operate
{
    public int m_i32CommandID;
    public int m_i32CampaignInx;
    public int m_i32LevelInx;
    public int m_i32TeamID;
    public int m_i32MemberInx;
}
