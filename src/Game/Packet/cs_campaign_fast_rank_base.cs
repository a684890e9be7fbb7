public class cs_campaign_fast_rank_base
{
    public int m_i32SecondsRank1;
    public int m_i32SecondsMe;
    public int m_i32SecondsBeforeMe;
    public int m_i32MyRank;
    public string m_szNameRank1;
    public int m_i32SecondsLast;
}
