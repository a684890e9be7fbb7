public class cs_campaign_guard_base
{
    public uint m_u32ID;
    public string m_szIcon;
    public int m_i32Vigor;
    public uint[] m_pu32RewordIconId = new uint[2];
}
