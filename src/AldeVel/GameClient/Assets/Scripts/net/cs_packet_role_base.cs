public class cs_packet_role_base
{
    public string m_pszName;
    public uint m_u32Career;
    public int m_i32RoleLevel;
    public ulong m_u64RoleID;
    public string m_szWeaponName;
    public string m_szDressName;
    public string m_szFashionWeaponName;
}
