/*
 * Shows an equipment piece's upgrade view: up to four material slots, the exp and coin cost of the
 * chosen materials, and a button that sends the upgrade request. The piece is looked up again each
 * time from bagType and equipIndex, which OnOpenPanel sets: the character's equip array for
 * CHAR_EQUIP, otherwise the bag item array. materialIndexs maps a material table key to its chosen
 * count; it is filled once on create, and counts change through slot taps, press-and-hold in
 * Update, and the material picker panel, which receives the same dictionary. A swipe or a
 * successful upgrade clears the counts. Server answers arrive as events: a preview answer
 * refreshes the detail and its attribute text, and an upgrade answer plays an effect, clears the
 * counts and redraws.
 */
using UnityEngine;
using System.Collections.Generic;

///<summary>
///装备强化详情面板。
///</summary>
public class PanelUpgradeDetail : GamePanel
{
    public UILabel myCoinLabel = null;
    public UILabel LabelRmb = null;

    /// <summary>
    /// Per-slot count label and selected mark, indexed by slot number.
    /// </summary>
    public UILabel[] SelectedCounts = new UILabel[4];
    public UnityEngine.GameObject[] SelectedMarks = new UnityEngine.GameObject[4];
    public UnityEngine.GameObject equipDetail = null;
    public UILabel coinCostLabel = null;
    public UILabel expGetLabel = null;
    public UILabel expNeedLabel = null;
    public UILabel upgradeLabel = null;
    public UIButton upgradeButton;
    public UnityEngine.GameObject selectEatEquipBtn = null;
    public UnityEngine.GameObject btConfirmBtn = null;

    public UnityEngine.GameObject btBack = null;
    public UnityEngine.GameObject m_kBtnEvolve = null;//进化按钮
    public UnityEngine.Transform ListRoot = null;
    /// <summary>
    /// Slot icons; only as many are built as materialIndexs has keys, and the rest stay null.
    /// </summary>
    private ItemIcons[] materials = new ItemIcons[4];
    private ItemIcons mItemIcon = null;
    private UnityEngine.GameObject upgradeEffect = null;
    private cs_gestures gestures = new cs_gestures();
    /// <summary>
    /// Number of move frames the pointer has stayed pressed on the same slot.
    /// </summary>
    private int holdTime;
    /// <summary>
    /// Set to holdTime when a preview answer arrives; GestureHandle waits for it to be above 0
    /// before repeating a pick.
    /// </summary>
    private int comeTime;
    /// <summary>
    /// Material key under the pressed pointer, or -1 when no slot is held.
    /// </summary>
    private int holdIndex = -1;
    private cs_common_cache m_kCommonCache = null;
    /// <summary>
    /// Material table key mapped to the chosen count.
    /// </summary>
    Dictionary<int, int> materialIndexs = new Dictionary<int, int>();

    private ZM_PACKAGE_TYPE bagType;
    private int equipIndex;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            gestures.Began();
        }
        else if (Input.GetMouseButton(0))
        {
            gestures.Moved();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            gestures.Ended();
        }
        else
        {
            // Frames with no mouse-button activity return early, so hold counting only advances
            // while pressed.
            return;
        }
        GestureHandle();
    }

    protected override void OnCreatePanel()
    {
        RegisterEvent<ZM_PACKAGE_TYPE, int>(GameEvent.OpenPanel, OnOpenPanel);
        RegisterEvent(GameEvent.ROLE_ATTR, OnPlayerAttrUpdate);
        RegisterEvent(GameEvent.EQUIP_LEVELUP_ANSWER, OnEquipUpgradeUpdate);
        RegisterEvent(GameEvent.GET_EQUIP_LEVEL_ANSWER, OnEquipPreviewUpdate);
        RegisterEvent(GameEvent.EquipMaterialUpdate, OnUpdateMaterials);
        upgradeLabel.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.HorseSpellUpgradePanel_start_upgrade);
        // InitMaterial must run first, because CreateMaterialIcons builds one slot per key it
        // adds.
        InitMaterial();
        CreateMaterialIcons();
    }

    protected override void OnDestroyPanel()
    {
        equipDetail.GetComponent<EquipDetail>().Clear();
        materialIndexs = null;
        GameUITool.DestroyImmediate(upgradeEffect);
        upgradeEffect = null;
        GameUITool.DestroyChildren(ListRoot);
        GameUITool.Destroy(mItemIcon.gameObject);
        mItemIcon = null;
    }

    protected override void OnShowPanel()
    {
        OnPlayerAttrUpdate();
        UpdatePreviewInfo();
        ShowEquipDetail();
        // Slots are redrawn from the current counts, which may have been changed by the material
        // picker panel.
        OnUpdateMaterials();
        UI.PromptUI.DestoryAttributeWarning();
        GameUITool.EnableButton(upgradeButton, upgradeLabel, HasMaterial());
    }

    protected override void OnHidePanel()
    {
        equipDetail.GetComponent<EquipDetail>().Clear();
        GameUITool.DestroyImmediate(upgradeEffect);
        upgradeEffect = null;
    }

    private void OnOpenPanel(ZM_PACKAGE_TYPE type, int index)
    {
        bagType = type;
        equipIndex = index;
    }

    private void OnEquipUpgradeUpdate()
    {
        if (Game.PlayerData.m_EquipLevelupAnswer.m_i32ErrorCode == 0)
        {
            // Any earlier effect is destroyed so only one plays. The counts are cleared before
            // UpdatePreviewInfo so the preview shows zero gained exp.
            GameUITool.DestroyImmediate(upgradeEffect);
            upgradeEffect = Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/Effect/", "upgrade") as GameObject, LevelData.CityModelRoot.position, LevelData.CityModelRoot.rotation) as GameObject;
            upgradeEffect.transform.parent = transform;
            UI.PlaySound("EquipUpgrade");
            ClearMaterial();
            UpdatePreviewInfo();
            ShowEquipDetail();
            // Attribute popup is placed 250 units left of the model camera's parent.
            Vector3 posiition = new Vector3(equipDetail.GetComponent<EquipDetail>().modelCamera.transform.parent.localPosition.x - 250, equipDetail.GetComponent<EquipDetail>().modelCamera.transform.parent.localPosition.y, equipDetail.GetComponent<EquipDetail>().modelCamera.transform.parent.localPosition.z);
            UI.PromptUI.ShowAsyncAttributeWarning(equipDetail.GetComponent<EquipDetail>().m_kAttributeWarningTextArray.ToArray(), posiition);
        }
        else
        {
            Debuger.LogWarning("PanelUpgradeDetail.OnEquipUpgradeUpdate error = " + Game.PlayerData.m_EquipLevelupAnswer.m_i32ErrorCode);
        }
        // Runs on both success and error; after a success the counts are cleared, so the button
        // ends up disabled.
        GameUITool.EnableButton(upgradeButton, upgradeLabel, HasMaterial());
    }

    private void OnEquipPreviewUpdate()
    {
        // Marks that the preview for the last pick has arrived, which lets a held press add
        // another one.
        comeTime = holdTime;
        equipDetail.GetComponent<EquipDetail>().UpdateEquipUpgradeInfo();
        cs_item_data pItemData = bagType == ZM_PACKAGE_TYPE.CHAR_EQUIP? Game.PlayerData.m_MainChar.m_pEquip[equipIndex] : Game.PlayerData.m_pItem[equipIndex];
        equipDetail.GetComponent<EquipDetail>().SaveAttrWarningText(pItemData);
    }

    private void OnPlayerAttrUpdate()
    {
        myCoinLabel.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.coins, ConvertString.FormatValueShort(Game.PlayerData.m_u32Money));
        LabelRmb.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.ingot, ConvertString.FormatValueShort((uint)Game.PlayerData.m_i32RMB));
    }

    /// <summary>
    /// The first icon shows the equipment itself; its collider is removed so it takes no taps.
    /// Slots stack 100 units apart from y 95, so slot 0 sits at 95 and slot 1 at -5. Each slot's
    /// collider is widened and moved left so the name label is tappable too.
    /// </summary>
    private void CreateMaterialIcons()
    {
        Object obj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
        GameObject icon = Object.Instantiate(obj) as GameObject;
        icon.transform.parent = transform;
        icon.transform.localPosition = new Vector3(-400f, 212f);
        icon.transform.localScale = Vector3.one;
        GameUITool.Destroy(icon.GetComponent<BoxCollider>());
        mItemIcon = icon.GetComponent<ItemIcons>();
        mItemIcon.Name.fontSize = 24;
        mItemIcon.Name.pivot = UIWidget.Pivot.Left;
        mItemIcon.Name.transform.localPosition = new Vector3(50f, 20f);
        for (int i = 0; i < materials.Length; i++)
        {
            if (i >= materialIndexs.Count)
            {
                continue;
            }
            icon = Object.Instantiate(obj) as GameObject;
            icon.name = "Material" + i;
            icon.transform.parent = ListRoot;
            icon.transform.localPosition = new Vector3(68f, 95 - 100 * i);
            icon.transform.localScale = Vector3.one;
            BoxCollider collider = icon.GetComponent<BoxCollider>();
            collider.size = new Vector3(240f, 98f);
            collider.center = new Vector3(-68f, 0f, -1f);
            materials[i] = icon.GetComponent<ItemIcons>();
            materials[i].Name.fontSize = 22;
            materials[i].Name.pivot = UIWidget.Pivot.TopRight;
            materials[i].Name.transform.localPosition = new Vector3(-50f, 40f);
            materials[i].Name.overflowMethod = UILabel.Overflow.ShrinkContent;
            materials[i].Name.SetDimensions(152, 90);
            // Slot 1 gets a newbie mount target.
            if (i == 1)
            {
                NewbieMountGameObject mountComponent =  icon.AddComponent<NewbieMountGameObject>();
                mountComponent.mMountTarget = NewbieMountTargets.equip_upgrade_button_auto_select;
            }
        }
    }

    private void ShowEquipDetail()
    {
        cs_item_data pItemData = bagType == ZM_PACKAGE_TYPE.CHAR_EQUIP? Game.PlayerData.m_MainChar.m_pEquip[equipIndex] : Game.PlayerData.m_pItem[equipIndex];
        equipDetail.GetComponent<EquipDetail>().ShowEquipDetail(pItemData, 0);
        mItemIcon.ItemInit(pItemData, true, 0, null, null, null, false);
    }

    public void SelectMaterial()
    {
        GameUI.OpenPanel<ZM_PACKAGE_TYPE, int, Dictionary<int, int>>("equip_upgrade_material", bagType, equipIndex, materialIndexs);
    }

    void OnUpdateMaterials()
    {
        int i = 0;
        // Slots are filled in the dictionary's enumeration order. The button parameter is the
        // material key, and the label reads chosen/count, such as "2/7", using
        // GetEquipMaterialCount.
        foreach (KeyValuePair<int, int> kvp in materialIndexs)
        {
            ButtonCallBack btn = materials[i].GetComponent<ButtonCallBack>();
            btn.parameter = kvp.Key.ToString();
            btn.callBackFunction = MaterialSelectClick;
            int num = dbc.m_Table.GetEquipMaterialCount((uint)kvp.Key);
            materials[i].EquipMaterialInit((uint)kvp.Key, true, true, (uint)num);
            SelectedCounts[i].text = kvp.Value + "/" + num;
            i++;
        }
    }

    private bool CanPurchaseSoulWater()
    {
        cs_item_data pItemData = bagType == ZM_PACKAGE_TYPE.CHAR_EQUIP? Game.PlayerData.m_MainChar.m_pEquip[equipIndex] : Game.PlayerData.m_pItem[equipIndex];
        uint exp = ExpGot();
        int levelExpNeed = pItemData.m_i32MaxLevelExp - pItemData.m_i32Exp;
        // True only while the piece still needs exp and the chosen exp falls short of it.
        if (levelExpNeed > 0 && exp < levelExpNeed)
        {
            return true;
        }
        return false;
    }

    public void UpdatePreviewInfo()
    {
        cs_item_data pItemData = bagType == ZM_PACKAGE_TYPE.CHAR_EQUIP? Game.PlayerData.m_MainChar.m_pEquip[equipIndex] : Game.PlayerData.m_pItem[equipIndex];
        uint exp = ExpGot();
        expGetLabel.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_obtain_exp) + "[00ff00]" + exp;
        // levelExpNeed is the exp left to max level; below 1 the piece is at max level.
        int levelExpNeed = pItemData.m_i32MaxLevelExp - pItemData.m_i32Exp;
        expNeedLabel.text = levelExpNeed < 1 ? LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.reached_max_level) : LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.max_level_need_exp, (pItemData.m_i32CurrLevelExp - pItemData.m_i32Exp).ToString(), levelExpNeed.ToString());
        // Coins are charged only on exp that fits. Example: need 300, picks giving 500, and an
        // EquipExpMoney of 10 give expAdd 300 and a cost of 3000.
        int expAdd = exp > levelExpNeed ? levelExpNeed : (int)exp;
        coinCostLabel.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.consume_coins, ((uint)(expAdd * Game.PlayerData.m_csServerConfig.m_i32EquipExpMoney)).ToString());
        m_kBtnEvolve.SetActive(pItemData.m_i32UpgradeSortIndex > 0);
        // The evolve prompt opens on every call while the piece is at max exp and can still gain
        // stars or take materials, including on each show.
        if ((pItemData.m_i32MaterialNum > 0 || pItemData.m_iStartLevel < pItemData.m_u16MaxStarLevel) && levelExpNeed < 1)
        {
            if (pItemData.m_i32UpgradeSortIndex > 0)
            {
                UI.PromptUI.ShowPopupPanel(PopupType.EquipFullLevelGotoEvolve, LeaveForEvolve);
            }
        }
    }

    private uint ExpGot()
    {
        cs_table table = dbc.m_Table;
        uint exp = 0;
        foreach (KeyValuePair<int, int> kvp in materialIndexs)
        {
            if (kvp.Value > 0)
            {
                // Example: a material worth 100 exp with count 3 adds 300; keys with count 0 are
                // skipped.
                exp += table.GetEquipMaterialExp((uint)kvp.Key) * (uint)kvp.Value;
            }
        }
        return exp;
    }

    private void InitMaterial()
    {
        int i;
        int j = 0;
        // Scans table keys in ascending order and keeps the first ones, up to four, whose type
        // equals 10. j resumes after the last match so no key repeats, and fewer matches leave
        // fewer keys and fewer slots.
        int count = dbc.m_Table.m_csTableEquipMaterial.m_i32Num;
        for (i = 0; i < materials.Length; i++)
        {
            for (int k = j; k < count; k++)
            {
                if (dbc.m_Table.GetEquipMaterialType((uint)k) == 10)
                {
                    materialIndexs[k] = 0;
                    j = k + 1;
                    break;
                }
            }
        }
    }

    private void ClearMaterial()
    {
        int idx = 0;
        // Keys are copied to an array so values can be written while looping.
        int[] keys = new int[materialIndexs.Keys.Count];
        materialIndexs.Keys.CopyTo(keys, 0);
        foreach (int key in keys)
        {
            materialIndexs[key] = 0;
            SelectedCounts[idx].gameObject.SetActive(false);
            SelectedMarks[idx].SetActive(false);
            idx++;
        }
    }

    private bool HasMaterial()
    {
        foreach (int value in materialIndexs.Values)
        {
            if (value > 0)
            {
                return true;
            }
        }
        return false;
    }

    #region CLICKS

    /// <summary>
    /// Checks run in order: max level, no materials, then coins, with the cost worked out as in
    /// UpdatePreviewInfo. The button stays disabled until the upgrade answer event re-enables it.
    /// </summary>
    public void StartUpgrade()
    {
        cs_item_data pItemData = bagType == ZM_PACKAGE_TYPE.CHAR_EQUIP? Game.PlayerData.m_MainChar.m_pEquip[equipIndex] : Game.PlayerData.m_pItem[equipIndex];
        if (pItemData.m_i32Level >= pItemData.m_i32EquipMaxLevel)
        {
            UI.PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeTipsText(TipsTextType.equip_full_level));
            return;
        }
        if (!HasMaterial())
        {
            UI.PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeTipsText(TipsTextType.select_materials));
            return;
        }
        uint exp = ExpGot();
        int levelExpNeed = pItemData.m_i32MaxLevelExp - pItemData.m_i32Exp;
        int expAdd = exp > levelExpNeed ? levelExpNeed : (int)exp;
        uint moneyCost = (uint)(expAdd * Game.PlayerData.m_csServerConfig.m_i32EquipExpMoney);
        if (moneyCost > Game.PlayerData.m_u32Money)
        {
            UI.PromptUI.ShowPopupPanel(PopupType.COIN_LACK);
            return;
        }
        GameUITool.EnableButton(upgradeButton, upgradeLabel, false);
        Game.NetworkRequest.RequestUpgradeEquip(bagType, equipIndex, materialIndexs);

        // Reports the coin spend to DataEye analytics.
        DataEyeSDK.itemConsume(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_coin),
            LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_coin),
            (int)moneyCost,LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.equipment_to_upgrade));
    }

    private void GestureHandle()
    {
        switch (gestures.m_Event)
        {
            case GESTURES_TYPE.BEGAN:
                // A press records the material key under the pointer and restarts the hold count.
                holdIndex = GetMaterialIndex();
                holdTime = 0;
                comeTime = 0;
                break;

            case GESTURES_TYPE.MOVED:
                // Leaving the slot, or pressing outside any slot, cancels the hold.
                if (holdIndex < 0 || holdIndex != GetMaterialIndex())
                {
                    holdIndex = -1;
                    holdTime = 0;
                    comeTime = 0;
                }
                else
                {
                    // The first pick lands on the 5th move frame. Later picks need a preview
                    // answer (comeTime > 0) plus either more than 5 frames since that answer or a
                    // holdTime that is a multiple of 5. Example: an answer at frame 8 sets
                    // comeTime 8, and the next pick comes at frame 10. Failure codes from
                    // MaterialSelect are ignored here.
                    if (holdTime == 5)
                    {
                        comeTime = 0;
                        MaterialSelect(holdIndex);
                    }
                    else if (holdTime > 5 && comeTime > 0)
                    {
                        if ((holdTime - comeTime > 5) || (holdTime % 5 == 0))//大于5,每5次刷新
                        {
                            comeTime = 0;
                            MaterialSelect(holdIndex);
                        }
                    }
                    holdTime++;
                }
                break;

            case GESTURES_TYPE.SWIPE:
                holdIndex = -1;
                holdTime = 0;
                comeTime = 0;
                // A swipe drops all picks; the detail is redrawn only when there were picks to
                // drop.
                if (ExpGot() != 0)
                {
                    ShowEquipDetail();
                }
                ClearMaterial();
                UpdatePreviewInfo();
                break;

            default:
                holdIndex = -1;
                holdTime = 0;
                comeTime = 0;
                break;
        }
    }

    /// <summary>
    /// Casts a ray from the UI camera at the mouse and matches the hit collider's name against the
    /// slot object names. It returns that slot's button parameter, which is the material key rather
    /// than the slot number, and -1 when there is no camera, no hit, or a hit outside the slots.
    /// </summary>
    private int GetMaterialIndex()
    {
        if (null == GameUI.UICamera)
        {
            return -1;
        }
        Ray ray = GameUI.UICamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        if (!Physics.Raycast(ray, out hitInfo))
        {
            return -1;
        }
        ItemIcons icons;
        ButtonCallBack btn;
        for (int idx = 0; idx < materials.Length; idx++)
        {
            icons = materials[idx];
            if (icons != null && hitInfo.collider.name == icons.name)
            {
                btn = icons.GetComponent<ButtonCallBack>();
                return int.Parse(btn.parameter);
            }
        }
        return -1;
    }

    //return: 0-正确存入;1-装备满级;2-已选足够材料;3-材料不够;
    private int MaterialSelect(int index)
    {
        int num = dbc.m_Table.GetEquipMaterialCount((uint)index);
        if (num < 1)
        {
            return 3;//材料不足
        }
        cs_item_data pItemData = bagType == ZM_PACKAGE_TYPE.CHAR_EQUIP? Game.PlayerData.m_MainChar.m_pEquip[equipIndex] : Game.PlayerData.m_pItem[equipIndex];
        int levelExpNeed = pItemData.m_i32MaxLevelExp - pItemData.m_i32Exp;
        if (levelExpNeed < 1)
        {
            return 1;//装备满级
        }
        uint exp = ExpGot();
        if (exp >= levelExpNeed)
        {
            return 2;//已选足够材料
        }
        materialIndexs[index]++;
        if (materialIndexs[index] > num)
        {
            materialIndexs[index] = num;
            return 0;
        }
        UI.PlaySound("NewMessage");
        SelectedCounts[index].text = materialIndexs[index] + "/" + num;
        SelectedCounts[index].gameObject.SetActive(true);
        SelectedMarks[index].SetActive(true);
        GameUITool.EnableButton(upgradeButton, upgradeLabel, true);
        UpdatePreviewInfo();
        Game.NetworkRequest.RequestUpgradeEquipTargetData(bagType, equipIndex, materialIndexs);
        return 0;
    }
    
    private void MaterialSelectClick(string param)
    {
        int index = int.Parse(param);
        int result = MaterialSelect(index);
        // Maps MaterialSelect's return codes to prompts; code 3 opens the purchase popup for that
        // material.
        switch (result)
        {
            case 1:
                UI.PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeTipsText(TipsTextType.equip_full_level));
                break;
            case 2:
                UI.PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeTipsText(TipsTextType.select_enough_materials));
                break;
            case 3:
                UI.PromptUI.ShowPopupPanel(PopupType.ExpPotionLack, new System.Collections.ArrayList(){(ZM_PURCHASE_COMMAND)(index + 4)});
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Blocked while main task progress is below the evolve tab's OpenTaskProgress, showing the
    /// tab's own message or a fallback. Otherwise the evolve panel opens when the piece can still
    /// gain stars or take materials.
    /// </summary>
    public void LeaveForEvolve()
    {
        CitySheetFormTab evolveSheetTab = dbc.m_uiTable.GetSheetFormTab("equip", "equip_evolve");
        if (evolveSheetTab != null && Game.PlayerData.m_i32MainTaskProgress < evolveSheetTab.OpenTaskProgress)
        {
            UI.PromptUI.ShowWarning(string.IsNullOrEmpty(evolveSheetTab.MessageWhenNotOpen) ? LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.no_open_1) : evolveSheetTab.MessageWhenNotOpen);
            return;
        }
        cs_item_data pItemData = bagType == ZM_PACKAGE_TYPE.CHAR_EQUIP? Game.PlayerData.m_MainChar.m_pEquip[equipIndex] : Game.PlayerData.m_pItem[equipIndex];
        if (pItemData.m_i32MaterialNum > 0 || pItemData.m_iStartLevel < pItemData.m_u16MaxStarLevel)
        {
            CloseClick();
            GameUI.OpenPanel<ZM_PACKAGE_TYPE, int>("equip_evolve_detail", bagType, equipIndex);
        }
        else
        {
            UI.PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.Equip_evolve_max));
        }
    }

    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }

    #endregion
}
