/// <summary>
/// 升级信息 (cs_packet_char_levelup_info): guild donation gains and the arena shop buy counts left
/// </summary>
public class cs_levelup_panel
{
    public int m_i32DonateCoinExpGot;
    public int m_i32DonateCoinContrGot;
    public uint[] ArenaShopBuyCounts = new uint[0];
}
