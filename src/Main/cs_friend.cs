public class cs_friend
{
    public string m_szName;
    public string m_szGuildName;
    public uint m_u32Career;
    public int m_i32Level;
    public int m_i32CombatPower;
    public bool m_blOnline;
    public int m_i32DrinkNum;
    public int m_i32FightGodNum;
    public uint m_u32GodInviteFlag;
    public uint m_u32GoddessInviteFlag;
}
