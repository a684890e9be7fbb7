/// <summary>
/// 神印探索: the areas of this round, the ones searched and the area combinations with their reward
/// </summary>
public class cs_search_data
{
    public uint m_u32Type;
    public int m_i32RefreshRmb;
    public int m_i32SearchedAreaNum;
    public uint[] m_pu32Area = new uint[3];
    public uint[] m_pu32SearchedArea = new uint[0];
    public cs_search_comb_data[] m_pcsSearchComb = new cs_search_comb_data[0];
    public int m_i32EnableReward;               //有组合已完成, 可领奖
    public int m_i32RewardIndex;                //完成的组合
    public int m_i32RewardCombIndex;            //完成的组合方案编号
    public int m_i32Exp;
    public int m_i32Money;
}
