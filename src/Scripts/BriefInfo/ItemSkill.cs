/*
 * Fills a skill's icon, name and description. The description alternates table text with the
 * damage chance, mana cost and cooldown values.
 */
using UnityEngine;

public class ItemSkill : MonoBehaviour
{
    public UISprite skillIco;
    public UILabel skillNameLabel;
    public UILabel skillDescriptionLabel;

    public void ShowSkillDetail(cs_packet_skill_base skillData)
    {
        cs_table table = dbc.m_Table;
        uint skillId = skillData.m_pcsSkill.m_u32Id;
        skillIco.spriteName = table.GetSkillIcon(skillId);
        skillNameLabel.text = table.GetSkillName(skillId);
        // Integer division drops the remainder: a cooldown value of 2500 shows as 2.
        skillDescriptionLabel.text = table.GetSkillDesc(skillId) + skillData.m_pcsSkill.m_i32DamageProb + table.GetSkillDesc3(skillId)
        + skillData.m_pcsSkill.m_i32MpCost.Get() + table.GetSkillDesc4(skillId) + skillData.m_pcsSkill.m_i32CoolDown.Get() / 1000 + table.GetSkillDesc5(skillId);
    }
}
