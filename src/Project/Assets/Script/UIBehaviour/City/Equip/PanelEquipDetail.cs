/*
 * Shows the details of one equipment item or equipment material in an NGUI panel: its icon, a 3D
 * model with its shine effect, its stats and any inlaid runestone. The OpenPanel event stores the
 * item and the evolve slot, and OnShowPanel reads them, so that event has to arrive before the
 * panel is shown. When the slot is above -1, equipListIDs acts as a breadcrumb chain whose last
 * entry decides whether a materials tree or a list of ways to obtain the item fills the lower
 * area. Clicking a tree material appends to the chain, while clicking a breadcrumb, pressing the
 * back button or receiving a server answer truncates it. One action button serves several
 * purposes, and its label text is the only state ButtonClick reads to pick the action; fight and
 * mop-up child panels are spawned under PromptUI and follow this panel's visibility.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelEquipDetail : GamePanel
{
    public UILabel descriptionLabel;
    public UILabel levelLabel;
    public UILabel fightAbilityLabel;
    public UILabel otherLabel;
    /// <summary>
    /// Bound to the UI camera in OnCreatePanel so the item model under m_kModelRoot renders inside
    /// this panel's area.
    /// </summary>
    public UIViewport modelCamera;
    public Transform m_kModelRoot;                                      // 模型rootTransform
    /// <summary>
    /// Viewport that hosts the evolution success effect created by ShowEvolveEffect.
    /// </summary>
    public UIViewport m_kEffectCamera;
    public Transform m_kEffectRoot;

    /// <summary>
    /// Shown only when the item has a nonzero evolution id; it holds targetItemIcon, which is
    /// created in CreateItemIcons.
    /// </summary>
    public GameObject evolutionTarget;
    public UILabel targetDescriptionLabel;
    public Transform equipListRoot;
    public UILabel equipTreeNameLabel;
    public GameObject equipTree;
    /// <summary>
    /// Three separator objects that ShowItemTree shows and positions according to the number of
    /// materials; index 2 is used only for four or five materials.
    /// </summary>
    public GameObject[] plus;

    public GameObject pathList;
    public Transform pathListRoot;
    public UISprite GuideBgSprite;                                                              // 获得途径 背景底板
    public UISprite GuideEquipNameBgSprite;                                                     // 器材名称 背景底板
    public UILabel m_kMaterialsGuideLabel;                                                      // "=素材获取途径="

    /// <summary>
    /// Besides naming the button, this label's text is what ButtonClick compares against localized
    /// strings, so it must be set from those same localized texts.
    /// </summary>
    public UILabel m_kBtnName;                                                                  // 使用按键名称

    /// <summary>
    /// Filled by EquipInlayInfo; the parent of this label is the container that is hidden when no
    /// runestone is inlaid.
    /// </summary>
    public UILabel m_kRunestoneAttr;
    public UILabel m_kRunestoneName;
    public GameObject m_kCultivatedMark;
    public UISprite m_kRunestoneInlayed;

    private ItemIcons itemIcon;
    private ItemIcons targetItemIcon;
    private GameObject model;
    private GameObject modelEffect;
    private GameObject evolveEffect;

    /// <summary>
    /// Assigned only by OnOpenPanel and dereferenced without a null check in OnShowPanel.
    /// </summary>
    private cs_item_data itemData;
    /// <summary>
    /// Both child panels are parented under PromptUI rather than this panel, so OnShowPanel and
    /// OnHidePanel toggle them by hand and the Close methods destroy them and clear the reference.
    /// </summary>
    private StartFightPanel mStartFightPanel;
    private InstanceMopUpPanel mInstanceMopUp;

    private ZM_PACKAGE_TYPE mBagType;
    private int mEquipIndex;
    /// <summary>
    /// A value above -1 selects chain mode with breadcrumbs and a materials tree; otherwise only
    /// the path list for the item is shown.
    /// </summary>
    private int mEvolveSlot;

    /// <summary>
    /// Five material slots are created once in CreateItemIcons and reused; ShowItemTree shows at
    /// most five materials, and slots beyond the recipe's material count are hidden.
    /// </summary>
    private ItemMaterial[] materials = new ItemMaterial[5];

    /// <summary>
    /// Breadcrumb chain of item ids: index 0 is the opened item and the last entry is the item
    /// whose tree or paths are displayed. Only EquipTreeUpdate removes entries, and it never
    /// removes index 0.
    /// </summary>
    private List<uint> equipListIDs = new List<uint>();

    protected override void OnCreatePanel()
    {
        // The four-argument OpenPanel event carries the item, bag type, equip index and evolve
        // slot.
        RegisterEvent<cs_item_data, ZM_PACKAGE_TYPE, int, int>(GameEvent.OpenPanel, OnOpenPanel);
        RegisterEvent(GameEvent.OPERATE_ANSWER, OnMaterialOperateUpdate);
        RegisterEvent(GameEvent.NormalTimesUpdate, OnNormalTimesUpdate);
        RegisterEvent(GameEvent.PurchaseAnswer, OnPurchaseAnswer);
        RegisterEvent(GameEvent.GetRewardAnswer, OnGetRewardAnswer);

        m_kMaterialsGuideLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipDetail_3);
        // UIViewport follows the UI camera's rect, so both the model and the effect viewports need
        // it assigned before they are enabled.
        modelCamera.sourceCamera = GameUI.UICamera;
        modelCamera.enabled = true;
        m_kEffectCamera.sourceCamera = GameUI.UICamera;
        m_kEffectCamera.enabled = true;
        // Needs evolutionTarget and equipTree already assigned, because icons and material slots
        // are parented under them.
        CreateItemIcons();
    }

    protected override void OnDestroyPanel()
    {
        // Removes everything the panel instantiated: path rows, breadcrumbs, model, effects, both
        // icons and the five material slots under equipTree.
        GameUITool.DestroyChildren(pathListRoot);
        GameUITool.DestroyChildren(equipListRoot);
        GameUITool.DestroyImmediate(model);
        model = null;
        GameUITool.DestroyImmediate(modelEffect);
        modelEffect = null;
        GameUITool.DestroyImmediate(evolveEffect);
        evolveEffect = null;
        GameUITool.Destroy(itemIcon.gameObject);
        itemIcon = null;
        GameUITool.Destroy(targetItemIcon.gameObject);
        targetItemIcon = null;
        GameUITool.DestroyChildren(equipTree.transform);
        itemData = null;
	}

    protected override void OnShowPanel()
    {
        // Removes an evolve effect that may remain from a previous show, for example if the panel
        // was hidden before the delayed EquipTreeBackSpace ran.
        GameUITool.DestroyImmediate(evolveEffect);
        evolveEffect = null;

        // Equip types above 9 take the material branch: description, icon and model come from the
        // material table, the level, power and attribute labels are blanked, and the evolution
        // target and runestone widgets are hidden.
        if (itemData.m_u32EquipType > 9u)
        {
            levelLabel.text = string.Empty;
            fightAbilityLabel.text = string.Empty;
            otherLabel.text = string.Empty;
            descriptionLabel.text = dbc.m_Table.GetEquipMaterialDesc(itemData.m_u32ID);
            itemIcon.EquipMaterialInit(itemData.m_u32ID);
            CreateEquipModel(dbc.m_Table.GetEquipMaterialPrefabName(itemData.m_u32ID), dbc.m_Table.GetEquipMaterialPrefabSubName(itemData.m_u32ID), dbc.m_Table.GetEquipMaterialShineType(itemData.m_u32ID));
            evolutionTarget.SetActive(false);
            m_kRunestoneAttr.transform.parent.gameObject.SetActive(false);
            m_kRunestoneInlayed.gameObject.SetActive(false);
        }
        else
        {
            // Builds the level text in yellow as current/max, so level 3 of 10 gives
            // "[ffff00]3/10" inside the level template; it stays empty when the max level is 0.
            levelLabel.text = (itemData.m_i32EquipMaxLevel > 0) ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level, "[ffff00]" + itemData.m_i32Level.ToString() + "/" + itemData.m_i32EquipMaxLevel) : string.Empty;
            // Combat power is shown only when it is nonzero; negative values are still shown.
            fightAbilityLabel.text = (itemData.m_i32CombatPower != 0) ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, "[ffff00]" + itemData.m_i32CombatPower) : string.Empty;
            otherLabel.text = ConvertString.GetAttrDesc(itemData.m_pBattleAttr, ":[ffff00]");
            descriptionLabel.text = dbc.m_Table.GetEquipDesc(itemData.m_u32ID);
            itemIcon.ItemInit(itemData);
            CreateEquipModel(dbc.m_Table.GetEquipPrefabName(itemData.m_u32ID), dbc.m_Table.GetEquipPrefabSubName(itemData.m_u32ID), dbc.m_Table.GetEquipShineType(itemData.m_u32ID));

            // An evolution id of 0 means there is nothing to evolve into, so the target block is
            // hidden.
            if (itemData.m_u32EvolutionId == 0)
            {
                evolutionTarget.SetActive(false);
            }
            else
            {
                targetDescriptionLabel.text = dbc.m_Table.GetEquipDesc(itemData.m_u32EvolutionId);
                // The target icon is given the next-level battle attributes instead of the current
                // ones.
                targetItemIcon.BaseItemInit(itemData.m_u32EvolutionId, true, 0, 0, null, itemData.m_pNextLevelBattleAttr);
                evolutionTarget.SetActive(true);
            }

            // Only real equipment can carry a runestone, so inlay info is refreshed only on this
            // branch.
            EquipInlayInfo();
        }

        if (mEvolveSlot > -1)
        {
            // The Contains check keeps a repeated show of the same item from adding a duplicate
            // breadcrumb, since the chain survives between shows.
            if (!equipListIDs.Contains(itemData.m_u32ID))
            {
                equipListIDs.Add(itemData.m_u32ID);
            }
            // UpdateEvolutionList rebuilds the breadcrumbs and, through ShowLastItemTree, fills
            // the lower area from the last entry.
            UpdateEvolutionList();
            ShowPlaceBtn();
        }
        else
        {
            // When the item has no valid tree data or no paths, the whole container around the
            // path list is hidden.
            if (!ShowPathList(itemData.m_u32ID))
            {
                GameUITool.SetParentActive(pathList, false);            // 隐藏素材途径 用于强化&进阶
            }
        }

        // Restores the child panels that OnHidePanel deactivated.
        if (null != mStartFightPanel)
        {
            mStartFightPanel.gameObject.SetActive(true);
        }
        if (null != mInstanceMopUp)
        {
            mInstanceMopUp.gameObject.SetActive(true);
        }
	}

    protected override void OnHidePanel()
    {
        if (null != mStartFightPanel)
        {
            mStartFightPanel.gameObject.SetActive(false);
        }
        if (null != mInstanceMopUp)
        {
            mInstanceMopUp.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only stores the arguments; the UI is built later in OnShowPanel.
    /// </summary>
    private void OnOpenPanel(cs_item_data item, ZM_PACKAGE_TYPE bagType, int equipIndex, int slot)
    {
        itemData = item;
        mBagType = bagType;
        mEquipIndex = equipIndex;
        mEvolveSlot = slot;
    }

    private void OnMaterialOperateUpdate()
    {
        // Failed operations are ignored; only a zero error code can trigger an animation or change
        // the chain.
        if (Game.PlayerData.m_OperateAnswer.m_i32ErrorCode == 0)
        {
            switch (Game.PlayerData.m_OperateAnswer.m_u32CID)
            {
                // Command id 90 plays the evolve effect and pops the chain after a delay, while id
                // 53 pops it at once; other ids do nothing.
                case 90:
                    EvolveSuccess();
                    break;

                case 53:
                    EquipTreeBackSpace();
                    break;
            }
        }
    }

    /// <summary>
    /// Refreshes remaining-attempt counts on whichever child panel is open: the fight panel only
    /// for instance type 1, and the mop-up panel only during an elite battle.
    /// </summary>
    private void OnNormalTimesUpdate()
    {
        if (null != mStartFightPanel
            && mStartFightPanel.instanceType == 1)
        {
            mStartFightPanel.ResetTimesUpdate();
        }
        if (null != mInstanceMopUp
            && Game.Battle.type == ZM_FIGHT_DATA_TYPE.ELITE)
        {
            mInstanceMopUp.ResetTimesUpdate();
        }
    }

    /// <summary>
    /// Uses the same refresh rules as OnNormalTimesUpdate, but only after a successful purchase;
    /// errors are logged and ignored.
    /// </summary>
    private void OnPurchaseAnswer()
    {
        cs_purchase_answer info = Game.PlayerData.m_PruchaseAnswer;
        if (info.m_i32ErrorCode != 0)
        {
            Debuger.LogWarning("PanelEquipDetail.OnPurchaseAnswer, error = " + info.m_i32ErrorCode);
            return;
        }
        if (null != mStartFightPanel
            && mStartFightPanel.instanceType == 1)
        {
            mStartFightPanel.ResetTimesUpdate();
        }
        if (null != mInstanceMopUp
            && Game.Battle.type == ZM_FIGHT_DATA_TYPE.ELITE)
        {
            mInstanceMopUp.ResetTimesUpdate();
        }
    }

    private void OnGetRewardAnswer()
    {
        cs_get_reward_answer info = Game.PlayerData.m_GetRewardAnswer;
        if (info.m_i32ErrorCode != 0)
        {
            Debuger.LogWarning("PanelEquipDetail OnGetRewardAnswer error = " + info.m_i32ErrorCode);
            return;
        }

        // Only mop-up rewards for normal or elite levels reach the panel logic below; every other
        // reward is ignored.
        if (false == info.m_bMopUp)
        {
            return;
        }

        if (ZM_GET_REWARD_TYPE.LEVEL_NORMAL == info.m_u32RewardType
            || ZM_GET_REWARD_TYPE.LEVEL_ELITE == info.m_u32RewardType)
        {
            if (Game.PlayerData.m_GodLevelPanel.m_blSelfGodLevel)
            {
                // Sets the state flag when the player's own god-level flag is on, before the
                // mop-up panel is shown.
                Game.PlayerData.State.IsDemonBefall = true;
            }
            // The first mop-up result closes any start-fight panel and spawns the mop-up panel;
            // later results only refresh the existing panel through MopUpUpdate.
            if (null == mInstanceMopUp)
            {
                CloseStartFightPanel();

                GameObject child = Instantiate(
                     csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/BigMap/", "InstanceMopUpPanel")) as GameObject;
                // Moving the new panel to the PromptUI layer lets the camera that draws PromptUI
                // render it.
                NGUITools.SetLayer(child, UI.PromptUI.gameObject.layer);
                child.transform.parent = UI.PromptUI.transform;
                child.transform.localPosition = Vector3.zero;
                child.transform.localScale = Vector3.one;

                mInstanceMopUp = child.GetComponent<InstanceMopUpPanel>();
                // CloseMopUpPanel is passed as the close callback so that closing from inside the
                // child also clears mInstanceMopUp.
                mInstanceMopUp.Init(
                        1,
                        false,
                        CloseMopUpPanel);
            }
            else
            {
                mInstanceMopUp.MopUpUpdate();
            }
        }
    }
    
    /// <summary>
    /// With fewer than two chain entries there are no breadcrumbs to show, so the guide background
    /// is enlarged, the path list is moved up and its clip rect resized, and the breadcrumb strip
    /// and guide label are hidden. With two or more entries the layout is left as it is.
    /// </summary>
    private void AdaptPathListHeight()
    {
        if (equipListIDs.Count < 2)
        {
            GuideBgSprite.SetDimensions(424, 588);
            GuideEquipNameBgSprite.transform.localPosition = new Vector3(GuideEquipNameBgSprite.transform.localPosition.x, 265, GuideEquipNameBgSprite.transform.localPosition.z);
            pathListRoot.parent.localPosition = new Vector3(pathListRoot.parent.localPosition.x, -80, pathListRoot.parent.localPosition.z);
            pathListRoot.parent.GetComponent<UIPanel>().SetRect(-18, 0, 402, 470);
            pathList.transform.localPosition = new Vector3(0, 42);
            pathListRoot.localPosition = new Vector3(pathListRoot.localPosition.x, 198);
            equipListRoot.parent.gameObject.SetActive(false);
            m_kMaterialsGuideLabel.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Loads the ItemIcons prefab once and instantiates it twice, once for the main icon at the
    /// panel's top left and once for the evolution target, then creates the five ItemMaterial slots
    /// under equipTree.
    /// </summary>
    private void CreateItemIcons()
    {
        Object obj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
        GameObject child = Instantiate(obj) as GameObject;
        child.transform.parent = transform;
        child.transform.localPosition = new Vector3(-396, 215);
        child.transform.localScale = Vector3.one;
        // Removing the collider makes the icon display-only, so it takes no clicks.
        GameUITool.Destroy(child.GetComponent<BoxCollider>());
        itemIcon = child.GetComponent<ItemIcons>();
        itemIcon.Name.fontSize = 24;
        itemIcon.Name.pivot = UIWidget.Pivot.TopLeft;
        // Both icons get the same name style: font size 24, top-left pivot, offset (50, 50) from
        // the icon.
        itemIcon.Name.transform.localPosition = new Vector3(50, 50);

        child = Instantiate(obj) as GameObject;
        child.transform.parent = evolutionTarget.transform;
        child.transform.localPosition = new Vector3(-182, 0);
        child.transform.localScale = Vector3.one;
        GameUITool.Destroy(child.GetComponent<BoxCollider>());
        targetItemIcon = child.GetComponent<ItemIcons>();
        targetItemIcon.Name.fontSize = 24;
        targetItemIcon.Name.pivot = UIWidget.Pivot.TopLeft;
        targetItemIcon.Name.transform.localPosition = new Vector3(50, 50);

        // All five slots start at the origin; ShowItemTree moves them according to the material
        // count.
        obj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "ItemMaterial");
        for (int i = 0; i < 5; i++)
        {
            child = Instantiate(obj) as GameObject;
            child.transform.parent = equipTree.transform;
            child.transform.localPosition = Vector3.zero;
            child.transform.localScale = Vector3.one;
            materials[i] = child.GetComponent<ItemMaterial>();
        }
    }

    private void EquipInlayInfo()
    {
        // The runestone index is 1-based and 0 means nothing is inlaid, so index 3 reads
        // m_kItem[2].
        if (itemData.m_u16RunestoneIndex > 0)
        {
            cs_runestone_item info = Game.PlayerData.m_kRunestoneItemData.m_kItem[itemData.m_u16RunestoneIndex - 1];

            m_kRunestoneName.text = StringColor.GetEquipColor((int)dbc.m_Table.GetRunestoneColor(info.m_uiID)) +
                                    dbc.m_Table.GetRunestoneName(info.m_uiID);
            m_kRunestoneAttr.text = info.GetAttrDesc();

            if (info.m_u16CultivateIndex > 0)
            {
                // Places the cultivated mark by cultivate level, starting at y 15 and moving down
                // 25 per level: level 1 gives 15, level 2 gives -10, level 3 gives -35.
                m_kCultivatedMark.transform.localPosition = new Vector3(m_kCultivatedMark.transform.localPosition.x,
                                                                        15 - (info.m_u16CultivateIndex - 1) * 25,
                                                                        m_kCultivatedMark.transform.localPosition.z);
                m_kCultivatedMark.SetActive(true);
            }
            else
            {
                m_kCultivatedMark.SetActive(false);
            }

            m_kRunestoneAttr.transform.parent.gameObject.SetActive(true);

            m_kRunestoneInlayed.spriteName = dbc.m_Table.GetRunestoneIcon(info.m_uiID);
            m_kRunestoneInlayed.gameObject.SetActive(true);
        }
        else
        {
            m_kRunestoneName.text = string.Empty;
            m_kRunestoneAttr.text = string.Empty;
            m_kCultivatedMark.SetActive(false);
            m_kRunestoneAttr.transform.parent.gameObject.SetActive(false);
            m_kRunestoneInlayed.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Sets the title above the tree or path list, taking the name from the table that matches the
    /// item type. The color always comes from the opened item's m_u32Color, whatever itemID is
    /// passed, and unknown types give an empty title.
    /// </summary>
    private void SetGuideItemName(ZM_ITEM_TYPE itemType, uint itemID)
    {
        switch (itemType)
        {
            case ZM_ITEM_TYPE.EQUIP:
                equipTreeNameLabel.text = StringColor.GetEquipColor((int)itemData.m_u32Color) + dbc.m_Table.GetEquipName(itemID);
                break;

            case ZM_ITEM_TYPE.EquipMaterial:
                equipTreeNameLabel.text = StringColor.GetEquipColor((int)itemData.m_u32Color) + dbc.m_Table.GetEquipMaterialName(itemID);
                break;

            case ZM_ITEM_TYPE.MaterialFrag:
                equipTreeNameLabel.text = StringColor.GetEquipColor((int)itemData.m_u32Color) + dbc.m_Table.GetEquipFragmentName(itemID);
                break;

            default:
                equipTreeNameLabel.text = string.Empty;
                break;
        }
    }

    /// <summary>
    /// Destroys the previous model and effect before creating the new ones, so repeated shows never
    /// stack models under m_kModelRoot.
    /// </summary>
    private void CreateEquipModel(string prefab, string subPrefab, uint effectType)
    {
        GameUITool.DestroyImmediate(model);
        model = GameUITool.CreateItemModel(m_kModelRoot, prefab, subPrefab, 0);
        GameUITool.DestroyImmediate(modelEffect);
        modelEffect = GameUITool.CreateItemEffect(m_kModelRoot, effectType, 0);
    }

    /// <summary>
    /// Rebuilds the breadcrumb strip with one ItemMaterial per chain entry, placed 100 units apart
    /// by list index. An entry with id 0 is skipped but still uses its slot, which leaves a gap.
    /// </summary>
    private void UpdateEvolutionList()
    {
        GameUITool.DestroyChildren(equipListRoot);
        Object obj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "ItemMaterial");
        for (int i = 0; i < equipListIDs.Count; i++)
        {
            if (equipListIDs[i] == 0)
                continue;
            GameObject child = Instantiate(obj) as GameObject;
            child.transform.parent = equipListRoot;
            child.transform.localPosition = new Vector3(100 * i, 0);
            child.transform.localScale = Vector3.one;
            ItemMaterial.MaterialType type;
            // The style follows the position in the chain: one entry gives Normal, and three
            // entries give First, BetweenItem, LastItem.
            if (equipListIDs.Count == 1)
            {
                type = ItemMaterial.MaterialType.Normal;
            }
            else if (i == 0)
            {
                type = ItemMaterial.MaterialType.First;
            }
            else if (i == equipListIDs.Count - 1)
            {
                type = ItemMaterial.MaterialType.LastItem;
            }
            else
            {
                type = ItemMaterial.MaterialType.BetweenItem;
            }
            child.GetComponent<UIDragScrollView>().scrollView = equipListRoot.parent.GetComponent<UIScrollView>();
            child.GetComponent<ItemMaterial>().ShowMaterial(equipListIDs[i], type);

            // The parameter is the chain index, which SelectListItemClick uses to truncate the
            // chain back to this entry.
            ButtonCallBack back = child.GetComponent<ButtonCallBack>();
            back.parameter = i.ToString();
            back.callBackFunction = SelectListItemClick;
        }

        // When the strip is wider than the clip panel, the view is scrolled to the end so the
        // newest entry is visible. For example, 6 children are 600 wide; with a panel width of 450
        // the parent moves to x = -150 and the clip offset becomes 150.
        if (100 * equipListRoot.childCount > equipListRoot.parent.GetComponent<UIPanel>().width)
        {
            equipListRoot.parent.transform.localPosition = new Vector3(equipListRoot.parent.GetComponent<UIPanel>().width - equipListRoot.childCount * 100, equipListRoot.parent.transform.localPosition.y, equipListRoot.parent.transform.localPosition.z);
            equipListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(equipListRoot.childCount * 100 - equipListRoot.parent.GetComponent<UIPanel>().width, 0);
        }
        else
        {
            equipListRoot.parent.GetComponent<UIScrollView>().ResetPosition();
        }

        // Requires a non-empty chain; callers either have just added an entry or rely on
        // EquipTreeUpdate keeping index 0.
        ShowLastItemTree(equipListIDs[equipListIDs.Count - 1]);
    }

    private void EquipTreeUpdate(int index)
    {
        // An empty chain is left untouched, and the index is clamped into range so a stale or
        // negative index still truncates safely.
        if (equipListIDs.Count < 1)
            return;

        if (index < 0)
            index = 0;
        else if (index >= equipListIDs.Count)
            index = equipListIDs.Count - 1;

        // Removes every entry after index, walking backwards so the indices stay valid; the loop
        // stops at 1, so the root is always kept. For example, [A, B, C, D] with index 1 becomes
        // [A, B].
        for (int i = equipListIDs.Count - 1; i > 0; i--)
        {
            if (i > index)
            {
                equipListIDs.RemoveAt(i);
            }
        }

        UpdateEvolutionList();
    }

    /// <summary>
    /// Sets the title for the last chain entry, then shows its material tree, or its path list when
    /// the recipe has no materials. With no tree data, the lower area keeps whatever it last
    /// showed.
    /// </summary>
    private void ShowLastItemTree(uint itemID)
    {
        ZM_ITEM_TYPE itemType = Game.PlayerData.GetItemType(itemID);
        SetGuideItemName(itemType, itemID);

        cs_equip_tree_data treeData = dbc.m_Table.GetEquipEvolutionTree(itemType, itemID);
        if (null == treeData)
            return;

        if (0 == treeData.i32MaterialNum)
        {
            ShowPathList(itemID);
            return;
        }

        ShowItemTree(treeData.m_aMaterialIDs);
    }
    
    /// <summary>
    /// Switches the lower area from the path list to the tree, keeping their shared parent active,
    /// then fills the slots, lays them out by count and picks the action button.
    /// </summary>
    private void ShowItemTree(uint[] aMaterialIDs)
    {
        pathList.SetActive(false);
        equipTree.SetActive(true);
        GameUITool.SetParentActive(pathList, true);
        ZM_ITEM_TYPE itemType;
        ItemMaterial.MaterialType iconType = ItemMaterial.MaterialType.TreeSmall;
        for (int i = 0; i < materials.Length; i++)
        {
            if (i >= aMaterialIDs.Length)
            {
                materials[i].gameObject.SetActive(false);
                continue;
            }
            
            ButtonCallBack back = materials[i].GetComponent<ButtonCallBack>();
            itemType = Game.PlayerData.GetItemType(aMaterialIDs[i]);
            // Fragments show owned/required counts, red when short and green when enough, so 7 of
            // 10 gives "[ff0000]7/10". Clicking one adds it to the chain.
            if (ZM_ITEM_TYPE.MaterialFrag == itemType)
            {
                // Looks up the owned count by the fragment's table index.
                int curNum = Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum[dbc.m_Table.GetEquipFragmentIndex(aMaterialIDs[i])];
                int maxNum = dbc.m_Table.GetEquipFragmentNum(aMaterialIDs[i]);
                materials[i].ShowMaterial(aMaterialIDs[i], iconType, null, (curNum < maxNum ? "[ff0000]" : "[00ff00]") + curNum + "/" + maxNum);

                back.parameter = aMaterialIDs[i].ToString();
                back.callBackFunction = SelectMaterialItemClick;
            }
            else
            {
                // Other materials get a hint from CheckMaterial: can evolve, can compose, or
                // lacking. All of these can be clicked to drill into them, except MaterialExsit,
                // whose callback is cleared.
                EvolveState state = Game.PlayerData.CheckMaterial(aMaterialIDs[i]);
                switch (state)
                {
                    case EvolveState.CanEvolve:
                        materials[i].ShowMaterial(aMaterialIDs[i], iconType, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_can_evolution));

                        back.parameter = aMaterialIDs[i].ToString();
                        back.callBackFunction = SelectMaterialItemClick;
                        break;

                    case EvolveState.CanCompose:
                        materials[i].ShowMaterial(aMaterialIDs[i], iconType, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_synthesizable));

                        back.parameter = aMaterialIDs[i].ToString();
                        back.callBackFunction = SelectMaterialItemClick;
                        break;

                    case EvolveState.MaterialExsit:
                        materials[i].ShowMaterial(aMaterialIDs[i], iconType);

                        back.callBackFunction = null;
                        break;

                    default:
                        materials[i].ShowMaterial(aMaterialIDs[i], iconType, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEvolveDetail_material_lack));

                        back.parameter = aMaterialIDs[i].ToString();
                        back.callBackFunction = SelectMaterialItemClick;
                        break;
                }
            }
            materials[i].gameObject.SetActive(true);
        }

        // Each count has a fixed layout. With 2 or 3 materials they sit in a row with separators;
        // 4 puts one on top and three below; 5 puts one on the left with a 2x2 block to its right.
        // Any other count keeps the previous positions.
        switch (aMaterialIDs.Length)
        {
            case 1:
                plus[0].SetActive(false);
                plus[1].SetActive(false);
                plus[2].SetActive(false);
                materials[0].transform.localPosition = new Vector3(-135, 0);
                break;

            case 2:
                plus[0].SetActive(true);
                plus[0].transform.localPosition = new Vector3(-50, 20);
                plus[1].SetActive(false);
                plus[2].SetActive(false);
                materials[0].transform.localPosition = new Vector3(-135, 20);
                materials[1].transform.localPosition = new Vector3(25, 20);
                break;

            case 3:
                plus[0].SetActive(true);
                plus[0].transform.localPosition = new Vector3(-65, 20);
                plus[1].SetActive(true);
                plus[1].transform.localPosition = new Vector3(60, 20);
                plus[2].SetActive(false);
                materials[0].transform.localPosition = new Vector3(-135, 20);
                materials[1].transform.localPosition = new Vector3(-5, 20);
                materials[2].transform.localPosition = new Vector3(120, 20);
                break;

            case 4:
                plus[0].SetActive(true);
                plus[0].transform.localPosition = new Vector3(-20, -15);
                plus[1].SetActive(true);
                plus[1].transform.localPosition = new Vector3(45, -80);
                plus[2].SetActive(true);
                plus[2].transform.localPosition = new Vector3(-85, -80);
                materials[0].transform.localPosition = new Vector3(-20, 80);
                materials[1].transform.localPosition = new Vector3(-150, -80);
                materials[2].transform.localPosition = new Vector3(-20, -80);
                materials[3].transform.localPosition = new Vector3(110, -80);
                break;

            case 5:
                plus[0].SetActive(true);
                plus[0].transform.localPosition = new Vector3(-65, 0);
                plus[1].SetActive(true);
                plus[1].transform.localPosition = new Vector3(60, 80);
                plus[2].SetActive(true);
                plus[2].transform.localPosition = new Vector3(60, -80);
                materials[0].transform.localPosition = new Vector3(-135, 0);
                materials[1].transform.localPosition = new Vector3(-5, 80);
                materials[2].transform.localPosition = new Vector3(120, 80);
                materials[3].transform.localPosition = new Vector3(-5, -80);
                materials[4].transform.localPosition = new Vector3(120, -80);
                break;

            default:
                break;
        }

        // The checks run in priority order: place, then compose, then evolve. The first one that
        // applies sets the button; if none applies, the button's container is hidden.
        if (ShowPlaceBtn())
            return;

        if (ShowComposeBtn(aMaterialIDs))
            return;

        if (ShowEvolveBtn(aMaterialIDs))
            return;

        GameUITool.SetParentActive(m_kBtnName, false);
    }

    /// <summary>
    /// Builds one PathItem row for each valid path id of the item and returns whether a list was
    /// shown. Without tree data or with no paths it hides the list and returns false, leaving the
    /// tree as it is.
    /// </summary>
    private bool ShowPathList(uint itemID)
    {
        GameUITool.DestroyChildren(pathListRoot);

        ZM_ITEM_TYPE itemType = Game.PlayerData.GetItemType(itemID);
        SetGuideItemName(itemType, itemID);

        cs_equip_tree_data treeData = dbc.m_Table.GetEquipEvolutionTree(itemType, itemID);
        if (null == treeData
                || treeData.i32GetPathNum < 1)
        {
            pathList.SetActive(false);
            return false;
        }

        equipTree.SetActive(false);

        int index = 0;
        for (int i = 0; i < treeData.i32GetPathNum; i++)
        {
            // Invalid ids are logged and skipped without leaving a gap, because index counts only
            // created rows: ids [12, 0, 30] give rows at y 0 and -70.
            if (treeData.pi32GetPathId[i] < 1)
            {
                Debuger.LogError("PathId error, index = " + i);
                continue;
            }

            GameObject child = Instantiate(
                    csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "PathItem") as GameObject,
                    pathListRoot.transform.position,
                    pathListRoot.transform.rotation) as GameObject;
            child.transform.parent = pathListRoot.transform;
            child.transform.localPosition = new Vector3(0, -70 * index);
            child.transform.localScale = Vector3.one;
            child.GetComponent<UIDragScrollView>().scrollView = pathListRoot.parent.GetComponent<UIScrollView>();

            // The original loop index i is passed, not the row index, so after a skipped id the
            // two differ.
            child.GetComponent<PathItem>().ShowPathDetail(treeData.pi32GetPathId[i], i, 0);

            // Every row routes its click to OnGotoPathClick, which reads PathId back from the row.
            UIEventListener.Get(child).onClick = OnGotoPathClick;

            index++;
        }

        pathListRoot.parent.GetComponent<UIScrollView>().ResetPosition();

        pathList.SetActive(true);
        // Both the list and its parent are activated so that activeInHierarchy is true when
        // ShowReturnBtn checks it next.
        pathList.transform.parent.gameObject.SetActive(true);

        // The return button appears only when the chain has at least two entries, letting the
        // player step back from a material's paths to its parent.
        ShowReturnBtn();

        AdaptPathListHeight();

        return true;
    }

    /// <summary>
    /// Always returns false, so ShowItemTree and OnShowPanel fall through to the other button
    /// checks.
    /// </summary>
    private bool ShowPlaceBtn()
    {
        return false;
    }

    /// <summary>
    /// Applies only to a recipe with a single fragment material of which at least one is owned.
    /// With enough fragments the button reads as compose; otherwise it carries the
    /// universal-fragment text, which ButtonClick routes to UseUniversalFrag. For example, 4 of 10
    /// gives the universal-fragment text and 10 of 10 gives compose.
    /// </summary>
    private bool ShowComposeBtn(uint[] materialIDs)
    {
        if (null == materialIDs 
            || materialIDs.Length > 1)
        {
            return false;
        }
        if (ZM_ITEM_TYPE.MaterialFrag != Game.PlayerData.GetItemType(materialIDs[0]))
        {
            return false;
        }

        int index = dbc.m_Table.GetEquipFragmentIndex(materialIDs[0]);
        if (index < 0)
        {
            return false;
        }

        int curActNum = Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum[index];
        if (curActNum < 1)
        {
            return false;
        }

        int maxNum = dbc.m_Table.GetEquipFragmentNum(materialIDs[0]);

        m_kBtnName.text = (curActNum >= maxNum) ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipDetail_composite)
                                                                        : Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipDetail_2);
        GameUITool.SetParentActive(m_kBtnName, true);
        return true;
    }

    /// <summary>
    /// Evolve is offered only when every listed material is owned. Each id decrements its count, so
    /// a recipe listing the same id twice needs at least 2 of it.
    /// </summary>
    private bool ShowEvolveBtn(uint[] materialIDs)
    {
        if (null == materialIDs)
            return false;

        Dictionary<uint, int> dic = Game.PlayerData.MaterialCountInit();
        for (int i = 0; i < materialIDs.Length; i++)
        {
            if (!dic.ContainsKey(materialIDs[i]))
            {
                return false;
            }
            if (dic[materialIDs[i]] < 1)
            {
                return false;
            }
            dic[materialIDs[i]]--;
        }
        m_kBtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipDetail_evolution);
        GameUITool.SetParentActive(m_kBtnName, true);
        return true;
    }

    private bool ShowReturnBtn()
    {
        if (equipListIDs.Count < 2
            || false == pathList.activeInHierarchy)
        {
            return false;
        }

        m_kBtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.back);
        GameUITool.SetParentActive(m_kBtnName, true);
        return true;
    }
    
    /// <summary>
    /// Sends the evolve request for the last chain entry's material index and hides the button so
    /// it can't be pressed again while the request is pending.
    /// </summary>
    private void StartEvolve()
    {
        uint mainItemID = equipListIDs[equipListIDs.Count - 1];
        int index = dbc.m_Table.GetEquipMaterialIndex(mainItemID);
        if (index < 0)
        {
            Debuger.LogError("StartEvolve, index error. materialID = " + mainItemID);
            return;
        }
        GameUITool.SetParentActive(m_kBtnName, false);
        Game.NetworkRequest.RequestEvolveMaterial(index);
    }

    /// <summary>
    /// Composes the fragment of the last chain entry. It warns when fewer than the required
    /// fragments are owned, otherwise asks for confirmation; the request is sent, and the button
    /// hidden, only from the popup's confirm callback.
    /// </summary>
    private void StartCompose()
    {
        uint mainItemID = equipListIDs[equipListIDs.Count - 1];
        uint fragmentID = dbc.m_Table.GetEquipFragmentID(mainItemID);
        if (0 == fragmentID)
        {
            Debuger.LogError("StartCompose, materialID = " + mainItemID);
            return;
        }

        int index = dbc.m_Table.GetEquipFragmentIndex(fragmentID);
        if (index < 0)
        {
            Debuger.LogError("StartCompose, index error. materialID = " + mainItemID);
            return;
        }

        int curActNum = Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum[index];
        int maxNum = dbc.m_Table.GetEquipFragmentNum(fragmentID);
        if (curActNum < maxNum)
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.composition_materials_collect));
            return;
        }
        string info = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(
                                        PopupPanelTextType.equip_composite_tips_2,
                                        StringColor.GetEquipColor((int)dbc.m_Table.GetEquipMaterialColor(mainItemID)),
                                        dbc.m_Table.GetEquipMaterialName(mainItemID),
                                        maxNum.ToString(),
                                        StringColor.GetEquipColor((int)dbc.m_Table.GetEquipFragmentColor(fragmentID)),
                                        dbc.m_Table.GetEquipFragmentName(fragmentID));
        UI.PromptUI.ShowPopupPanel(
            Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.equip_composite),
            info,
            () 
            => {
                    GameUITool.SetParentActive(m_kBtnName, false);
                    Game.NetworkRequest.RequestSythCrash(index, 0);
                }, 
            null,
            null, 
            Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_cancel));
    }

    /// <summary>
    /// Opens the compose detail panel with the fragment's table index instead of composing
    /// directly.
    /// </summary>
    private void UseUniversalFrag()
    {
        uint mainItemID = equipListIDs[equipListIDs.Count - 1];
        uint fragmentID = dbc.m_Table.GetEquipFragmentID(mainItemID);
        if (0 == fragmentID)
        {
            Debuger.LogError("UseUniversalFrag, materialID = " + mainItemID);
            return;
        }
        int index = dbc.m_Table.GetEquipFragmentIndex(fragmentID);
        if (index < 0)
        {
            Debuger.LogError("UseUniversalFrag, index error. materialID = " + mainItemID);
            return;
        }

        GameUI.OpenPanel<int>("equip_compose_detail", index);
    }

    private void EvolveSuccess()
    {
        ShowEvolveEffect();
        // Invoke finds the method by name, so renaming EquipTreeBackSpace would silently break the
        // delayed step back.
        Invoke("EquipTreeBackSpace", 1.2f);
    }

    private void ShowEvolveEffect()
    {
        GameUITool.DestroyImmediate(evolveEffect);
        // The effect is parented to the effect viewport and scaled by 100 to appear at a visible
        // size in that camera's space.
        evolveEffect = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/Effect/", "evolution")) as GameObject;
        evolveEffect.transform.parent = m_kEffectCamera.transform;
        evolveEffect.transform.localPosition = new Vector3(-1, 0);
        evolveEffect.transform.localScale = new Vector3(100, 100, 100);
        UI.PlaySound("EquipEvolution");
    }
    
    /// <summary>
    /// Steps back one level by truncating to the second-to-last entry; at the root there is nowhere
    /// to go back, so the panel closes.
    /// </summary>
    private void EquipTreeBackSpace()
    {
        GameUITool.DestroyImmediate(evolveEffect);
        evolveEffect = null;
        if (equipListIDs.Count > 1)
        {
            EquipTreeUpdate(equipListIDs.Count - 2);
        }
        else
        {
            CloseClick();
        }
    }

    private void OpenStartFightPanel(int chapter, int barrier, int instance)
    {
        // Any existing fight panel is destroyed first, so at most one exists; its close callback
        // clears mStartFightPanel.
        CloseStartFightPanel();

        GameObject child = Instantiate(
                     csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/BigMap/", "StartFightPanel")) as GameObject;
        NGUITools.SetLayer(child, UI.PromptUI.gameObject.layer);
        child.transform.parent = UI.PromptUI.transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
        mStartFightPanel = child.GetComponent<StartFightPanel>();
        mStartFightPanel.Init(chapter, barrier, instance, CloseStartFightPanel);
    }

    private void CloseStartFightPanel()
    {
        if (null != mStartFightPanel)
        {
            GameUITool.Destroy(mStartFightPanel.gameObject);
            mStartFightPanel = null;
        }
    }
    private void CloseMopUpPanel()
    {
        if (null != mInstanceMopUp)
        {
            GameUITool.Destroy(mInstanceMopUp.gameObject);
            mInstanceMopUp = null;

        }
    }
    /// <summary>
    /// Appends the clicked material's id to the chain and rebuilds, which drills one level deeper
    /// into its tree or paths.
    /// </summary>
    private void SelectMaterialItemClick(string param)
    {
        uint ID = System.UInt32.Parse(param);
        equipListIDs.Add(ID);
        UpdateEvolutionList();
    }

    private void SelectListItemClick(string param)
    {
        int index = int.Parse(param);

        // Clicking the entry already shown does nothing; any earlier entry truncates the chain to
        // it.
        if (index == equipListIDs.Count - 1)
            return;

        EquipTreeUpdate(index);
    }

    private void OnGotoPathClick(GameObject obj)
    {
        // Turns the path id into level indexes: x is the chapter kind, y the barrier, z the
        // instance. Chapter 0 is normal levels, 1 is elite, 7 is a multi-campaign, and anything
        // else goes to the masked-id check.
        uint itemId = (uint)obj.GetComponent<PathItem>().PathId;
        Vector3 pathInfo = dbc.m_Table.GetLevelIndexs(itemId);
        int pathChapterNum = (int)pathInfo.x;
        int pathBarrierNum = (int)pathInfo.y;
        int pathInstanceNum = (int)pathInfo.z;

        switch (pathChapterNum)
        {
            case 0:
                // The normal map is gated by main task progress; when it is locked, the tab's own
                // message is shown, or a generic one when the message is empty.
                CitySheetFormTab st = dbc.m_uiTable.GetSheetFormTab("big_map", "big_map_normal");
                if (null != st
                    && Game.PlayerData.m_i32MainTaskProgress < st.OpenTaskProgress)
                {
                    if (string.IsNullOrEmpty(st.MessageWhenNotOpen))
                        PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_open));
                    else
                        PublicTipPanel.ShowTipsInfo(st.MessageWhenNotOpen);
                    return;
                }

                // A level is reachable when its barrier is within the normal progress and its
                // instance is within the progress of that barrier; it still needs the main task
                // progress the level requires.
                if (pathBarrierNum <= Game.PlayerData.m_i32CampaignNormalProgress
                        && pathInstanceNum <= Game.PlayerData.m_pCampaignNormal[pathBarrierNum].m_i32LevelProgress)
                {
                    if (dbc.m_Table.GetLevelNormalTaskProgress((uint)pathBarrierNum, pathInstanceNum) > Game.PlayerData.m_i32MainTaskProgress)
                    {
                        PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_open_before_finish_current));
                    }
                    else
                    {
                        OpenStartFightPanel(pathBarrierNum, pathInstanceNum, pathChapterNum);
                    }
                }
                else
                {
                    // Otherwise tells the player how far they are: the totals of all finished
                    // barriers plus the progress in the current one. Progress 2 with totals 10 and
                    // 12 and current progress 3 gives 10 + 12 + 3 = 25.
                    int tempTotal = 0;
                    pathBarrierNum = Game.PlayerData.m_i32CampaignNormalProgress;
                    pathInstanceNum = Game.PlayerData.m_pCampaignNormal[pathBarrierNum].m_i32LevelProgress;
                    for (int i = 0; i <= Game.PlayerData.m_i32CampaignNormalProgress; i++)
                    {
                        if (i < Game.PlayerData.m_i32CampaignNormalProgress)
                        {
                            tempTotal += Game.PlayerData.m_pCampaignNormal[i].m_i32LevelTotal;
                        }
                        else
                        {
                            tempTotal += Game.PlayerData.m_pCampaignNormal[i].m_i32LevelProgress;
                        }
                    }

                    cs_level_panel panel = Game.PlayerData.GetLevelNormalPanel(
                            (uint)pathBarrierNum,
                            pathInstanceNum);
                    PublicTipPanel.ShowTipsInfo(
                            Singleton<LanguageWrapper>.Instance.ChangeTipsText(
                                    TipsTextType.no_open_current_normal_progress,
                                    tempTotal.ToString(),
                                    panel.m_szName));
                }
                break;

            case 1:
                CitySheetFormTab et = dbc.m_uiTable.GetSheetFormTab("big_map", "big_map_elite");
                if (null != et
                    && Game.PlayerData.m_i32MainTaskProgress < et.OpenTaskProgress)
                {
                    if (string.IsNullOrEmpty(et.MessageWhenNotOpen))
                        PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_open));
                    else
                        PublicTipPanel.ShowTipsInfo(et.MessageWhenNotOpen);
                    return;
                }

                // Elite uses the same reachability test as normal but has no main-task check per
                // level.
                if (pathBarrierNum <= Game.PlayerData.m_i32CampaignEliteProgress
                        && pathInstanceNum <= Game.PlayerData.m_pCampaignElite[pathBarrierNum].m_i32LevelProgress)
                {
                    OpenStartFightPanel(pathBarrierNum, pathInstanceNum, pathChapterNum);
                }
                else
                {
                    int tempTotal = 0;
                    pathBarrierNum = Game.PlayerData.m_i32CampaignEliteProgress;
                    pathInstanceNum = Game.PlayerData.m_pCampaignElite[pathBarrierNum].m_i32LevelProgress;
                    for (int i = 0; i <= pathBarrierNum; i++)
                    {
                        if (i < pathBarrierNum)
                        {
                            tempTotal += Game.PlayerData.m_pCampaignElite[i].m_i32LevelTotal;
                        }
                        else
                        {
                            tempTotal += Game.PlayerData.m_pCampaignElite[i].m_i32LevelProgress;
                        }
                    }

                    cs_level_panel panel = Game.PlayerData.GetLevelElitePanel(
                            (uint)pathBarrierNum,
                            pathInstanceNum);
                    // Unlike the normal message, the elite one shows the count plus one.
                    PublicTipPanel.ShowTipsInfo(
                            Singleton<LanguageWrapper>.Instance.ChangeTipsText(
                                    TipsTextType.no_open_current_elite_progress,
                                    (tempTotal + 1).ToString(),
                                    panel.m_szName));
                }
                break;

            case 7:
                UI.MainUI.FunctionMultiCampaign(itemId);
                break;

            default:
                // Remaining ids are handled only when their masked bits match the given pattern;
                // the low byte then picks the destination, with 5 opening area search and 7 the
                // equipment lottery shop.
                if ((itemId & 33488896u) == 24117248u)
                {
                    switch (itemId & 255u)
                    {
                        case 5:     // 冒险活动
                            CitySheetFormTab st_area_search = dbc.m_uiTable.GetSheetFormTab("adventure", "adventure_area_search");
                            // A missing tab only shows a warning and execution goes on to open the
                            // panel; a tab that exists but is locked by task progress returns.
                            if (null == st_area_search)
                            {
                                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.no_open_1));
                            }
                            else if (Game.PlayerData.m_i32MainTaskProgress < st_area_search.OpenTaskProgress)
                            {
                                UI.PromptUI.ShowWarning(string.IsNullOrEmpty(st_area_search.MessageWhenNotOpen) ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.no_open_1) : st_area_search.MessageWhenNotOpen);
                                return;
                            }
                            GameUI.OpenPanel("adventure_area_search");
                            // Records the equip screens as the jump list, so leaving the opened
                            // feature can lead back to them.
                            List<GameUICache.NodeData> aaaa_nd = Singleton<GameUICache>.Instance.GetNodeQueue(new HashSet<string>() { "equip", "equip_evolve_detail" }) ;
                            UI.Data.SetFunctionJumplist(aaaa_nd, "adventure");
                            break;
                       

                        case 7:
                            CitySheetFormTab st_equip_random = dbc.m_uiTable.GetSheetFormTab("shop", "shop_equip_lottery");
                            if (null == st_equip_random)
                            {
                                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.no_open_1));
                            }
                            else if (Game.PlayerData.m_i32MainTaskProgress < st_equip_random.OpenTaskProgress)
                            {
                                UI.PromptUI.ShowWarning(string.IsNullOrEmpty(st_equip_random.MessageWhenNotOpen) ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.no_open_1) : st_equip_random.MessageWhenNotOpen);
                                return;
                            }
                            GameUI.OpenPanel("shop_equip_lottery");
                            List<GameUICache.NodeData> shop_nd = Singleton<GameUICache>.Instance.GetNodeQueue(new HashSet<string>() { "equip", "equip_evolve_detail" });
                            UI.Data.SetFunctionJumplist(shop_nd, "shop");
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Chooses the action by comparing the label text with each localized button text, so the texts
    /// must stay distinct; a text matching none of them does nothing.
    /// </summary>
    public void ButtonClick()
    {
        string str = m_kBtnName.text;
        if (str.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipDetail_1)))//穿戴
        {

        }
        else if (str.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipDetail_composite)))//合成
        {
            StartCompose();
        }
        else if (str.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipDetail_2)))//使用万能碎片
        {
            UseUniversalFrag();
        }
        else if (str.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipDetail_evolution)))//进阶
        {
            StartEvolve();
        }
        else if (str.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.back)))
        {
            // Back hides the button and truncates the chain to the second-to-last entry, the same
            // path a breadcrumb click takes.
            GameUITool.SetParentActive(m_kBtnName, false);
            SelectListItemClick((equipListIDs.Count - 2).ToString());
        }
    }

    /// <summary>
    /// Closes whichever panel GameUI treats as current, which is also how EquipTreeBackSpace leaves
    /// from the root.
    /// </summary>
    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
}
