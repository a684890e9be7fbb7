/// <summary>
/// 战斗统计：技能增益的持续时间与数值
/// </summary>
public class cs_c_battle_buffer_base
{
    public uint m_u32SkillTimeMin;
    public uint m_u32SkillTimeMax;
    public uint m_u32SkillBufferMin;
    public uint m_u32SkillBufferMax;
}
