public class cs_packet_event_role_base_attr : cs_packet_event_base
{
    public string m_szRoleName;
    public ulong m_u64RoleId;
    public ushort m_u16Career;
    public uint m_u32HorseID;
    public int m_i32VipLevel;
    public uint m_uiRechargeRMB;
    public uint m_u32SessionID;
    public int m_i32ArenaRanking;
    public string m_szGuildName;
    public short m_i16GuildMemRank;
    public int m_iQQVipType;
}
