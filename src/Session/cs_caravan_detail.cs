public class cs_caravan_detail
{
    public cs_caravan_info m_kCaravanInfo;
    public ushort m_u16PlayerLevel;
    public ushort m_u16RobbedTimes;
    public uint m_uiPlayerPower;
    public string m_szAssistant;
    public ushort m_u16AssistantLevel;
    public uint m_uiAssistantPower;
    public uint m_uiRobRewardCoin;
}
