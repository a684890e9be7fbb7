public class cs_team_base
{
    public string m_szleaderName;
    public int m_i32TeamID;
    public int m_i32LevelIndex;
    public int m_i32CurCount;
    public int m_i32MaxCount;
}
