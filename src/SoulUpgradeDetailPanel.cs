/*
 * Drives the upgrade screen for one equipped soul item, whose slot in
 * Game.PlayerData.m_MainChar.m_pFabao arrives through the OpenPanel event before the panel is
 * shown. Selected materials are kept as indexes into the separate Game.PlayerData.m_pFabao array
 * in materialIndexs, filled by auto-selection here or by the material panel, which is handed this
 * same list object. Each time the selection changes, the six icons and the experience labels are
 * refreshed and a preview request is sent. The GET_EQUIP_LEVEL_ANSWER handler then shows the
 * predicted result and stores the gain texts. A successful EQUIP_LEVELUP_ANSWER plays the effect,
 * clears the selection and shows those stored texts.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 法宝升级详细界面
/// </summary>
public class SoulUpgradeDetailPanel : GamePanel
{
    public UILabel UpgradeRemainExp;
    public UILabel ObatianExp;
    public UIButton BtnUpgrade;
    public UILabel BtnUpgradeName;
    public Transform ListRoot;
    /// <summary>
    /// Detail view that renders the item, its upgrade preview and the attribute-gain text list read
    /// back after an upgrade.
    /// </summary>
    public EquipDetail SoulDetail;

    /// <summary>
    /// 升级特效
    /// </summary>
    private GameObject upgradeEffect;

    /// <summary>
    /// Slot index in m_MainChar.m_pFabao, set by OnOpenPanel; every lookup of the upgraded item
    /// uses it.
    /// </summary>
    private int starPos;
    /// <summary>
    /// Fixed six icon slots, matching the largest selection GetMaterialSoul can build.
    /// </summary>
    private ItemIcons[] materials = new ItemIcons[6];
    /// <summary>
    /// Indexes into Game.PlayerData.m_pFabao, not into the equipped array that starPos indexes.
    /// </summary>
    private List<int> materialIndexs = new List<int>();

    protected override void OnCreatePanel()
    {
        RegisterEvent<int>(GameEvent.OpenPanel, OnOpenPanel);
        RegisterEvent(GameEvent.EQUIP_LEVELUP_ANSWER, OnSoulOperateUpdate);
        RegisterEvent(GameEvent.GET_EQUIP_LEVEL_ANSWER, OnSoulUpgradePreview);
        BtnUpgradeName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseSpellUpgradePanel_start_upgrade);
        // The six icons are built once here and only re-initialised afterwards by MaterialsUpdate.
        CreateMaterialIcons();
    }

    protected override void OnDestroyPanel()
    {
        SoulDetail.Clear();
        // The list is dropped here, so nothing may touch materialIndexs after the panel is
        // destroyed.
        materialIndexs = null;
        GameUITool.DestroyImmediate(upgradeEffect);
        upgradeEffect = null;
        UI.PromptUI.DestoryAttributeWarning();
        GameUITool.DestroyChildren(ListRoot);
    }

    protected override void OnShowPanel()
    {
        MaterialsUpdate();
        RemainExpUpdate();
        SoulDetail.ShowSoulDetail(Game.PlayerData.m_MainChar.m_pFabao[starPos], 0);
        GameUITool.EnableButton(BtnUpgrade, BtnUpgradeName, materialIndexs.Count > 0);
        // Asks the server for the item's state after consuming the current materials; the answer
        // comes back through OnSoulUpgradePreview.
        Game.NetworkRequest.RequestUpgradeItemTargetData(ZM_PACKAGE_TYPE.CHAR_FABAO, starPos, materialIndexs);
    }

    protected override void OnHidePanel()
    {
        SoulDetail.Clear();
        GameUITool.DestroyImmediate(upgradeEffect);
        upgradeEffect = null;
    }

    private void OnOpenPanel(int index)
    {
        starPos = index;
    }

    /// <summary>
    /// Handles the server's reply to StartUpgradeClick; error code 0 means success, anything else
    /// is only logged and the selection is kept.
    /// </summary>
    private void OnSoulOperateUpdate()
    {
        if (Game.PlayerData.m_EquipLevelupAnswer.m_i32ErrorCode == 0)
        {
            UpgradeEffect();
            // Consumed materials are cleared before the refreshes below, so the icons come back
            // empty and the gained-exp label shows 0.
            materialIndexs.Clear();
            MaterialsUpdate();
            RemainExpUpdate();
            SoulDetail.ShowSoulDetail(Game.PlayerData.m_MainChar.m_pFabao[starPos], 0);
            // Shows the gain texts stored by ShowFlyingAttributeWarning during the last preview,
            // then empties the list so they are not shown again.
            UI.PromptUI.ShowAsyncAttributeWarning(SoulDetail.GetComponent<EquipDetail>().m_kAttributeWarningTextArray.ToArray(), Vector3.zero);
            SoulDetail.GetComponent<EquipDetail>().m_kAttributeWarningTextArray.Clear();
        }
        else
        {
            Debuger.LogWarning("SoulUpgradeDetailPanel.OnSoulOperateUpdate error = " + Game.PlayerData.m_EquipLevelupAnswer.m_i32ErrorCode);
        }
        // Runs on both outcomes: after success the empty selection keeps the button disabled,
        // after a failure it re-enables the button that StartUpgradeClick turned off.
        GameUITool.EnableButton(BtnUpgrade, BtnUpgradeName, materialIndexs.Count > 0);
    }

    private void OnSoulUpgradePreview()
    {
        // Reply to RequestUpgradeItemTargetData: the detail view shows the predicted values and
        // the gain texts are prepared for the upgrade answer.
        SoulDetail.SoulUpgradePreview(Game.PlayerData.m_MainChar.m_pFabao[starPos]);
        ShowFlyingAttributeWarning(Game.PlayerData.m_MainChar.m_pFabao[starPos]);
    }

    /// <summary>
    /// 创建材料图标
    /// </summary>
    private void CreateMaterialIcons()
    {
        Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");

        for (int i = 0; i < 6; i++)
        {
            GameObject thisGo = Instantiate(prefab) as GameObject;
            thisGo.transform.parent = ListRoot;
            // Two columns and three rows: column i % 2 gives x -60 or 60, row i / 2 gives y 110, 0
            // or -110; for example i = 3 is at (60, 0).
            thisGo.transform.localPosition = new Vector3(-60 + 120 * (i % 2), 110 - 110 * (i / 2));
            thisGo.transform.localScale = Vector3.one;
            materials[i] = thisGo.GetComponent<ItemIcons>();
            // Clicking any icon, filled or empty, opens the material selection panel.
            thisGo.GetComponent<ButtonCallBack>().callBackFunction = MaterialClick;
        }
    }

    /// <summary>
    /// 剩余经验更新
    /// </summary>
    private void RemainExpUpdate()
    {
        cs_fabao_data target;
        int expMaterial = 0;
        for (int i = 0; i < materialIndexs.Count; i++)
        {
            target = Game.PlayerData.m_pFabao[materialIndexs[i]];
            // Each material is worth its own accumulated exp plus its base exp, the same sum the
            // material panel and GetMaterialSoul use.
            expMaterial += target.m_i32Exp + target.m_i32BaseExp;
        }
        ObatianExp.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_obtain_exp) + "[00ff00]" + expMaterial;

        target = Game.PlayerData.m_MainChar.m_pFabao[starPos];
        // Experience still missing to reach the maximum level; below 1 the item is treated as
        // fully levelled.
        int remainExp = target.m_i32MaxLevelExp - target.m_i32Exp;
        if (remainExp < 1)
        {
            UpgradeRemainExp.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.reached_max_level);
        }
        else
        {
            // Shows two figures, exp to the next level and exp to the maximum level; with
            // LevelUpExp 1500, MaxLevelExp 5000 and Exp 1200 that is 300 and 3800.
            UpgradeRemainExp.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.max_level_need_exp, (target.m_i32LevelUpExp - target.m_i32Exp).ToString(), remainExp.ToString());
        }
    }

    /// <summary>
    /// 强化材料更新
    /// </summary>
    private void MaterialsUpdate()
    {
        cs_fabao_data info;
        for (int i = 0; i < materials.Length; i++)
        {
            // The first materialIndexs.Count icons show the chosen materials in selection order,
            // and the rest are reset with null to appear empty.
            if (i < materialIndexs.Count)
            {
                info = Game.PlayerData.m_pFabao[materialIndexs[i]];
                materials[i].SoulItemInit(info, false, null, null, null, true);
            }
            else
            {
                materials[i].SoulItemInit(null, false, null, null, null, true);
            }
        }
    }

    /// <summary>
    /// 升级动画
    /// </summary>
    private void UpgradeEffect()
    {
        GameUITool.DestroyImmediate(upgradeEffect);
        // Any previous effect is destroyed first, so only one upgrade effect exists at a time; it
        // is spawned at the city model root and parented to the panel.
        upgradeEffect = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/Effect/", "upgrade"), LevelData.CityModelRoot.position, LevelData.CityModelRoot.rotation) as GameObject;
        upgradeEffect.transform.parent = transform;
        UI.PlaySound("EquipUpgrade");
    }

    /// <summary>
    /// 自动选取强化材料法宝
    /// </summary>
    /// <param name="soulItem">升级法宝</param>
    /// <param name="itemIndexs">材料法宝位置的列表</param>
    /// <returns>
    /// true : 得到了
    /// false : 没有可选的材料法宝
    /// </returns>
    private bool GetMaterialSoul(cs_fabao_data soulItem, List<int> itemIndexs)
    {
        // At most five entries may already be chosen, because at least one more has to be added.
        if (soulItem.m_i32Level >= soulItem.m_i32MaxLevel || itemIndexs.Count > 5)
        {
            return false;
        }
        int i;

        //计算已经选择的材料法宝能提供的经验
        int expMaterial = 0;
        for (i = 0; i < itemIndexs.Count; i++)
        {
            cs_fabao_data target = Game.PlayerData.m_pFabao[itemIndexs[i]];
            expMaterial += target.m_i32Exp + target.m_i32BaseExp;
        }
        // expMaterial now holds the experience still needed; for example MaxLevelExp 5000, Exp
        // 1200 and 800 from chosen materials leaves 3000.
        expMaterial = soulItem.m_i32MaxLevelExp - soulItem.m_i32Exp - expMaterial;
        if (expMaterial < 1)
        {
            return false;
        }

        List<ListSortObject> list = new List<ListSortObject>();
        //添加材料法宝
        for (i = 0; i < Game.PlayerData.m_pFabao.Length; i++)
        {
            cs_fabao_data target = Game.PlayerData.m_pFabao[i];
            //品质高于升级法宝或已添加，排除
            if (target == null || target.m_u32Color > Game.PlayerData.m_MainChar.m_pFabao[starPos].m_u32Color || itemIndexs.Contains(i))
            {
                continue;
            }
            //加入物品列表
            ListSortObject obj = new ListSortObject();
            obj.sortFirst = (int)target.m_u32Color;
            obj.sortSecond = target.m_i32CombatPower;
            obj.positionIndex = i;
            list.Add(obj);
        }
        if (list.Count < 1)
        {
            return false;
        }
        // Candidates are taken in the order ListSortObject.Sort returns, keyed on color first and
        // combat power second.
        list = ListSortObject.Sort(list);
        int exp = 0;
        for (i = 0; i < list.Count; i++)
        {
            // The index is added before the checks, so the list can reach six entries, and the
            // entry that ends the loop is kept even when it covers the need.
            itemIndexs.Add(list[i].positionIndex);
            if (itemIndexs.Count > 5)
            {
                break;
            }
            cs_fabao_data target = Game.PlayerData.m_pFabao[list[i].positionIndex];
            exp += target.m_i32Exp + target.m_i32BaseExp;
            // Stops once the newly added materials cover the remaining need; with need 3000, items
            // worth 2000 and 1500 stop after the second.
            if (exp >= expMaterial)
            {
                break;
            }
        }

        return true;
    }

    /// <summary>
    /// 强化材料选取响应
    /// </summary>
    private void MaterialClick(string param)
    {
        SelectMaterialClick();
    }

    /// <summary>
    /// 选择强化材料点击
    /// </summary>
    public void SelectMaterialClick()
    {
        GameUI.OpenPanel<int, List<int>>("soul_upgrade_material", starPos, materialIndexs);
    }

    /// <summary>
    /// 自动选择强化材料点击
    /// </summary>
    public void AutoSelectMaterialClick()
    {
        cs_fabao_data soulItem = Game.PlayerData.m_MainChar.m_pFabao[starPos];
        // A fully levelled item only warns; GetMaterialSoul is not consulted.
        if (soulItem.m_i32Level == soulItem.m_i32MaxLevel)
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.equip_full_level));
        }
        else if (GetMaterialSoul(soulItem, materialIndexs))
        {
            MaterialsUpdate();
            RemainExpUpdate();
            GameUITool.EnableButton(BtnUpgrade, BtnUpgradeName, materialIndexs.Count > 0);
            Game.NetworkRequest.RequestUpgradeItemTargetData(ZM_PACKAGE_TYPE.CHAR_FABAO, starPos, materialIndexs);
        }
        else
        {
            // When nothing more can be added but a selection already exists, nothing is shown and
            // the selection stays as it was.
            if (materialIndexs.Count < 1)
            {
                UI.PromptUI.ShowPopupPanel(PopupType.SoulUpgradeNorecommendMaterial);
            }
        }
    }

    /// <summary>
    /// 开始强化点击
    /// </summary>
    public void StartUpgradeClick()
    {
        cs_fabao_data soulItem = Game.PlayerData.m_MainChar.m_pFabao[starPos];
        if (soulItem.m_i32Level >= soulItem.m_i32MaxLevel)
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.soul_level_full));
            return;
        }
        if (materialIndexs.Count < 1)
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.select_materials));
            return;
        }
        // The button stays disabled until OnSoulOperateUpdate handles the answer to this request.
        GameUITool.EnableButton(BtnUpgrade, BtnUpgradeName, false);
        Game.NetworkRequest.RequestUpgradeItem(ZM_PACKAGE_TYPE.CHAR_FABAO, starPos, materialIndexs);
    }

    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }

    private void ShowFlyingAttributeWarning(cs_fabao_data soulItem)
    {
        List<string> flyingWarningList = new List<string>();
        cs_get_evolution_answer itemInfo = Game.PlayerData.m_GetEvolutionAnswer;
        // m_GetEvolutionAnswer holds the predicted values from the preview reply; the gains are
        // predicted minus current.
        int levelGap = itemInfo.m_i32Level - soulItem.m_i32Level;
        // Level, combat power and attribute gains are listed only when the level would actually
        // rise and the item is not at its maximum level.
        if ((soulItem.m_i32Level != soulItem.m_i32MaxLevel) && (levelGap > 0))
        {
            flyingWarningList.Add("[00ff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level, "+" + levelGap));
            flyingWarningList.Add("[00ff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, "+" + (itemInfo.m_i32CombatPower - soulItem.m_i32CombatPower)));
            string attr = string.Empty;
            for (int i = 0; i < soulItem.m_pBattleAttr.Length; i++)
            {
                // Only attributes the item already has (non-zero) are compared, and index 22 is
                // skipped.
                if (soulItem.m_pBattleAttr[i] != 0 && i != 22)
                {
                    if (attr != string.Empty)
                        attr = attr + "\n";

                    string attrName = dbc.m_Table.GetNameBattleAttrAreaName((uint)i);
                    string percent = string.Empty;
                    // The table marks percentage attributes, which get a "%" suffix after the
                    // gain.
                    if (dbc.m_Table.GetNameBattleAttrIsProb((uint)i) == 1u)
                    {
                        percent = "%";
                    }

                    string retString = string.Empty;
                    // Only positive differences become gain lines; equal or lower values are left
                    // out.
                    if ((itemInfo.m_pBattleAttr[i] - soulItem.m_pBattleAttr[i]) > 0)
                    {
                        retString = "[00ff00]" + attrName + " +" + (itemInfo.m_pBattleAttr[i] - soulItem.m_pBattleAttr[i]) + percent + "[-]";
                        flyingWarningList.Add(retString);
                    }
                }
            }

        }
        if (flyingWarningList.Count > 0)
        {
            // The list is replaced only when it has entries; otherwise whatever EquipDetail
            // already holds stays in place.
            SoulDetail.GetComponent<EquipDetail>().m_kAttributeWarningTextArray = flyingWarningList;
        }
    }
}
