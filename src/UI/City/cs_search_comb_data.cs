/// <summary>
/// 神印探索的一个组合奖励: m_i32Num areas
/// </summary>
public class cs_search_comb_data
{
    public int m_i32Num;
    public cs_search_comb_base_data[] m_pcsCombBase = new cs_search_comb_base_data[0];
}
