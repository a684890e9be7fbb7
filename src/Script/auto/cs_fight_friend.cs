public class cs_fight_friend
{
    public string m_szName;
    public string m_szDressName;
    public string m_szHorseDressName;
    public string m_szWeaponName;
    public int m_i32CombatPower;
    public int m_i32Level;
    public bool blInMyFriendList;
    public uint m_u32Career;
    public int m_i32VipLevel;
    public int m_iQQVipType;
}
