public class cs_campaign_fast_base
{
    public uint m_u32ID;
    public string m_szIcon;
    public int m_i32RewordIcon;
    public int m_i32LimitCount;
    public int m_i32Vigor;
}
