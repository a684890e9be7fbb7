/*
 * Fills a detail panel for one equipment item: a color-prefixed name, a god-seal sprite, level and
 * combat-power lines, per-attribute text and a 3D model built through Model. ShowEquipDetail reads
 * the item passed in. ShowEquipPreview reads the evolution answer stored in Game.PlayerData.
 * ShowEvolveEquipDetail combines the two: when the evolution answer carries material attributes,
 * it splits the item's stats into a base part (Attr) and a green growth column (NextAttr). The
 * remaining public methods forward model, effect and emission work to Model, so Model must be
 * assigned before any of them run.
 */
using UnityEngine;

public class ItemDetail : MonoBehaviour
{
    public UISprite DeitySeal;
    public UILabel Name;
    public UILabel Attr;
    public UILabel NextAttr;

    public UILabel RunestoneName;
    public UILabel RunestoneAttr;
    public UISprite RunestoneIcon;
    public UISprite CultivateMark;

    public GameModel Model;

    public void Remove()
    {
        Model.Remove();
    }

    public void DestroyEffect()
    {
        Model.DestroyEffect();
    }

    public void CreateEffect(string effectName, string soundName)
    {
        Model.CreateEffect("evolution", "EquipEvolution");
    }

    public void ShowEquipAttrEmission(int[] preAttrInfo, int[] curAttrInfo)
    {
        // The prompt is placed at the localPosition of the model's grandparent transform, so the
        // model needs at least two ancestors.
        UI.PromptUI.ShowEquipAttrEmission(preAttrInfo, curAttrInfo, Model.transform.parent.parent.localPosition);
    }

    /// <summary>
    /// Looks up the runestone's icon, color and name in the table by m_uiID, then shows the
    /// cultivate mark only when a cultivate index is set.
    /// </summary>
    void EquipInlayInfo(cs_runestone_item itemData)
    {
        cs_table tab = dbc.m_Table;

        GameUITool.SetSprite(RunestoneIcon, tab.GetRunestoneIcon(itemData.m_uiID));
        GameUITool.SetLabel(RunestoneName, StringColor.GetEquipColor((int)tab.GetRunestoneColor(itemData.m_uiID)) + tab.GetRunestoneName(itemData.m_uiID));
        GameUITool.SetLabel(RunestoneAttr, itemData.GetAttrDesc());

        if (itemData.m_u16CultivateIndex > 0)
        {
            // The mark moves down 25 units per cultivate step while x and z stay as they are:
            // index 1 gives y 15, index 2 gives -10, index 3 gives -35.
            CultivateMark.transform.localPosition = new Vector3(CultivateMark.transform.localPosition.x, 15 - (itemData.m_u16CultivateIndex - 1) * 25, CultivateMark.transform.localPosition.z);
            GameUITool.SetActive(CultivateMark, true);
        }
        else
        {
            GameUITool.SetActive(CultivateMark, false);
        }
    }

    /// <summary>
    /// m_u16RunestoneIndex is 1-based, and 0 means nothing is inlaid. Index n reads m_kItem[n-1].
    /// The icon's parent is toggled, so the whole runestone group hides together.
    /// </summary>
    void EquipInlayInfo(cs_item_data itemData)
    {
        if (itemData.m_u16RunestoneIndex > 0)
        {
            EquipInlayInfo(Game.PlayerData.m_kRunestoneItemData.m_kItem[itemData.m_u16RunestoneIndex - 1]);
            GameUITool.SetParentActive(RunestoneIcon, true);
        }
        else
        {
            GameUITool.SetParentActive(RunestoneIcon, false);
        }
    }

    public void ShowEquipDetail(cs_item_data itemData)
    {
        // The seal is shown only when the flag is exactly 1; any other value hides it.
        GameUITool.SetActive(DeitySeal, itemData.m_i32blGodSeal == 1);

        GameUITool.SetLabel(Name, StringColor.GetEquipColor((int)itemData.m_u32Color) +
            dbc.m_Table.GetEquipName(itemData.m_u32ID));

        // Attr is assembled line by line: "level/max level", then combat power, then one line per
        // battle attribute. The [ffff00] and [-] NGUI color tags wrap each value.
        string attrStr = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level,
            "[ffff00]" + itemData.m_i32Level + "/" + itemData.m_i32EquipMaxLevel) + "[-]\n";

		attrStr += Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power,
			"[ffff00]" + itemData.m_i32CombatPower) + "[-]\n";
		
        attrStr += ConvertString.GetAttrDesc(itemData.m_pBattleAttr, ": [ffff00]");
        GameUITool.SetLabel(Attr, attrStr);
		// Clears growth text that an earlier ShowEvolveEquipDetail call may have left in NextAttr.
		GameUITool.SetLabel(NextAttr, string.Empty);

        Model.CreateEquipModel(itemData.m_u32ID);
    }

    public void ShowEquipPreview(cs_item_data itemData)
    {
        // Every displayed value comes from the stored evolution answer; the itemData argument is
        // not read.
        cs_get_evolution_answer equipEvolution = Game.PlayerData.m_GetEvolutionAnswer;

        GameUITool.SetActive(DeitySeal, equipEvolution.m_i32blGodSeal == 1);

        GameUITool.SetLabel(Name, StringColor.GetEquipColor((int)equipEvolution.m_u32Color) +
            dbc.m_Table.GetEquipName(equipEvolution.m_u32ID));

        string attrStr = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level,
            "[ffff00]" + equipEvolution.m_i32Level + "/" + equipEvolution.m_i32EquipMaxLevel) + "[-]\n";
		attrStr += Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power,
			"[ffff00]" + equipEvolution.m_i32CombatPower) + "[-]\n";
        attrStr += ConvertString.GetAttrDesc(equipEvolution.m_pBattleAttr, ": [ffff00]");
        GameUITool.SetLabel(Attr, attrStr);

        Model.CreateEquipModel(equipEvolution.m_u32ID);
    }

    public void ShowEvolveEquipDetail(cs_item_data itemData)
    {
        GameUITool.SetActive(DeitySeal, itemData.m_i32blGodSeal == 1);

        GameUITool.SetLabel(Name, StringColor.GetEquipColor((int)itemData.m_u32Color) +
            dbc.m_Table.GetEquipName(itemData.m_u32ID));

        string attrStr = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level,
            "[ffff00]" + itemData.m_i32Level + "/" + itemData.m_i32EquipMaxLevel) + "[-]\n";

        string GrowStr = string.Empty;

        cs_get_evolution_answer equipEvolution = Game.PlayerData.m_GetEvolutionAnswer;

        // With material attributes, the shown combat power is the item's power minus the
        // material's combat value, e.g. 500 - 120 = 380. GetAttrDifference fills both the base
        // attribute text and GrowStr.
        if (equipEvolution.HasMaterialAttr)
        {
            attrStr += Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power,
            "[ffff00]" + 
            (itemData.m_i32CombatPower - equipEvolution.m_pMaterialBattleAttr[(int)cs_table.ATTR_NAME.ATTR_COMBAT])) + "[-]\n";

            string AttrDesc;
            ConvertString.GetAttrDifference(itemData.m_pBattleAttr, ": [ffff00]"
                , equipEvolution.m_pMaterialBattleAttr, out AttrDesc, out GrowStr);
            attrStr += AttrDesc;

            // GrowStr starts with a newline so its first row stays empty next to the level line.
            // The second row is either blank (no combat gain) or "+N", for example "+120", sitting
            // next to the combat-power line.
            if (equipEvolution.m_pMaterialBattleAttr[(int)cs_table.ATTR_NAME.ATTR_COMBAT] == 0)
            {
                GrowStr = "[00ff00]\n\n" + GrowStr;
            }
            else
            {
                GrowStr = "[00ff00]\n+" + equipEvolution.m_pMaterialBattleAttr[(int)cs_table.ATTR_NAME.ATTR_COMBAT]
                    + "\n" + GrowStr;
            }
        }
        else
        {
            // Without material attributes the full stats are shown and GrowStr stays empty, which
            // clears NextAttr.
            attrStr += Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power,
			    "[ffff00]" + itemData.m_i32CombatPower) + "[-]\n";
            attrStr += ConvertString.GetAttrDesc(itemData.m_pBattleAttr, ": [ffff00]");
        }
        GameUITool.SetLabel(Attr, attrStr);

        GameUITool.SetLabel(NextAttr, GrowStr);
        Model.CreateEquipModel(itemData.m_u32ID);
    }
}
