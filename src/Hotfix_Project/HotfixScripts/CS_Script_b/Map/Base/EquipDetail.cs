/*
 * Fills one detail panel for an equipment item, a runestone or a soul item: name, level, combat
 * power and attribute labels, plus a 3D model and shine effect parented under this object for a
 * UIViewport camera. Each Show method clears or overwrites the labels from an item record and the
 * dbc table, then rebuilds the model and effect. The equipment paths store the item in itemData,
 * which UpdateEquipUpgradeInfo, EquipDetailPanel and the inlay corner read later, so one of those
 * paths must run first. Upgrade previews compare that item with the evolution answer in
 * Game.PlayerData and append green "+difference" text. Model and effect are single owned
 * instances: every model or effect rebuild destroys the previous one before creating the next, and
 * Clear destroys both.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipDetail : MonoBehaviour {
    public GameObject godSealIco;   				//神印显示图标
    public UILabel equipNameLabel; 					//装备名字
    public UILabel levelLabel; 								//装备等级
    public UILabel fightAbilityLabel; 				//战斗力
    public UILabel weightLabel; 							//装备属性1
    public UILabel otherLabel;			 					//装备属性2
    /// <summary>
    /// Must carry a UIViewport component; every model builder fetches it, points it at the UI
    /// camera and enables it before spawning a model.
    /// </summary>
    public GameObject modelCamera;				 	//装备模型相机 
    /// <summary>
    /// The one spawned model, replaced by each Create*Model call and set to null by Clear;
    /// ShowModel and HideModel dereference it directly.
    /// </summary>
    private GameObject model; 						//装备模型
    private GameObject effect; 							//装备魔法特效
    /// <summary>
    /// Set by ShowEquipRunestoneDetail and ShowEquipEvolvePreviewDetail; UpdateEquipUpgradeInfo,
    /// EquipDetailPanel and EquipInlayInfo read it, and the first two of those dereference it
    /// without a null check.
    /// </summary>
    private cs_item_data itemData; 					//当前查看装备数据
    /// <summary>
    /// Filled by SaveAttrWarningText with NGUI colour-tagged lines, one per gain, for other code to
    /// read.
    /// </summary>
    public List<string> m_kAttributeWarningTextArray = new List<string>();

    public UILabel m_kRunestoneName; //符石名字
    public UILabel m_kRunestoneAttr; //符石属性
	public GameObject m_kCultivatedMark; //培养阶段
    public UISprite m_kRunestoneInlayed; //符石镶嵌

    /// <summary>
    /// A null item leaves the panel untouched, because ShowEquipRunestoneDetail returns early; for
    /// a non-null item the inlay corner is built there and then built again here.
    /// </summary>
    public void ShowEquipDetail(cs_item_data item, int type) {
        ShowEquipRunestoneDetail(item, type);
        if (item != null)
        {
            EquipInlayInfo();
        }
    }

    public void ShowEquipRunestoneDetail(cs_item_data item, int type) {
        if (null == item) {
            return;
        }
        // Clearing first empties labels this path never writes, such as weightLabel, and destroys
        // the old model and effect.
        Clear();
        itemData = item;
        // The god seal icon shows only when the flag is exactly 1.
        GameUITool.SetActive(godSealIco, itemData.m_i32blGodSeal == 1);
        GameUITool.SetLabel(equipNameLabel, StringColor.GetEquipColor((int)itemData.m_u32Color) + dbc.m_Table.GetEquipName(itemData.m_u32ID));
        // Level is shown as current/max in yellow inside the localized level template, e.g. level
        // 12 of 40 gives "[ffff00]12/40".
        GameUITool.SetLabel(levelLabel, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level,
            "[ffff00]" + itemData.m_i32Level + "/" + itemData.m_i32EquipMaxLevel));
        GameUITool.SetLabel(fightAbilityLabel, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power,
            "[ffff00]" + itemData.m_i32CombatPower));
        GameUITool.SetLabel(otherLabel, EquipOtherDescription(itemData.m_pBattleAttr));
        // type is passed unchanged to both the model and the effect creation.
        CreateEquipModel(itemData.m_u32ID, type);

        EquipInlayInfo();
    }

    //锁定当前装备升级后的预警信息
    public void SaveAttrWarningText(cs_item_data og_itemData) {
        // Cleared first so the list holds only the lines for this one comparison.
        m_kAttributeWarningTextArray.Clear();
        cs_get_evolution_answer attribute = Game.PlayerData.m_GetEvolutionAnswer;
        // Gain = evolution answer level minus original level, e.g. answer 15 and original 12 give
        // 3.
        int levelDiff = attribute.m_i32Level - og_itemData.m_i32Level;
        // Lines are added only when the level or the max level rises; if only the max level rises,
        // the level line shows +0.
        if (levelDiff > 0 || attribute.m_i32EquipMaxLevel > og_itemData.m_i32EquipMaxLevel) {
            m_kAttributeWarningTextArray.Add(string.Format("[00ff00]{0}+{1}", Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.MarqueeDataManager_47), levelDiff));
            if (og_itemData.m_u16RunestoneIndex > 0) {
                // Runestone indices are stored one-based, with 0 meaning nothing inlaid, so 1 is
                // subtracted to index the player's runestone array.
                cs_runestone_item kRunItem = Game.PlayerData.m_kRunestoneItemData.m_kItem[og_itemData.m_u16RunestoneIndex - 1];
                // With a runestone inlaid its combat power is added to the new value, e.g. answer
                // 500, rune 80 and original 520 give +60.
                m_kAttributeWarningTextArray.Add(string.Format("[00ff00]{0}",
                 Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power_add, (attribute.m_i32CombatPower + kRunItem.m_uiCombatPower - og_itemData.m_i32CombatPower).ToString())));
            } else {
                m_kAttributeWarningTextArray.Add(string.Format("[00ff00]{0}",
                    Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power_add, (attribute.m_i32CombatPower - og_itemData.m_i32CombatPower).ToString())));
            }
            // Index 22 is skipped, as in EquipOtherDescription; the original array is indexed by
            // the same i, so it must be at least as long as the answer's.
            for (int ii = 0; ii < attribute.m_pBattleAttr.Length; ii++) {
                if (attribute.m_pBattleAttr[ii] != 0 && ii != 22) {
                    string strAreaName = dbc.m_Table.GetNameBattleAttrAreaName(((uint)ii));
                    string strPercent = string.Empty;
                    // Attributes the table marks as probabilities (flag 1) get a percent sign
                    // after the number.
                    if (dbc.m_Table.GetNameBattleAttrIsProb(((uint)ii)) == 1) {
                        strPercent = "%";
                    }
                    string strFont = string.Empty;
                    // Only positive gains are listed; unchanged or lower attributes produce no
                    // line.
                    if (attribute.m_pBattleAttr[ii] - og_itemData.m_pBattleAttr[ii] > 0) {
                        strFont = (attribute.m_pBattleAttr[ii] - og_itemData.m_pBattleAttr[ii]) + strPercent + "[-]";
                        m_kAttributeWarningTextArray.Add("[00ff00]" + strAreaName + "+" + strFont);
                    }
                }
            }
        }
    }
    
    //如果装备类型相同，则表示正角色穿戴着,并且要预览升级后信息
    public void UpdateEquipUpgradeInfo() {
        // Compares the stored itemData with the evolution answer, so a preceding Show call that
        // set itemData is required.
        cs_get_evolution_answer attribute = Game.PlayerData.m_GetEvolutionAnswer;
        int levelDiff = attribute.m_i32Level - itemData.m_i32Level;
        // The plain values are shown when the item is already at max level or the answer's level
        // is not higher; otherwise each label gets a green suffix, e.g. 12/40 with answer level 15
        // shows "12/40 +3".
        if (itemData.m_i32Level == itemData.m_i32EquipMaxLevel || levelDiff <= 0) {
            GameUITool.SetLabel(levelLabel, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level,
               "[ffff00]" + itemData.m_i32Level + "/" + itemData.m_i32EquipMaxLevel));
            GameUITool.SetLabel(fightAbilityLabel, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power,
            "[ffff00]" + itemData.m_i32CombatPower));
            GameUITool.SetLabel(otherLabel, EquipOtherDescription(itemData.m_pBattleAttr));
        } else {
            GameUITool.SetLabel(levelLabel, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level, "[ffff00]" + itemData.m_i32Level + "/" + itemData.m_i32EquipMaxLevel + "[-][00ff00] +" + levelDiff));
            GameUITool.SetLabel(fightAbilityLabel, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power,
            "[ffff00]" + itemData.m_i32CombatPower + "[-][00ff00] +" + (attribute.m_i32CombatPower - itemData.m_i32CombatPower)));
            // The two-array overload appends each attribute's positive gain from the answer.
            GameUITool.SetLabel(otherLabel, EquipOtherDescription(itemData.m_pBattleAttr, attribute.m_pBattleAttr));
        }
    }

    /// <summary>
    /// Stores item as itemData but displays the evolution answer's values instead; it does not call
    /// Clear, so weightLabel keeps its earlier text, and the inlay corner still uses the stored
    /// item's runestone index.
    /// </summary>
    public void ShowEquipEvolvePreviewDetail(cs_item_data item, int type) {
        itemData = item;
        cs_get_evolution_answer itemAttribute = Game.PlayerData.m_GetEvolutionAnswer;
        GameUITool.SetActive(godSealIco, itemAttribute.m_i32blGodSeal == 1);
        GameUITool.SetLabel(equipNameLabel, StringColor.GetEquipColor((int)itemAttribute.m_u32Color) + dbc.m_Table.GetEquipName(itemAttribute.m_u32ID));
        GameUITool.SetLabel(levelLabel, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level,
            "[ffff00]" + itemAttribute.m_i32Level + "/" + itemAttribute.m_i32EquipMaxLevel));
        GameUITool.SetLabel(fightAbilityLabel, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power,
            "[ffff00]" + itemAttribute.m_i32CombatPower));
        GameUITool.SetLabel(otherLabel, EquipOtherDescription(itemAttribute.m_pBattleAttr));
        CreateEquipModel(itemAttribute.m_u32ID, type);

        EquipInlayInfo();
    }

    /// <summary>
    /// Builds newline-separated "name:[ffff00]value[-]" entries for every nonzero attribute except
    /// index 22, with "%" appended after the closing tag for probability attributes; returns an
    /// empty string when all are zero.
    /// </summary>
    private string EquipOtherDescription(int[] battleAttribute) {
        string otherDesc = string.Empty;
        for (int i = 0; i < battleAttribute.Length; i++) {
            if (battleAttribute[i] != 0 && i != 22) {
                // A newline is inserted only between entries, never before the first.
                if (otherDesc != string.Empty) {
                    otherDesc += "\n";
                }
                otherDesc += (dbc.m_Table.GetNameBattleAttrAreaName((uint)i) + ":" + "[ffff00]" + battleAttribute[i] + "[-]");
                if (dbc.m_Table.GetNameBattleAttrIsProb((uint)i) == 1) {
                    otherDesc += "%";
                }
            }
        }
        return otherDesc;
    }

    /// <summary>
    /// Same entries as the one-array overload, but increaseAttribute is indexed by the same i and
    /// so must be at least as long as battleAttribute.
    /// </summary>
    private string EquipOtherDescription(int[] battleAttribute, int[] increaseAttribute) {
        string otherDesc = string.Empty;
        for (int i = 0; i < battleAttribute.Length; i++) {
            if (battleAttribute[i] != 0 && i != 22) {
                if (otherDesc != string.Empty) {
                    otherDesc += "\n";
                }
                string areaName = dbc.m_Table.GetNameBattleAttrAreaName((uint)i);
                string strPercent = string.Empty;
                if (dbc.m_Table.GetNameBattleAttrIsProb((uint)i) == 1) {
                    strPercent = "%";
                }
                string strFont = string.Empty;
                // Positive gains are appended in green, e.g. value 50 and increase 65 give
                // "[00ff00] +15", with "%" for probability attributes.
                if (increaseAttribute[i] - battleAttribute[i] > 0) {
                    strFont = "[00ff00] +" + (increaseAttribute[i] - battleAttribute[i]) + strPercent + "[-]";
                }
                // Area names longer than five characters put the value on its own line under the
                // name.
                if (areaName.Length > 5) {
                    otherDesc += (areaName + ":\n" + "[ffff00]" + battleAttribute[i].ToString() + strPercent + strFont + "[-]");
                } else  {
                    otherDesc += (areaName + ":" + "[ffff00]" + battleAttribute[i].ToString() + strPercent + strFont + "[-]");
                }
            }
        }
        return otherDesc;
    }


    /// <summary>
    /// Both toggles assume a model exists; after Clear, or before any Show call, model is null.
    /// </summary>
    public void ShowModel() {
        model.SetActive(true);
    }

    public void HideModel() {
        model.SetActive(false);
    }

    private void CreateEquipModel(uint itemID, int type) {
        // The viewport source camera is reset and enabled on every rebuild, so the model renders
        // through the UI camera.
        modelCamera.GetComponent<UIViewport>().sourceCamera = GameUI.UICamera;
        modelCamera.GetComponent<UIViewport>().enabled = true;
           
        // Destroying the previous model immediately keeps at most one model under this panel.
        GameUITool.DestroyImmediate(model);
        model = GameUITool.CreateEquipModel(LevelData.CityModelRoot, itemID, type);
        // Parenting the model under this panel ties its lifetime to the panel, since Unity
        // destroys child objects with their parent.
        model.transform.parent = this.transform;

        //魔法特效
        ShowMagicEffect(dbc.m_Table.GetEquipShineType(itemID), type);
    }

    /// <summary>
    /// The effect is rebuilt on every call; creation may yield null, which leaves no effect and
    /// skips the reparenting.
    /// </summary>
    private void ShowMagicEffect(uint uiEffectType, int type) {
        GameUITool.DestroyImmediate(effect);
        effect = GameUITool.CreateItemEffect(LevelData.CityModelRoot, uiEffectType, type);
        if (null != effect) {
            effect.transform.parent = this.transform;
        }
    }

    /// <summary>
    /// Resets only the shared labels and the god seal icon; the runestone name, attribute, icon and
    /// cultivated mark are left as they were.
    /// </summary>
    public void Clear() {
        GameUITool.SetActive(godSealIco, false);
        GameUITool.SetLabel(equipNameLabel, string.Empty);
        GameUITool.SetLabel(levelLabel, string.Empty);
        GameUITool.SetLabel(fightAbilityLabel, string.Empty);
        GameUITool.SetLabel(weightLabel, string.Empty);
        GameUITool.SetLabel(otherLabel, string.Empty);
        // Destroyed objects are also set to null, so later null checks see them as gone.
        if (model != null) {
            GameUITool.DestroyImmediate(model); 
            model = null;
        }
        if (effect != null) {
            GameUITool.DestroyImmediate(effect);
            effect = null;
        }
    }

    /// <summary>
    /// Opens the equipment detail panel for the stored item with package type END and -1 for both
    /// integer arguments; does nothing when no equipment has been shown.
    /// </summary>
    public void EquipDetailPanel() { //打开装备详细界面
        if (itemData != null) {
            GameUI.OpenPanel<cs_item_data, ZM_PACKAGE_TYPE, int, int>("equip_detail", itemData, ZM_PACKAGE_TYPE.END, -1, -1);
        }
    }

    /// <summary>
    /// 穿戴符石界面 符石装条目
    /// </summary>
    public void ShowChangeRunestoneDetail(cs_runestone_item kItemData, int iCoordX)
    {
        // A null runestone leaves the panel unchanged; otherwise Clear runs first, as in the
        // equipment path.
        if (null == kItemData)
        {
            return;
        }
        Clear();
        // The main name label and m_kRunestoneName receive the same coloured runestone name.
        GameUITool.SetLabel(equipNameLabel, StringColor.GetEquipColor(
            (int)dbc.m_Table.GetRunestoneColor(kItemData.m_uiID)) + dbc.m_Table.GetRunestoneName(kItemData.m_uiID));
        if (kItemData.m_u16CultivateIndex > 0)
        {
            if (null != m_kCultivatedMark)
            {
                // The mark's y position moves 25 units down per stage: stage 1 sits at y 0, stage
                // 3 at y -50, with x and z kept.
                m_kCultivatedMark.transform.localPosition = new Vector3(m_kCultivatedMark.transform.localPosition.x, -25 * (kItemData.m_u16CultivateIndex - 1), m_kCultivatedMark.transform.localPosition.z);
            }
            GameUITool.SetActive(m_kCultivatedMark, true);
        }
        else
        {
            GameUITool.SetActive(m_kCultivatedMark, false);
        }
        GameUITool.SetLabel(m_kRunestoneName, StringColor.GetEquipColor(
            (int)dbc.m_Table.GetRunestoneColor(kItemData.m_uiID)) + dbc.m_Table.GetRunestoneName(kItemData.m_uiID));
        GameUITool.SetLabel(m_kRunestoneAttr, kItemData.GetAttrDesc());
        GameUITool.SetSprite(m_kRunestoneInlayed, dbc.m_Table.GetRunestoneIcon(kItemData.m_uiID));
        GameUITool.SetActive(m_kRunestoneInlayed, true);

        // Model and effect are built only when a model camera is assigned, and both use iCoordX as
        // their coordinate argument.
        if (null != modelCamera)
        {
            CreateRunestoneModel(kItemData.m_uiID, iCoordX);
            ShowMagicEffect(dbc.m_Table.GetRunestoneShineType(kItemData.m_uiID), iCoordX);
        }
    }

    /// <summary>
    /// 符石界面 符石列表展开项
    /// </summary>
    public void ShowRunestoneDetail(cs_runestone_item kItemData, int iCultivateIndex)
    {
        if (null == kItemData)
        {
            return;
        }
        Clear();
        GameUITool.SetLabel(equipNameLabel, StringColor.GetEquipColor(
           (int)dbc.m_Table.GetRunestoneColor(kItemData.m_uiID)) + dbc.m_Table.GetRunestoneName(kItemData.m_uiID));
        GameUITool.SetLabel(fightAbilityLabel, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power,
          "[ffff00]" + kItemData.m_uiCombatPower));
        // A negative index hides both the attribute line and the cultivated mark.
        if (iCultivateIndex < 0)
        {
            GameUITool.SetLabel(weightLabel, string.Empty);
            GameUITool.SetActive(m_kCultivatedMark, false);
        }
        else
        {
            // Attribute indices up to 10 print as plain values, higher ones with "%" inside the
            // colour tag; iCultivateIndex must lie within m_aAttrIndexs and m_aAttrValues.
            if (kItemData.m_aAttrIndexs[iCultivateIndex] <= 10)
            {
                GameUITool.SetLabel(weightLabel, dbc.m_Table.GetNameBattleAttrAreaName(kItemData.m_aAttrIndexs[iCultivateIndex]) + ":" + "[ffff00]" + kItemData.m_aAttrValues[iCultivateIndex] + "[-]");
            }
            else
            {
                GameUITool.SetLabel(weightLabel, dbc.m_Table.GetNameBattleAttrAreaName(kItemData.m_aAttrIndexs[iCultivateIndex]) + ":" + "[ffff00]" + kItemData.m_aAttrValues[iCultivateIndex] + "%[-]");
            }
            GameUITool.SetActive(m_kCultivatedMark, true);
        }

        GameUITool.SetLabel(m_kRunestoneName, StringColor.GetEquipColor(
            (int)dbc.m_Table.GetRunestoneColor(kItemData.m_uiID)) + dbc.m_Table.GetRunestoneName(kItemData.m_uiID));
        GameUITool.SetLabel(m_kRunestoneAttr, kItemData.GetAttrDesc());
        // This path always uses coordinate 0 and, unlike ShowChangeRunestoneDetail, does not check
        // modelCamera for null before use.
        CreateRunestoneModel(kItemData.m_uiID, 0);
        ShowMagicEffect(dbc.m_Table.GetRunestoneShineType(kItemData.m_uiID), 0);
    }
    
    /// <summary>
    /// Builds the runestone model from the table's prefab name and sub-name, replacing any previous
    /// model the same way as CreateEquipModel.
    /// </summary>
    private void CreateRunestoneModel(uint uiItemID, int iCoordX)
    {
        modelCamera.GetComponent<UIViewport>().sourceCamera = GameUI.UICamera;
        modelCamera.GetComponent<UIViewport>().enabled = true;

        GameUITool.DestroyImmediate(model);
        model = GameUITool.CreateItemModel(LevelData.CityModelRoot, dbc.m_Table.GetRunestonePrefabName(uiItemID), dbc.m_Table.GetRunestonePrefabSubName(uiItemID), iCoordX);
        model.transform.parent = this.transform;
    }

    /// <summary>
    /// 穿戴装备一角信息
    /// </summary>
    private void EquipInlayInfo()
    {
        // Reads the stored itemData's one-based runestone index; 0 means nothing inlaid and hides
        // the corner.
        if (itemData.m_u16RunestoneIndex > 0)
        {
            cs_runestone_item kRunItem = Game.PlayerData.m_kRunestoneItemData.m_kItem[itemData.m_u16RunestoneIndex - 1];
            EquipInlayInfo(kRunItem);
        }
        else
        {
            // Hiding the attribute label's parent hides the whole corner block, not only the
            // label.
            GameUITool.SetParentActive(m_kRunestoneAttr, false);
            GameUITool.SetActive(m_kRunestoneInlayed, false);
        }
    }

    private void EquipInlayInfo(cs_runestone_item kItemData)
    {
        GameUITool.SetLabel(m_kRunestoneName, StringColor.GetEquipColor(
                    (int)dbc.m_Table.GetRunestoneColor(kItemData.m_uiID)) + dbc.m_Table.GetRunestoneName(kItemData.m_uiID));
        
        // The attribute text comes from the player's runestone data by index, not from kItemData,
        // so it depends on itemData matching kItemData.
        GameUITool.SetLabel(m_kRunestoneAttr, Game.PlayerData.m_kRunestoneItemData.GetAttrDesc(itemData.m_u16RunestoneIndex - 1));
        if (kItemData.m_u16CultivateIndex > 0)
        {
            if (null != m_kCultivatedMark)
            {
                // This layout starts at y 15 and drops 25 per stage: stage 1 at 15, stage 2 at
                // -10, stage 3 at -35.
                m_kCultivatedMark.transform.localPosition = new Vector3(m_kCultivatedMark.transform.localPosition.x, 15f - (kItemData.m_u16CultivateIndex - 1f) * 25f, m_kCultivatedMark.transform.localPosition.z);
            }
            GameUITool.SetActive(m_kCultivatedMark, true);
        }
        else
        {
            GameUITool.SetActive(m_kCultivatedMark, false);
        }
        GameUITool.SetParentActive(m_kRunestoneAttr, true);
        GameUITool.SetSprite(m_kRunestoneInlayed, dbc.m_Table.GetRunestoneIcon(kItemData.m_uiID));
        GameUITool.SetActive(m_kRunestoneInlayed, true);
    }

    /// <summary>
    /// Does not set itemData, so EquipDetailPanel and UpdateEquipUpgradeInfo still refer to the
    /// last equipment shown.
    /// </summary>
    public void ShowSoulDetail(cs_fabao_data soulItem, int coordX) {
        if (null == soulItem) {
            return;
        }
        Clear();
        cs_table m_cDBC = dbc.m_Table;
        GameUITool.SetLabel(levelLabel, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level,
            "[ffff00]" + soulItem.m_i32Level + "/" + soulItem.m_i32MaxLevel));
        GameUITool.SetLabel(fightAbilityLabel, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power,
            "[ffff00]" + soulItem.m_i32CombatPower));
        // Soul attributes are formatted by ConvertString.GetAttrDesc with ":[ffff00]" as
        // separator, not by EquipOtherDescription.
        GameUITool.SetLabel(otherLabel, ConvertString.GetAttrDesc(soulItem.m_pBattleAttr, ":[ffff00]"));
        GameUITool.SetLabel(equipNameLabel, StringColor.GetEquipColor((int)m_cDBC.GetSoulItemColor(soulItem.m_u32ID)) + m_cDBC.GetSoulItemName(soulItem.m_u32ID));
        CreateSoulItemModel(soulItem.m_u32ID, coordX);
        ShowMagicEffect(m_cDBC.GetSoulItemShineType(soulItem.m_u32ID), coordX);    
    }

    /// <summary>
    /// Same comparison as UpdateEquipUpgradeInfo, but against the soul item passed in, e.g. level 5
    /// of 10 with answer level 7 shows "5/10 +2".
    /// </summary>
    public void SoulUpgradePreview(cs_fabao_data soulItem) {
        cs_get_evolution_answer attribute = Game.PlayerData.m_GetEvolutionAnswer;
        int levelDiff = attribute.m_i32Level - soulItem.m_i32Level;
        if (soulItem.m_i32Level == soulItem.m_i32MaxLevel || levelDiff <= 0) {
            GameUITool.SetLabel(levelLabel, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level,
               "[ffff00]" + soulItem.m_i32Level + "/" + soulItem.m_i32MaxLevel));
            GameUITool.SetLabel(fightAbilityLabel, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power,
            "[ffff00]" + soulItem.m_i32CombatPower));
            GameUITool.SetLabel(otherLabel, EquipOtherDescription(soulItem.m_pBattleAttr));
        } else {
            GameUITool.SetLabel(levelLabel, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level, "[ffff00]" + soulItem.m_i32Level + "/" + soulItem.m_i32MaxLevel + "[-][00ff00] +" + levelDiff));
            GameUITool.SetLabel(fightAbilityLabel, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power,
            "[ffff00]" + soulItem.m_i32CombatPower + "[-][00ff00] +" + (attribute.m_i32CombatPower - soulItem.m_i32CombatPower)));
            GameUITool.SetLabel(otherLabel, EquipOtherDescription(soulItem.m_pBattleAttr, attribute.m_pBattleAttr));
        }
    }

    /// <summary>
    /// model is set to null right after destroying it, so a failed prefab load leaves no model
    /// rather than a destroyed one.
    /// </summary>
    private void CreateSoulItemModel(uint itemID, int coordX) {
        modelCamera.GetComponent<UIViewport>().sourceCamera = GameUI.UICamera;
        modelCamera.GetComponent<UIViewport>().enabled = true;

        GameUITool.DestroyImmediate(model);
        model = null;
        // The prefab is loaded from the UI bundle under the SoulItemModel folder by the table's
        // prefab name.
        Object obj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/SoulItemModel/", dbc.m_Table.GetSoulItemPrefabName(itemID));
        if (null != obj) {
            model = Object.Instantiate(obj) as GameObject;
        }
        if (null != model) {
            // The model is placed first under CityModelRoot at (coordX, 0, 0.5) with unit scale;
            // assigning transform.parent keeps the world transform, so that placement survives the
            // move under this panel.
            model.transform.parent = LevelData.CityModelRoot;
            model.transform.localPosition = new Vector3(coordX, 0, 0.5f);
            model.transform.localScale = Vector3.one;
            model.transform.parent = this.transform;
        }
    }
}
