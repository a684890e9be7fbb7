public class cs_caravan_progress
{
    public uint m_uiCaravanID;
    public ushort m_u16TableIndex;
    public uint m_uiRefreshTimes;
    public ushort m_u16EscortTimes;
    public ushort m_u16RobTimes;
    public ushort m_u16AssistTimes;
}
