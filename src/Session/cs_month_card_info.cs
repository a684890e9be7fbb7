public class cs_month_card_info
{
    public uint m_uiMonthCardTimes;
    public uint m_uiLeftDays;
}
