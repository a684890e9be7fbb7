/// <summary>
/// 战斗采样：一次伤害计算的全部输入与结果（m_u32Frames 为 0 表示未使用）
/// </summary>
public class cs_c_battle_damage_sample
{
    public uint m_u32Frames;
    public uint m_u32Seed;                      // 计算前随机数发生器的状态
    public uint m_u32PerAttackMax;
    public uint m_u32PerAttackMin;
    public uint m_u32PassivePerAttackMax;
    public uint m_u32PassivePerAttackMin;
    public uint m_u32AttackMax;
    public uint m_u32AttackMin;
    public uint m_u32AttackFightProb;
    public uint m_u32PerDefense;
    public uint m_u32PassivePerDefense;
    public uint m_u32Defense;
    public uint m_u32DefenseFightProb;
    public uint m_u32CritLevel;
    public uint m_u32CritDamage;
    public uint m_u32EnableSkillDamageFlag;
    public uint m_u32SkillPerDamage;
    public uint m_u32SkillDamage;
    public uint m_u32PassiveSkillPerDamage;
    public uint m_u32DamageProb;
    public uint m_u32Damage;
    public uint m_u32Distance;
    public int m_i32Hp;
    public int m_i32DamageType;
}
