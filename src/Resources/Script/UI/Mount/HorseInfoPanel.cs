/*
 * Shows a read-only view of the current mount: its name, a label column and a value column of
 * stats, the passive spell icons and a model. Each fixed step, csCommon.HorseAnimationSwitch
 * advances the model's animation. Every element is rebuilt from Game.PlayerData.m_csHorse each
 * time the panel is shown.
 */
using UnityEngine;

public class HorseInfoPanel : GamePanel
{
    public UIViewport ViewPort;
    public Transform ModelRoot;
    public UILabel MountName;

    public UILabel AttrDesc;
    public UILabel AttrValue;

    public UIScrollView DragScrollView;

    public Transform LookSpellInfoTips;
    public UISprite[] SpellIcons;

    private GameObject model;
    /// <summary>
    /// Animation state passed through HorseAnimationSwitch; its return value is stored back on
    /// every step.
    /// </summary>
    private string state;

    private void FixedUpdate()
    {
        state = csCommon.HorseAnimationSwitch(model, state);
    }

    protected override void OnCreatePanel()
    {
        ViewPort.sourceCamera = GameUI.UICamera;
        ViewPort.enabled = true;
    }

    protected override void OnDestroyPanel()
    {
        GameUITool.DestroyImmediate(model);
        model = null;
    }

    protected override void OnShowPanel()
    {
        Init();
        CreateModel();
    }

    protected override void OnHidePanel()
    {
    }

    /// <summary>
    /// An icon is shown when its spell ID is at least 1 and its state is 1 or 2. State 2 uses the
    /// _gray sprite, while state 1 is counted and also activates the icon's grandparent object.
    /// Only the first min(spell count, icon count) entries are touched.
    /// </summary>
    private void Init()
    {
        cs_table tabel = dbc.m_Table;
        MountName.text = tabel.GetHorseName(Game.PlayerData.m_csHorse.m_u32ID);
        AttrDesc.text = GetAttrDesc(tabel);
        AttrValue.text = GetAttrValueDesc(tabel);

        int currentSpell = 0;
        cs_passive_skill_data[] spellList = Game.PlayerData.m_csHorse.m_pcsPassiveSkill;
        for (int i = 0; i < spellList.Length && i < SpellIcons.Length; i++)
        {
            if (spellList[i].m_u32Id < 1 || (spellList[i].m_i32State != 1 && spellList[i].m_i32State != 2))
            {
                SpellIcons[i].gameObject.SetActive(false);
                continue;
            }

            SpellIcons[i].gameObject.SetActive(true);
            string spriteName = tabel.GetPassiveSkillIcon(spellList[i].m_u32Id);
            if (spellList[i].m_i32State == 2)
            {
                spriteName += "_gray";
            }
            else
            {
                currentSpell++;
                SpellIcons[i].gameObject.transform.parent.parent.gameObject.SetActive(true);
            }

            SpellIcons[i].spriteName = spriteName;
        }

        // Scrolling is enabled only with more than three state-1 spells; more than seven moves the
        // tip lower, to -330 instead of -245.
        if (currentSpell > 3)
        {
            DragScrollView.enabled = true;

            if (currentSpell > 7)
            {
                LookSpellInfoTips.localPosition = new Vector3(0, -330f, 0);
            }
            else
            {
                LookSpellInfoTips.localPosition = new Vector3(0, -245f, 0);
            }
        }
        else
        {
            DragScrollView.enabled = false;
       }
    }

    /// <summary>
    /// Replaces any existing model, then advances its animation once right away.
    /// </summary>
    private void CreateModel()
    {
        GameUITool.DestroyImmediate(model);

        uint iID = Game.PlayerData.m_csHorse.m_u32ID;
        model = GameUITool.CreateMountModel(ModelRoot, dbc.m_Table.GetHorsePrefabSubName(iID));

        //Horse model always like fixupdate.
        FixedUpdate();
    }

    private string GetAttrDesc(cs_table table)
    {
        int[] battleAttrs = Game.PlayerData.m_csHorse.m_pBattleAttr;
        string attrDesc = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_power_damage);
        for (uint i = 2; i < battleAttrs.Length && i <= 7; ++i)
        {
            attrDesc += "\n" + table.GetNameBattleAttrAreaName(i) + ":";
        }
        attrDesc += Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_spell_max_lv);

        return attrDesc;
    }

    /// <summary>
    /// Like the advance panel's value column, but combat power comes from GetCombatPower() and no
    /// blank line follows the damage row; fight duration uses integer division by 1000.
    /// </summary>
    private string GetAttrValueDesc(cs_table table)
    {
        int[] battleAttrs = Game.PlayerData.m_csHorse.m_pBattleAttr;
        string attrValueDesc = Game.PlayerData.m_csHorse.GetCombatPower() + "\n" + battleAttrs[0] + "-" + battleAttrs[1];
        for (uint i = 2; i < battleAttrs.Length && i <= 7; ++i)
        {
            if (table.GetNameBattleAttrIsProb(i) == 1)
            {
                attrValueDesc += "\n" + battleAttrs[i] + "%";
            }
            else
            {
                attrValueDesc += "\n" + battleAttrs[i];
            }
        }
        attrValueDesc += "\n" + Game.PlayerData.m_csHorse.m_i32SkillLevelupLimit + "\n" + Game.PlayerData.m_csHorse.m_i32FightDuration / 1000;

        return attrValueDesc;
    }

    //技能面板.
    public void SpellIconClick()
    {
        GameUI.OpenPanel("horse_spell_list");
    }
}
