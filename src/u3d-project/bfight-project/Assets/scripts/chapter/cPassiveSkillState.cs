/// <summary>
/// 角色身上一个被动技能的状态：是否生效、生效到哪一帧
/// </summary>
public class cPassiveSkillState
{
    public uint m_u32SkillId;
    public cs_passive_skill m_csPassiveSkill;
    public cs_passive_skill_base m_csPassiveSkillBase;
    public bool m_blActive;
    public int m_i32EndFrames;      // 生效到的帧，-1：一直生效
}
