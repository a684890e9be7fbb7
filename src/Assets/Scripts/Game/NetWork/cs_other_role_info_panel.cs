public class cs_other_role_info_panel
{
    public string m_szRoleName;
    public string m_szGuildName;
    public short m_i16GuildMemRank;
    public ushort m_u16Career;
    public uint m_u32HorseID;
    public int m_i32ArenaRanking;
    public int m_i32VipLevel;
    public int m_iQQVipType;
    public cs_char_data m_MainChar;
}
