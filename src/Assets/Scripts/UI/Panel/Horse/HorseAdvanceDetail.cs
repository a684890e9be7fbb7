/*
 * Fills a mount-advance panel that compares the player's current mount stats with the next grade's
 * stats, shows one passive skill and renders a 3D mount model in a viewport. OnShowPanel first
 * writes all labels from Game.PlayerData.m_csHorse through table lookups, then builds the model.
 * OnHidePanel and OnDestroyPanel destroy that model. The model field is the only state the class
 * keeps between calls. The name column (AttrDesc) and the value columns (AttrValue, NextAttrValue)
 * are built line by line, so their line counts must stay matched for rows to align.
 */
using UnityEngine;
using Games.GlobeDefine;

public class HorseAdvanceDetail : GamePanel
{
    public UIViewport ViewPort;
    public Transform ModelRoot;
    public UILabel CurrentMountName;
    public UILabel NextMountName;
    public UILabel NextMountName1;
    public UILabel AttrDesc;      //属性描述
    public UILabel AttrValue;     //属性值
    public UILabel NextAttrValue; //下一阶坐骑属性值
    public UILabel NextDamage;
    public GameObject ObjSpellIcon;
    public UISprite SpellIcon;
    public UILabel SpellDesc;
    public UILabel SpellName;
    /// <summary>
    /// Holds the model made by CreateModel; it is set back to null after each hide.
    /// </summary>
    GameObject model = null;

    protected override void OnCreatePanel()
	{      
        // The viewport renders through the UI camera, so this must be set before the panel is
        // shown.
        ViewPort.sourceCamera = GameUI.UICamera;
        ViewPort.enabled = true;
	}	

	protected override void OnDestroyPanel()
	{
        // Destroying the panel reuses the hide cleanup so the mount model is not left in the
        // scene.
        OnHidePanel();
	}

	protected override void OnShowPanel()
	{
        MountInfoUpdate();
        CreateModel();
    }

	protected override void OnHidePanel()
	{
        GameUITool.DestroyImmediate(model);
        model = null;
    }

    void MountInfoUpdate()
    {       
        cs_horse_data data = Game.PlayerData.m_csHorse;
        AttrDesc.text = GetAttrDesc(dbc.m_Table, data);
        AttrValue.text = GetAttrValueDesc(dbc.m_Table, data);
        // A nonzero next grade id selects the comparison layout; zero hides the next-grade labels,
        // damage and spell icon.
        if (data.m_u32NextGradID > 0)
        {
            CurrentMountName.text = dbc.m_Table.GetHorseName(data.m_u32NextGradID);
            // The bracketed suffix is the tips name for the next grade, looked up through
            // GetTipIdNext.
            NextMountName.text = "->" + dbc.m_Table.GetHorseName(data.m_u32NextGradID) + "(" + dbc.m_Table.GetTipsInfoName((uint)(GetTipIdNext())) + ")";
            NextMountName.gameObject.SetActive(true);
            NextMountName1.text = dbc.m_Table.GetHorseName(data.m_u32ID) + "(" + dbc.m_Table.GetTipsInfoName((uint)(GetTipId())) + ")";
            NextAttrValue.text = GetNextAttrValueDesc(dbc.m_Table, data);
            // Next damage appears as "->min-max", e.g. min 10 and max 20 give "->10-20"; it sits
            // beside the damage row that NextAttrValue leaves blank.
            NextDamage.text = "->" + data.m_pNextGradBattleAttr[(int)CsBattleAttrEnum.A_MIN_DMG]
            + "-" + data.m_pNextGradBattleAttr[(int)CsBattleAttrEnum.A_MAX_DMG];

            cs_passive_skill_data[] skillDatas = data.m_pcsPassiveSkill;
            for (int index = 0; index < skillDatas.Length; ++index)
            {
                // Only the first passive skill whose state is 2 is shown; if none matches, the
                // spell widgets keep whatever they showed before.
                if (skillDatas[index].m_i32State == 2)
                {
                    InitSpellDetail(skillDatas[index]);
                    break;
                }
            }
        }
        else
        {
            CurrentMountName.text = dbc.m_Table.GetHorseName(data.m_u32ID);
            NextMountName.gameObject.SetActive(false);
            NextMountName1.text = dbc.m_Table.GetHorseName(data.m_u32ID) + "(" + dbc.m_Table.GetTipsInfoName((uint)(GetTipId())) + ")";

            ObjSpellIcon.SetActive(false);
            NextAttrValue.gameObject.SetActive(false);
            NextDamage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds the skill text by interleaving up to four table fragments with up to three effect
    /// values. A fragment equal to "NULL" is skipped, and value i is appended only when
    /// m_i32EffectNum is greater than i.
    /// </summary>
    void InitSpellDetail(cs_passive_skill_data spellData)
    {
        SpellIcon.spriteName = dbc.m_Table.GetPassiveSkillIcon(spellData.m_u32Id);
        SpellName.text = dbc.m_Table.GetPassiveSkillName(spellData.m_u32Id);
        uint value;
        string descText = string.Empty;
        string temp = dbc.m_Table.GetPassiveSkillDesc(spellData.m_u32Id);
        if ("NULL" != temp)
        {
            descText = temp;
        }
        if (spellData.m_i32EffectNum > 0)
        {
            value = spellData.m_pi32EffectValue[0];
            // Values above 1000 use integer division by 1000, so 2500 shows "2", 800 shows "800"
            // and exactly 1000 stays "1000".
            descText += (value > 1000) ? (value / 1000).ToString() : value.ToString();
        }

        temp = dbc.m_Table.GetPassiveSkillDesc2(spellData.m_u32Id);
        if ("NULL" != temp)
        {
            descText += temp;
        }
        if (spellData.m_i32EffectNum > 1)
        {
            value = spellData.m_pi32EffectValue[1];
            descText += (value > 1000) ? (value / 1000).ToString() : value.ToString();
        }

        temp = dbc.m_Table.GetPassiveSkillDesc3(spellData.m_u32Id);
        if ("NULL" != temp)
        {
            descText += temp;
        }
        if (spellData.m_i32EffectNum > 2)
        {
            value = spellData.m_pi32EffectValue[2];
            descText += (value > 1000) ? (value / 1000).ToString() : value.ToString();
        }

        temp = dbc.m_Table.GetPassiveSkillDesc4(spellData.m_u32Id);
        if ("NULL" != temp)
        {
            descText += temp;
        }
        SpellDesc.text = descText;
    }

    void CreateModel()
    {
        // The previous model is removed first so repeated shows do not stack models under
        // ModelRoot.
        GameUITool.DestroyImmediate(model);

        // The next grade's mount is previewed when one exists; an id of zero falls back to the
        // current mount.
        uint mountId = Game.PlayerData.m_csHorse.m_u32NextGradID;
        if (mountId == 0)
        {
            mountId = Game.PlayerData.m_csHorse.m_u32ID;
        }
        model = GameUITool.CreateMountModel(ModelRoot,dbc.m_Table.GetHorsePrefabSubName(mountId));
        // The idle clip is set to loop so the preview keeps animating after one pass.
        model.animation.Play("d_idle");
        model.animation["d_idle"].wrapMode = WrapMode.Loop;
    }

    /// <summary>
    /// Maps the current grade 1 to 10 onto tips ids 15 to 24 (grade plus 14), e.g. grade 3 gives
    /// 17; any other grade returns 0.
    /// </summary>
    int GetTipId()
    {
        int tipId = 0;
        if (Game.PlayerData.m_csHorse.m_i32Grad == 1)
        {
            tipId = 15;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 2)
        {
            tipId = 16;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 3)
        {
            tipId = 17;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 4)
        {
            tipId = 18;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 5)
        {
            tipId = 19;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 6)
        {
            tipId = 20;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 7)
        {
            tipId = 21;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 8)
        {
            tipId = 22;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 9)
        {
            tipId = 23;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 10)
        {
            tipId = 24;
        }
        return tipId;
    }

    /// <summary>
    /// Same mapping as GetTipId but reads the next grade, e.g. next grade 10 gives 24.
    /// </summary>
    int GetTipIdNext()
    {
        int tipId = 0;
        if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 1)
        {
            tipId = 15;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 2)
        {
            tipId = 16;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 3)
        {
            tipId = 17;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 4)
        {
            tipId = 18;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 5)
        {
            tipId = 19;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 6)
        {
            tipId = 20;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 7)
        {
            tipId = 21;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 8)
        {
            tipId = 22;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 9)
        {
            tipId = 23;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 10)
        {
            tipId = 24;
        }
        return tipId;
    }

    /// <summary>
    /// 战马属性名
    /// </summary>
    string GetAttrDesc(cs_table tabel, cs_horse_data mountData)
    {
        int[] datas = mountData.m_pBattleAttr;
        // The column starts with header text, then adds one named row per attribute from A_STR to
        // A_AGI, stopping early if the array is shorter, and ends with closing text;
        // GetAttrValueDesc emits rows in the same order.
        string desc = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_power_damage);
        for (uint sz = (uint)(CsBattleAttrEnum.A_STR); sz < datas.Length && sz <= (uint)(CsBattleAttrEnum.A_AGI); ++sz)
        {
            desc += "\n" + tabel.GetNameBattleAttrAreaName(sz) + ":";
        }
        desc += Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_spell_max_lv);
        return desc;
    }

    string GetAttrValueDesc(cs_table tabel, cs_horse_data mountData)
    {
        int[] datas = mountData.m_pBattleAttr;        
        // The first rows are element attack and damage as "min-max"; the trailing newline plus
        // each row's leading newline leave one blank line before the attributes.
        string attr = datas[(int)CsBattleAttrEnum.A_ELE_ATK] + "\n" + datas[(int)CsBattleAttrEnum.A_MIN_DMG]
            + "-" + datas[(int)CsBattleAttrEnum.A_MAX_DMG] + "\n";
        for (uint sz = (uint)(CsBattleAttrEnum.A_STR); sz < datas.Length && sz <= (uint)(CsBattleAttrEnum.A_AGI); ++sz)
        {
            // Attributes flagged as probabilities in the table get a "%" suffix, e.g. 15 shows
            // "15%".
            if (1 == tabel.GetNameBattleAttrIsProb(sz))
            {
                attr += "\n" + datas[sz] + "%";
            }
            else
            {
                attr += "\n" + datas[sz];
            }
        }
        // Fight duration is divided by 1000 with integer division, e.g. 45500 shows 45.
        attr += "\n" + mountData.m_i32SkillLevelupLimit + "\n"
            + mountData.m_i32FightDuration / 1000;
        return attr;
    }

    /// <summary>
    /// 下一阶战马属性
    /// </summary>
    string GetNextAttrValueDesc(cs_table tabel, cs_horse_data mountData)
    {
        int[] datas = mountData.m_pNextGradBattleAttr;
        // The two newlines skip the damage row, which NextDamage fills, so the later rows stay
        // aligned with the current-value column.
        string attr = "->" + datas[(int)CsBattleAttrEnum.A_ELE_ATK] + "\n\n";

        for (uint sz = (uint)(CsBattleAttrEnum.A_STR); sz < datas.Length && sz <= (uint)(CsBattleAttrEnum.A_AGI); ++sz)
        {
            if (1 == tabel.GetNameBattleAttrIsProb(sz))
            {
                attr += "\n->" + datas[sz] + "%";
            }
            else
            {
                attr += "\n->" + datas[sz];
            }
        }
        // The tail mirrors GetAttrValueDesc using the next-grade skill limit and duration, with
        // the same integer division by 1000.
        attr += "\n->" + mountData.m_i32NextGradSkillLevelupLimit + "\n->"
            + mountData.m_i32NextGradFightDuration / 1000;
        return attr;
    }

    public void SpellIconClick()
    {
        // Opens the spell list panel by its registered name.
        GameUI.OpenPanel("horse_spell_list");
    }

    public void CloseClick()
    {        
        GameUI.CloseCurrent();
    }
}
