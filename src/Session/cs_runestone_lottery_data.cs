public class cs_runestone_lottery_data
{
    public ushort u16OneDrawTimes;
    public ushort u16TenDrawTimes;
}
