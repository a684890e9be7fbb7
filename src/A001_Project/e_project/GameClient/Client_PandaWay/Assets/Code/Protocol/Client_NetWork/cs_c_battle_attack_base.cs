/// <summary>
/// 战斗统计：一种攻击（普攻、技能1/2、时装技能、坐骑攻击）的伤害
/// </summary>
public class cs_c_battle_attack_base
{
    public uint m_u32PlayerDamageMax;
    public uint m_u32PlayerDamageMin;
    public uint m_u32PlayerCritDamageMax;
    public uint m_u32PlayerCritDamageMin;
    public uint m_u32PlayerHitCountMax;
    public uint m_u32PlayerAttackCountTotal;
    public uint m_u32PlayerAttackDamageTotal;
}
