/// <summary>
/// 组合方案: its name, its areas and which of them are searched (1)
/// </summary>
public class cs_search_comb_base_data
{
    public string m_szCombName;
    public uint[] m_pu32CombArea = new uint[0];
    public uint[] m_pu32Enable = new uint[0];
}
