/*
 * Fills one passive-skill row from a cs_passive_skill_data entry. The entry's state picks the name
 * color, the icon sprite and whether the condition label shows. The description is built by
 * interleaving up to four table text pieces with up to three effect values. Init is the only entry
 * point, and the list panel calls it once per row after creating the row.
 */
using UnityEngine;

public class HorseSpellItem : MonoBehaviour
{
    public UILabel SpellName;
    public UISprite SpellIcon;
    public UILabel SpellCondition;
    public UILabel SpellDesc;

    public void Init(cs_passive_skill_data spellData)
    {
        cs_table table = dbc.m_Table;
        string colorHead = string.Empty;
        // State 1 gives a green name and description, uses the normal icon and hides the
        // condition. State 2 uses the icon name plus "_gray" and shows the not-studied text. Any
        // other state leaves the icon and condition untouched and adds no color prefix.
        if (spellData.m_i32State == 1)
        {
            colorHead = "[00ff00]";
            SpellIcon.spriteName = table.GetPassiveSkillIcon(spellData.m_u32Id);
            SpellCondition.gameObject.SetActive(false);
        }
        else if (spellData.m_i32State == 2)
        {
            colorHead = string.Empty;
            SpellIcon.spriteName = table.GetPassiveSkillIcon(spellData.m_u32Id) + "_gray";
            SpellCondition.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_not_study);
        }

        SpellName.text = colorHead + table.GetPassiveSkillName(spellData.m_u32Id);

        uint value;
        string spellDesc = string.Empty;
        string descCache = table.GetPassiveSkillDesc(spellData.m_u32Id);
        // Table texts equal to the literal string "NULL" are skipped rather than shown.
        if ("NULL" != descCache)
        {
            spellDesc = descCache;
        }
        // An effect value is appended only when m_i32EffectNum covers its index, so with one
        // effect the text is desc + value + desc2 + desc3 + desc4.
        if (spellData.m_i32EffectNum > 0)
        {
            value = spellData.m_pi32EffectValue[0];
            // Values above 1000 are shown divided by 1000 with integer division, so 2500 shows as
            // "2" while 1000 stays "1000".
            spellDesc += value > 1000 ? (value / 1000).ToString() : value.ToString();
        }

        descCache = table.GetPassiveSkillDesc2(spellData.m_u32Id);
        if ("NULL" != descCache)
        {
            spellDesc += descCache;
        }
        if (spellData.m_i32EffectNum > 1)
        {
            value = spellData.m_pi32EffectValue[1];
            spellDesc += value > 1000 ? (value / 1000).ToString() : value.ToString();
        }

        descCache = table.GetPassiveSkillDesc3(spellData.m_u32Id);
        if ("NULL" != descCache)
        {
            spellDesc += descCache;
        }
        if (spellData.m_i32EffectNum > 2)
        {
            value = spellData.m_pi32EffectValue[2];
            spellDesc += value > 1000 ? (value / 1000).ToString() : value.ToString();
        }

        descCache = table.GetPassiveSkillDesc4(spellData.m_u32Id);
        if ("NULL" != descCache)
        {
            spellDesc += descCache;
        }

        SpellDesc.text = colorHead + spellDesc;
    }
}
