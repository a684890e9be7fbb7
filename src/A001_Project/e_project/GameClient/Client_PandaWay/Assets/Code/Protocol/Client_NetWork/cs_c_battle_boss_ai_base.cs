/// <summary>
/// 战斗统计：Boss（或普通怪物）的行为
/// </summary>
public class cs_c_battle_boss_ai_base
{
    public uint m_u32BossAttackCount;
    public uint m_u32BossSkillCount;
    public uint m_u32BossLiveTime;          // 存活帧数
    public float m_fBossMove;               // 移动距离
    public uint m_u32BossAttackMax;
    public uint m_u32BossAttackMin;
    public uint m_u32BossAttackTotal;
}
