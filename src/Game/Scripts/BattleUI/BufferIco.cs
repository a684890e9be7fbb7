using UnityEngine;

/// <summary>
/// 战斗中被动技能(增益)的图标
/// </summary>
public class BufferIco : MonoBehaviour
{
    public UISprite Icon;

    public void Show(cs_fight_panel_passive_skill passiveSkill)
    {
        Icon.spriteName = dbc.m_Table.GetPassiveSkillBattleIcon(passiveSkill.m_u32PassiveSkillId);
        gameObject.SetActive(true);
    }
}
