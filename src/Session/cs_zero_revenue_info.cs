public class cs_zero_revenue_info
{
    public short NotifyType;
    public uint ExpireTime;
}
