/*
 * Shows one passive spell: its icon, its level and experience bar, and a floating +exp label that
 * tweens and then hides itself. The icon is greyed for state 2 and hidden unless the ID is at
 * least 1 and the state is 1 or 2.
 */
using UnityEngine;

public class HorseSpellIcon : MonoBehaviour
{
    public UISprite SpellIcon;
    public UILabel SpellLevel;
    public UISprite SpellProgress;

    public UILabel ObtainExp;

    //update spell info.
    public void Init(cs_passive_skill_data spellData)
    {
        SpellIcon.GetComponent<UIButton>().tweenTarget = null;
        cs_table tabel = dbc.m_Table;
        if (spellData.m_u32Id < 1 || (spellData.m_i32State != 1 && spellData.m_i32State != 2))
        {
            SpellIcon.gameObject.SetActive(false);
        }
        else
        {
            if (spellData.m_i32State == 1)
            {
                SpellIcon.spriteName = tabel.GetPassiveSkillIcon(spellData.m_u32Id);
            }
            else if (spellData.m_i32State == 2)
            {
                SpellIcon.spriteName = tabel.GetPassiveSkillIcon(spellData.m_u32Id) + "_gray";
            }
            SpellIcon.gameObject.SetActive(true);
        }

        // The level and bar are updated even when the icon itself is hidden.
        ShowExpBar(spellData);
    }

    //get exp.
    public void ShowObtainExp(int exp)
    {
        ObtainExp.text = "+" + exp;
        ObtainExp.gameObject.SetActive(true);

        // The tween is reset before playing so repeated gains restart from the beginning;
        // finishTween hides the label when it ends.
        ObtainExp.GetComponent<TweenPosition>().ResetToBeginning();
        ObtainExp.GetComponent<TweenPosition>().SetOnFinished(finishTween);
        ObtainExp.GetComponent<TweenPosition>().PlayForward();
        UI.PlaySound("SkillLevelUp");
    }

    private void finishTween()
    {
        ObtainExp.gameObject.SetActive(false);
    }

    public void ShowExpBar(cs_passive_skill_data spellData)
    {
        SpellLevel.text = spellData.m_i32Level.ToString();
        // Guards the division: 40 of 160 exp fills 0.25, and a zero requirement shows an empty
        // bar.
        if (spellData.m_i32LevelupExp > 0)
        {
            SpellProgress.fillAmount = (float)spellData.m_i32Exp / (float)spellData.m_i32LevelupExp;
        }
        else
        {
            SpellProgress.fillAmount = 0;
        }
    }

    public void SpellIconClick()
    {
        GameUI.OpenPanel("horse_spell_list");
    }
}
