/// <summary>
/// 战斗界面上显示的一个被动技能（BUFF）
/// </summary>
public class cs_fight_panel_passive_skill
{
    public uint m_u32PassiveSkillId;
}
