public class cs_campaign_fight_answer
{
    public uint m_u32CID;
    public int m_i32ErrorCode;
    public int m_i32CampaignIndex;
    public int m_i32LevelIndex;
    public int m_i32RestCount;
    public int m_i32EndLessMaxScore;
    public int m_i32FastSeconds;
    public int m_i32StatusCount;
    public int[] m_pi32Status;
    public int[] m_pi32P1;
    public int[] m_pi32P2;
    public int[] m_pi32P3;
    public uint m_u32FightStartTime;   //开始战斗的服务器时间
}
