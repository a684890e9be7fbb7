/*
 * Shows the main character's worn equipment in one icon per slot, the suit level, and a 3D role
 * model, plus an extra icon for an arena reward item when the player qualifies for it. On creation
 * it records the combat power, the suit level and a clone of the equip-panel stats as a baseline.
 * When a successful item-use answer arrives, it rebuilds the model and slots and plays a
 * suit-upgrade effect if the suit level rose. It then floats a list of the stats that grew against
 * the baseline and retakes the baseline. Clicking a slot opens the change panel with that slot's
 * index, and clicking the reward icon opens a detail panel fed with an item record built on the
 * spot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PanelEquipWear : GamePanel
{
	public UILabel SuitState;
	public UILabel SuitName;
	public UISprite SuitIcon;
	public UIViewport ViewPort;
    public UISpriteAnimation SuitEffect;
    public Transform[] SlotParents;

    /// <summary>
    /// One icon per equip slot, indexed by slot number; the same index is read from m_pEquip and
    /// passed as the click parameter.
    /// </summary>
    ItemIcons[] equipIcons = new ItemIcons[10];
    ItemIcons holyItem;
    GameObject model;
    /// <summary>
    /// Animation state carried between fixed steps: each call of RoleAnimationSwitch gets the last
    /// value and returns the next.
    /// </summary>
    string modelState;
    /// <summary>
    /// Baseline values compared in OnUpdateItem and ShowFlyingAttributeWarning; they stay -1 or
    /// null until OnCreatePanel sets them.
    /// </summary>
    int oldMainCharComboPower = -1;
    int oldEquipSetLevel = -1;
    cs_equip_panel myOldEquip;

    void FixedUpdate()
    {
        modelState = csCommon.RoleAnimationSwitch(model, modelState);
    }

    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.OPERATE_ANSWER, OnUpdateItem);
        RegisterEvent(GameEvent.ArenaInfoUpdate, OnArenaInfoUpdate);
        ViewPort.sourceCamera = GameUI.UICamera;
        ViewPort.enabled = true;
        // Icons must exist before OnShowPanel, because ShowEquipWear and OnArenaInfoUpdate read
        // equipIcons and holyItem without null checks.
        CreateItemIcons();
        oldMainCharComboPower = Game.PlayerData.m_MainChar.GetCombatPower();
        oldEquipSetLevel = Game.PlayerData.m_MainChar.m_i32EquipSetLevel;
        // The cloned stat block is the "before" side of the per-stat comparison in
        // ShowFlyingAttributeWarning.
        myOldEquip = Game.PlayerData.GetEquipPanel().Clone() as cs_equip_panel;
    }

    protected override void OnDestroyPanel()
    {
        // Tears down the model, any floating stat prompt, the reward icon and every slot icon
        // created in CreateItemIcons.
        DestroyRoleModel();
        UI.PromptUI.DestoryAttributeWarning();
        GameUITool.Destroy(holyItem.gameObject);
        holyItem = null;
        for (int i = 0; i < equipIcons.Length; i++)
        {
            GameUITool.Destroy(equipIcons[i].gameObject);
            equipIcons[i] = null;
        }
    }

    protected override void OnShowPanel()
    {
        // The model and slots are rebuilt on every show, so changes made while the panel was
        // hidden appear.
        CreateRoleModel();
        ReloadEquipInfo();
        OnArenaInfoUpdate();
    }

    void OnUpdateItem()
    {
        // 如果已经加载了数据并且更新成功
        if (gameObject.activeInHierarchy && Game.PlayerData.m_OperateAnswer.m_i32ErrorCode == (int)ZM_SERVER_ERROR.OK
            && Game.PlayerData.m_OperateAnswer.m_u32CID == (uint)ZM_CPID.ZM_CID_PACKAGE_OBJECT_USE)
        {
            CreateRoleModel();
            ReloadEquipInfo();

            // 刷新之前套装等级小于刷新之后说明套装升级成功播特效
            if (oldEquipSetLevel < Game.PlayerData.m_MainChar.m_i32EquipSetLevel)
            {
                SuitEffect.gameObject.SetActive(true);
                SuitEffect.ResetToBeginning();
                string suitName = GameUITool.GetEquipSuitName(Game.PlayerData.m_MainChar.m_i32EquipSetLevel);
                UI.PromptUI.ShowGodsealUpgradePanel(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_activate_suit, suitName));
                UI.PlaySound("UpTips");
            }
            // The baseline is moved after the check, so the upgrade effect plays once per level
            // gain and not again on later answers.
            oldEquipSetLevel = Game.PlayerData.m_MainChar.m_i32EquipSetLevel;

            // Also refreshes the combat power and stat baselines after the prompt.
            ShowFlyingAttributeWarning();
        }
    }

    void OnArenaInfoUpdate()
    {
        ArenaInfoWithRankReward arenaInfo = Game.PlayerData.ArenaInfoWithReward;
        // The reward icon is shown only when the last ranking equals the world-top type,
        // m_blRewardEnable is 0 and a reward item id is set.
        bool activeHolyItem = arenaInfo.ArenaInfo.m_i32LaskRanking == (int)MainCharacterInfo.e_ArenaRanklistType.ArenaRanklistTypeWorldTop&&
            arenaInfo.ArenaInfo.m_blRewardEnable == 0 && arenaInfo.RankNo1ItemID != 0;
        holyItem.gameObject.SetActive(activeHolyItem);
        ButtonCallBack callBack = holyItem.GetComponent<ButtonCallBack>();
        if (activeHolyItem)
        {
            // The click handler does not read this parameter; it looks the item id up again from
            // ArenaInfoWithReward.
            callBack.parameter = arenaInfo.RankNo1ItemID.ToString();
            callBack.callBackFunction = HolyItemSlotClick;
            int combintPower;
            // The combined power returned through the out parameter is not used here; only the
            // attribute list goes into the icon.
            holyItem.BaseItemInit(arenaInfo.RankNo1ItemID, false, 0, 0, null,Game.PlayerData.ArenaInfoWithReward.GetRankNo1ItemAttrs(out combintPower));
        }
        else
        {
            // Clearing the callback keeps the hidden icon from opening the detail panel.
            callBack.callBackFunction = null;
        }
    }

    void CreateItemIcons()
    {
		// One prefab is loaded and instantiated once for the reward icon and once per equip type.
		UnityEngine.Object pkItemIconsObj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
        GameObject itemIcon = UnityEngine.Object.Instantiate(pkItemIconsObj) as GameObject;
		// The reward icon starts hidden; OnArenaInfoUpdate decides whether it shows.
		itemIcon.SetActive(false);
        itemIcon.transform.parent = transform;
        itemIcon.transform.localPosition = new Vector3(-100, 210f);
        itemIcon.transform.localScale = Vector3.one;
        holyItem = itemIcon.GetComponent<ItemIcons>();

        for (int i = 0; i < (int)EQUIP_TYPE.END; i++)
        {
            itemIcon = UnityEngine.Object.Instantiate(pkItemIconsObj) as GameObject;
            // SlotParents needs at least EQUIP_TYPE.END entries, one parent per slot index.
            itemIcon.transform.parent = SlotParents[i];
            itemIcon.transform.localPosition = Vector3.zero;
            itemIcon.transform.localScale = Vector3.one;
            equipIcons[i] = itemIcon.GetComponent<ItemIcons>();
        }
    }

    void HolyItemSlotClick(string param)
    {
        ArenaInfoWithRankReward arenaInfo = Game.PlayerData.ArenaInfoWithReward;
        cs_table pkTable = dbc.m_Table;
        cs_item_data itemData = new cs_item_data();
        // The detail panel gets an item record built from table lookups: index -1, a single count,
        // quality 0, and combat power filled through the out parameter of GetRankNo1ItemAttrs.
        itemData.m_i32Index = -1;
        itemData.m_u32ID = arenaInfo.RankNo1ItemID;
        itemData.m_i32Count = 1;
        itemData.m_i32MaxCount = 1;
        itemData.m_u32EquipType = (uint)pkTable.GetEquipType(arenaInfo.RankNo1ItemID);
        itemData.m_u32EvolutionId = pkTable.GetEquipEvolutionID(arenaInfo.RankNo1ItemID);
        itemData.m_u32QualityId = 0;
        itemData.m_i32blGodSeal = pkTable.GetEquipGodSeal(arenaInfo.RankNo1ItemID);
        itemData.m_u32Color = pkTable.GetEquipColor(arenaInfo.RankNo1ItemID);
        arenaInfo.GetRankNo1ItemAttrs(out itemData.m_i32CombatPower);
        GameUI.OpenPanel("equip_detail", itemData, ZM_PACKAGE_TYPE.END, -1, -1);
    }
    
    // 刷新装备界面
    public void ReloadEquipInfo()
    {
        EquipSuitUpdate();
        ShowEquipWear();
    }

    void CreateRoleModel()
    {
        DestroyRoleModel();
        // The model is created at the city model root's position, turned 180 degrees about Y, with
        // the career, skin and weapon names from the main character.
        model = csCommon.RoleCreate(LevelData.CityModelRoot.position, Quaternion.Euler(0, 180, 0),
                            true, (uint)Game.PlayerData.m_MainChar.m_i32Career, Game.PlayerData.m_MainChar.m_szPrefabSkinName,
                            Game.PlayerData.m_MainChar.m_szPrefabWeaponName, true);
        // Parenting to CityModelRoot first lets the local zero position and unit scale be set
        // relative to that root. Setting Transform.parent again keeps the world position, so the
        // model stays at that spot while becoming a child of this panel.
        model.transform.parent = LevelData.CityModelRoot;
        model.transform.localPosition = Vector3.zero;
        model.transform.localScale = Vector3.one;
        model.transform.parent = transform;
        // Runs the animation switch at once so the new model gets its state before the next fixed
        // step.
        FixedUpdate();
    }

    void DestroyRoleModel()
    {
        GameUITool.DestroyImmediate(model);
        model = null;
    }

    // 更新 套装等级 套装锁定状态 套装图标
    void EquipSuitUpdate()
    {
        int suitLevel = Game.PlayerData.m_MainChar.m_i32EquipSetLevel;
        // The sprite name is built from the level, e.g. level 3 gives "module_epstyleclothflag_3";
        // level 0 selects the locked text.
        SuitIcon.spriteName = "module_epstyleclothflag_" + suitLevel;
        SuitState.text = (suitLevel == 0) ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipWear_lock) : Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipWear_unlock);
        SuitName.text = GameUITool.GetEquipSuitName(suitLevel);
    }

    void ShowEquipWear()
    {
        string operate = null;
        bool bCanEquip = false;        
        for (int i = 0; i < equipIcons.Length; i++)
        {
            ButtonCallBack callBack = equipIcons[i].GetComponent<ButtonCallBack>();
            callBack.parameter = i.ToString();
            callBack.callBackFunction = EquipSlotClick;
            cs_item_data equipData = Game.PlayerData.m_MainChar.m_pEquip[i];
            
            // The arrow is shown when GetEquipState finds a stronger bag item for a filled slot;
            // bCanEquip is true only for an empty slot with a usable item.
            operate = GetEquipState(i,out bCanEquip)?"common_uparrow":null;
            if (equipData == null)
            {
                // An empty slot shows its type name, dimmed to alpha 150/255 (about 0.59), plus
                // the can-wear text when something could fill it.
                equipIcons[i].ItemInit(equipData, false, 0,operate,"[f2d8ae]"+GameUITool.GetEquipTypeName(i),bCanEquip? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_can_wear):null);
                equipIcons[i].TypeName.alpha = 150f / 255f;
            }
            else
            {
                equipIcons[i].ItemInit(equipData, false, 0, operate);
            }
        }
    }
    
    /// <summary>
    /// Scans the bag for items whose equip type equals the slot and whose career matches. If the
    /// slot is empty, the first match gives canEquip true and returns false. If the slot is filled,
    /// the method returns true at the first match with strictly higher combat power, so equal power
    /// does not count. Example: worn 500, bag holds 500 and 620, returns true at 620. With no
    /// match, both results are false.
    /// </summary>
    bool GetEquipState(int slot, out bool canEquip)
    {
        cs_item_data pkCurrentEquip = Game.PlayerData.m_MainChar.m_pEquip[slot];

        for (int i = 0; i < Game.PlayerData.m_pItem.Length; i++)
        {
            cs_item_data pkEquip = Game.PlayerData.m_pItem[i];
            if (pkEquip == null || slot != pkEquip.m_u32EquipType || !Game.PlayerData.IsSameCareerType(pkEquip))
            {
                continue;
            }

            if (pkCurrentEquip == null)
            {
                canEquip = true;
                return false;
            }

            if (pkEquip.m_i32CombatPower > pkCurrentEquip.m_i32CombatPower)
            {
                canEquip = false;
                return true;
            }
        }
        canEquip = false;
        return false;
    }
    
    public void ShowEquipSuitDetail()
    {
        GameUI.OpenPanel("equip_suit_detail");
    }

    void EquipSlotClick(string param)
    {
        // param is the slot index string set in ShowEquipWear.
        int idx = int.Parse(param);
        GameUI.OpenPanel("equip_change", idx);
    }   

    void ShowFlyingAttributeWarning()
    {
        // The stat list is built only when total combat power rose. Each of the eight stats is
        // listed only if it grew, e.g. HP 1000 to 1150 gives a "+ 150" line; stats that fell are
        // left out.
        if (oldMainCharComboPower < Game.PlayerData.m_MainChar.GetCombatPower())
        {
            List<string> extraAttrs = new List<string>();
            cs_equip_panel equip = Game.PlayerData.GetEquipPanel();
            if (equip.m_i32HP > myOldEquip.m_i32HP)
            {
                extraAttrs.Add("[00FF00] " + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.hp) + " + " + (equip.m_i32HP - myOldEquip.m_i32HP) + "[-]");
            }
            if (equip.m_i32DamageMin > myOldEquip.m_i32DamageMin)
            {
                extraAttrs.Add("[00FF00] " + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.minimum_damage) + " + " + (equip.m_i32DamageMin - myOldEquip.m_i32DamageMin) + "[-]");
            }
            if (equip.m_i32DamageMax > myOldEquip.m_i32DamageMax)
            {
                extraAttrs.Add("[00FF00] " + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.maximum_damage) + " + " + (equip.m_i32DamageMax - myOldEquip.m_i32DamageMax) + "[-]");
            }
            if (equip.m_i32Defense > myOldEquip.m_i32Defense)
            {
                extraAttrs.Add("[00FF00] " + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.defense) + " + " + (equip.m_i32Defense - myOldEquip.m_i32Defense) + "[-]");
            }
            if (equip.m_i32HitLevel > myOldEquip.m_i32HitLevel)
            {
                extraAttrs.Add("[00FF00] " + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.hit_rating) + " + " + (equip.m_i32HitLevel - myOldEquip.m_i32HitLevel) + "[-]");
            }
            if (equip.m_i32DodgeLevel > myOldEquip.m_i32DodgeLevel)
            {
                extraAttrs.Add("[00FF00] " + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.evade_rating) + " + " + (equip.m_i32DodgeLevel - myOldEquip.m_i32DodgeLevel) + "[-]");
            }
            if (equip.m_i32CriLevel > myOldEquip.m_i32CriLevel)
            {
                extraAttrs.Add("[00FF00] " + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.crit_rating) + " + " + (equip.m_i32CriLevel - myOldEquip.m_i32CriLevel) + "[-]");
            }
            if (equip.m_i32CriDamage > myOldEquip.m_i32CriDamage)
            {
                extraAttrs.Add("[00FF00] " + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.critical_damage) + " + " + (equip.m_i32CriDamage - myOldEquip.m_i32CriDamage) + "[-]");
            }
            if (extraAttrs.Count > 0)
            {
                // The prompt is placed at the local position of the viewport's parent.
                UI.PromptUI.ShowAsyncAttributeWarning(extraAttrs.ToArray(), ViewPort.transform.parent.localPosition);
            }
        }

        // Both baselines are retaken whether or not power rose, so a drop becomes the new
        // reference.
        oldMainCharComboPower = Game.PlayerData.m_MainChar.GetCombatPower();
        myOldEquip = Game.PlayerData.GetEquipPanel().Clone() as cs_equip_panel;
    }
}
