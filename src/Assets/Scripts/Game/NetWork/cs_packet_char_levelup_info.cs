public class cs_packet_char_levelup_info : cs_packet_event_base
{
    public int m_i32Level;
    public int m_i32Exp;
    public int m_i32LevelUpExp;
    public int m_i32DonateCoinExpGot;
    public int m_i32DonateCoinContrGot;
    public uint[] ArenaShopBuyCounts;
}
