public class cs_c_gvg_both_side_info
{
    public string m_kGuildName;
    public ushort m_u16GuildLevel;
    public ushort m_u16JoinNum;
}
