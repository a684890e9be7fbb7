/// <summary>
/// 战斗统计：Boss（或普通怪物）的初始血量与受到的伤害
/// </summary>
public class cs_c_battle_boss_hp_base
{
    public uint m_u32BossInitHpMax;
    public uint m_u32BossInitHpMin;
    public uint m_u32BossDamageMax;
    public uint m_u32BossDamageMin;
    public uint m_u32BossDamageTotal;
    public uint m_u32BossInitHpTotal;
}
