public class cs_team_member_base
{
    public string m_szName;
    public string m_szWeaponName;
    public string m_szDressName;
    public string m_szFashionWeaponName;
    public int m_i32CombatPower;
    public int m_i32Level;
    public uint m_uCareer;
}
