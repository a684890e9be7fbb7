public class cs_campaign_endless_base
{
    public uint m_u32ID;
    public string m_szIcon;
    public int m_i32Vigor;
    public int m_szRewordIcon;
}
