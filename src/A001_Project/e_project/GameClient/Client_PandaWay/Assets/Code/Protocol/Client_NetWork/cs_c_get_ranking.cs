// request record of ZM_CPID.RANKING_OPERATE
public class cs_c_get_ranking
{
    public ZM_RANKING_TYPE m_u32RankingType;
    public int m_i32RankingStart;
    public int m_i32Num;
}
