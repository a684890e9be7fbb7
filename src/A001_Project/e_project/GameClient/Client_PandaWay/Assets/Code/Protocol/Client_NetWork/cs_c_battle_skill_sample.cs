/// <summary>
/// 战斗采样：一次技能释放
/// </summary>
public class cs_c_battle_skill_sample
{
    public uint m_u32Frames;
    public uint m_u32SkillId;
    public uint m_u32SkillCd;
    public uint m_u32Mp;                // 释放前的心血
    public uint m_u32MpAfterCall;       // 释放后的心血
}
