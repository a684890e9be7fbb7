public class cs_campaign_guard_rank_base
{
    public int m_i32ScoreRank1;
    public int m_i32SecondsRank1;
    public int m_i32ScoreMe;
    public int m_i32SecondsMe;
    public string m_szNameRank1;
}
