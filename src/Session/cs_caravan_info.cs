public class cs_caravan_info
{
    public uint m_uiCaravanID;
    public ushort m_u16TableIndex;
    public uint m_uiEndTime;
    public ushort m_u16RouteIndex;
    public string m_szPlayerName;
    public string m_szGuildName;
    public short m_i16MemberRank;
}
