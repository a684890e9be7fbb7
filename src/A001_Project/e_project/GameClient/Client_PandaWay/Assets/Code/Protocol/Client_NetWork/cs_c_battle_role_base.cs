/// <summary>
/// 战斗统计：玩家角色的属性与技能（技能1、技能2、时装技能）
/// </summary>
public class cs_c_battle_role_base
{
    public uint[] m_pu32RoleSkillId = new uint[3];
    public uint[] m_pu32RoleSkillCd = new uint[3];
    public uint m_u32RoleAttackMax;
    public uint m_u32RoleAttackMin;
    public uint m_u32RoleHp;
    public uint m_u32RoleDefense;
    public uint m_u32RoleMp;
    public uint m_u32RoleSp;
    public uint m_u32RoleCriLevel;
    public uint m_u32RoleCriDamage;
    public uint m_u32RoleMoveSpeed;
}
