public class cs_caravan_rob_report
{
    public ushort m_u16ReportType;
    public string m_szPlayerName1;
    public string m_szPlayerName2;
    public uint m_uiCoin;
}
