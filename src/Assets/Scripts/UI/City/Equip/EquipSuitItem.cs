/*
 * Fills one equipment-set row for a given set style, numbered from 1. The row shows the set's
 * icon, its summed attribute bonus, its passive skill, and which of the main character's first ten
 * equipment slots meet the style. Any slot that fails, whether empty, unsealed or too low in
 * color, switches the row to "not activated". The header shows how many slots qualify, out of 10.
 */
using UnityEngine;

public class EquipSuitItem : MonoBehaviour
{
    public UISprite styleIco;
    public UILabel styleNameLabel;
    public UILabel styleStateLabel;
    public UILabel buffEffectLabel;
    public UILabel skillLabel;
    public UISprite skillIco;
    public UILabel skillDescriptionLabel;
    public UILabel[] equips;
    public UILabel[] equipStates;


    public void ShowStyleDetail(int style)
    {
        // Style is 1-based while the set array is 0-based, so style 1 reads entry 0.
        cs_equip_set_data setData = Game.PlayerData.m_MainChar.m_EquipSet.m_pItemArray[style - 1];

        // 套装外观
        styleIco.spriteName = "module_epstyleclothflag_" + style;

        styleStateLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EquipSuitItem_Activated); //已激活

        // 套装属性加成
        buffEffectLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EquipSuitItem_12) + StyleBuff(setData.m_pBattleAttr);

        skillLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemListItem_4, dbc.m_Table.GetPassiveSkillName(setData.m_u32PassiveSkillID));

        skillIco.spriteName = dbc.m_Table.GetPassiveSkillIcon(setData.m_u32PassiveSkillID);

        skillDescriptionLabel.text = dbc.m_Table.GetEquipSetDesc((uint)(style - 1));

        int currentStyle = 0;
        // The first ten equip slots are checked, which matches the "/10" in the header.
        for (int i = 0; i < 10; ++i)
        {
            cs_item_data itemData = Game.PlayerData.m_MainChar.m_pEquip[i];
            if(null != itemData)
            {
                if(itemData.m_i32blGodSeal > 0)
                {
                    equips[i].text = StringColor.GetEquipColor((int)(itemData.m_u32Color)) + dbc.m_Table.GetEquipName(itemData.m_u32ID);
                    // A slot qualifies when its color plus one reaches the style: for style 3,
                    // color 2 qualifies and color 1 does not.
                    if(itemData.m_u32Color + 1 >= style)
                    {
                        equipStates[i].text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EquipSuitItem_have_to_meet); //已满足
                        currentStyle++;
                    }
                    else
                    {
                        equipStates[i].text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EquipSuitItem_did_not_meet); //未满足
                        styleStateLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EquipSuitItem_not_Activated); // 未激活
                    }
                }
                else
                {
                    equips[i].text = string.Empty;
                    equipStates[i].text = string.Empty;
                    styleStateLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EquipSuitItem_not_Activated); // 未激活
                }
            }
            else
            {
                styleStateLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EquipSuitItem_not_Activated); // 未激活
            }
        }

        styleNameLabel.text = dbc.m_Table.GetEquipSetName((uint)(style - 1)) + " [ffff00]("+currentStyle+"/10)";
    }

    /// <summary>
    /// Joins the non-zero attributes into one space-separated line such as "name:+value", adding
    /// "%" for probability attributes. Index 22 is always skipped.
    /// </summary>
    private string StyleBuff(int[] battleAttribute)
    {
        string str = string.Empty;
        for(int i = 0; i < battleAttribute.Length; ++ i)
        {
            if(battleAttribute[ i ] != 0 && i != 22)
            {
                if( str != string.Empty)
                {
                    str += " ";
                }

                string name = dbc.m_Table.GetNameBattleAttrAreaName((uint)i);

                str += name + ":+[ffff00]" + battleAttribute[ i ] + "[-]";
                if(dbc.m_Table.GetNameBattleAttrIsProb((uint)i) == 1)
                {
                  str += "[ffff00]%[-]";  
                }
            }
        }
        return str;
    }
}
