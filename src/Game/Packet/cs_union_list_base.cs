public class cs_union_list_base
{
    public string m_szUnionName;
    public string m_szRoleName;
    public uint m_u32UnionLevel;
    public int m_i32Rank;
    public int m_i32GuildFightRanking;
    public uint m_u32MaxNum;
    public uint m_u32Num;
    public int m_i32AutoAdd;
    public bool m_blJion;
}
