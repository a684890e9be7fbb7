public class cs_cooldown_info
{
    public uint m_uiExpireTime;
    public uint m_uiDuration;
    public uint m_uiCostPerMinute;
}
