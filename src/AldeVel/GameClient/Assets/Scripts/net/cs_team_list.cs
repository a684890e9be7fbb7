public class cs_team_list : cs_packet_event_base
{
    public int m_i32TeamCount;
    public cs_team_base[] m_pTeamList;

    public cs_team_list(int i32LevelNum)
    {
        m_pTeamList = new cs_team_base[i32LevelNum];
    }
}
