public class cs_campaign_endless_rank_base
{
    public int m_i32ScoreRank1;
    public int m_i32ScoreMe;
    public int m_i32Start;
    public string m_szNameRank1;
}
