/// <summary>
/// 被动技能的配置：触发方式、结束方式、效果（效果号为被动属性序号加 1，0 表示没有）
/// </summary>
public class cs_passive_skill_base
{
    public int m_i32Index;
    public uint m_u32Id;
    public uint m_u32TriggerType;           // PASSIVE_SKILL_TRIGGER
    public uint m_u32EndType;               // 0：按持续时间结束，否则为结束事件（PASSIVE_SKILL_EVENT）加 1
    public uint[] m_pu32EffectId = new uint[3];
}
