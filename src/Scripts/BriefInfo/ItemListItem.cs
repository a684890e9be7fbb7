/*
 * Drives one row of a scrolling item list. Each Show* entry point stores its data (equipment,
 * material, fragment, runestone or soul), reuses or lazily creates one ItemIcons child through
 * CreateItemIcon, binds that icon's drag to the given scroll view and fills the row's labels.
 * Selection state lives in mSelectedCount and mSelectCountCallback. CheckBoxChange, AddCountClick
 * and SubtractCountClick change the count and report (item index, count) through the callback.
 * ItemDetailClick opens a detail panel using whichever data a Show* call stored, chosen by the
 * parameter string it receives.
 */
using UnityEngine;

public class ItemListItem : MonoBehaviour
{
	public UILabel LabelLevel;
	public UILabel LabelInlay;
	public UILabel LabelState;
    public UILabel LabelSpell;
    public UILabel SelectedCount;
    public UILabel StarProgress;
    public UISprite StarSlider;
    public GameObject CultivatedMark;

    public GameObject CheckBox;
    public Transform ListRoot;
    public Transform ListRoot1;

    /// <summary>
    /// Returns the last item set by an equipment path, or the item object that ShowSellItem and
    /// ShowEquipFragItem construct.
    /// </summary>
    public cs_item_data ItemData { get { return itemData; } }

    /// <summary>
    /// Holds the single icon reused by every Show* call. Remove destroys it and sets it back to
    /// null so the next call builds a fresh one.
    /// </summary>
    ItemIcons mItemIcon = null;
    /// <summary>
    /// Receives the item's m_i32Index and the currently selected count.
    /// </summary>
    Callback<int, int> mSelectCountCallback = null;
    int mSelectedCount = 0;

    cs_item_data itemData = null;
    cs_runestone_item runestoneItem = null;
    cs_fabao_data soulItem = null;

    /// <summary>
    /// Tears down the icon and every child under both list roots.
    /// </summary>
    void Remove()
    {
        if (null != mItemIcon)
        {
            GameUITool.Destroy(mItemIcon.gameObject);
            mItemIcon = null;
        }
        GameUITool.DestroyChildren(ListRoot);
        GameUITool.DestroyChildren(ListRoot1);
    }

    /// <summary>
    /// Builds the icon only once. It is parented beside LabelLevel at x -330, and its Name label is
    /// enlarged and moved to the icon's right. A UIDragScrollView is added here because every
    /// caller then sets its scrollView, so dragging the icon scrolls the list.
    /// </summary>
    ItemIcons CreateItemIcon()
    {
        if (null == mItemIcon)
        {
            GameObject obj = GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons")) as GameObject;
            obj.transform.parent = LabelLevel.transform.parent;
            obj.transform.localPosition = new Vector3(-330, 0);
            obj.transform.localScale = Vector3.one;

            obj.AddComponent<UIDragScrollView>();

            mItemIcon = obj.GetComponent<ItemIcons>();
            mItemIcon.Name.fontSize = 27;
			mItemIcon.Name.pivot = UIWidget.Pivot.Left;
			mItemIcon.Name.gameObject.transform.localPosition = new Vector3(56, 30);
        }

        return mItemIcon;
    }

    /// <summary>
    /// Lays out one 30x30 star per max star level, 30 units apart. The first m_iStartLevel stars
    /// use "image91" and the rest use "image90": max 5 at level 2 gives two image91 stars and three
    /// image90 stars.
    /// </summary>
    void CreateStarLevel()
    {
        GameUITool.DestroyChildren(ListRoot);

        Object obj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "SpriteIcon");
        for (int i = 0; i < itemData.m_u16MaxStarLevel; i++)
        {
            GameObject child = Object.Instantiate(obj) as GameObject;
            child.transform.parent = this.ListRoot;
            child.transform.localPosition = new Vector3((int)(30 * i), 0);
            child.transform.localScale = Vector3.one;
            UISprite sprite = child.GetComponent<UISprite>();
            sprite.spriteName = i < itemData.m_iStartLevel ? "image91" : "image90";
            sprite.SetDimensions(30, 30);
        }
    }

    /// <summary>
    /// Fills the star-up progress bar from the count of the material the table requires for the
    /// current star level.
    /// </summary>
    void StarSliderUpdate(cs_item_data itemData)
    {
        uint materialID = dbc.m_Table.GetEquipStarNeedMaterialID(itemData.m_u32EquipType, itemData.m_iStartLevel);
        uint hashID = dbc.m_Table.GetEquipMaterialHashID();
        // A material id below the hash base is offset by that base before the count lookup,
        // matching the ids that ShowSellItem builds (base + index).
        if (materialID < hashID)
        {
            materialID += hashID;
        }
        int hases = dbc.m_Table.GetEquipMaterialCount(materialID);

        int max;
        // At or above max star there is no next level, so the requirement for the last level (max
        // - 1) is used instead.
        if (itemData.m_iStartLevel >= itemData.m_u16MaxStarLevel)
        {
            max = dbc.m_Table.GetEquipStarNeedMaterialCount(itemData.m_u32EquipType, itemData.m_u16MaxStarLevel - 1);
        }
        else
        {
            max = dbc.m_Table.GetEquipStarNeedMaterialCount(itemData.m_u32EquipType, itemData.m_iStartLevel);
        }

        // fillAmount is owned / required, e.g. 3 / 5 = 0.6. A requirement of 0 or less shows a
        // full bar and avoids dividing by zero.
        StarSlider.fillAmount = 0 < max ? (float)hases / (float)max : 1f;
        StarProgress.text = "[00ff00]" + hases + "/" + max;
        GameUITool.SetParentActive(StarSlider, true);
    }

    /// <summary>
    /// Rebuilds the evolve-material icons under ListRoot1. The state number passed to
    /// EvolveMaterialInit is 0 when the material is already placed. Otherwise it is 1 when the
    /// material is neither present, evolvable nor composable; 3 when it is available but the item's
    /// level is below the placing level; and 2 when it is available and the level is high enough.
    /// </summary>
    private void CreateMaterialIcons()
    {
        GameUITool.DestroyChildren(ListRoot1);

        Object obj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
        for (int i = itemData.m_i32MaterialNum - 1; i > -1; --i)
        {
            GameObject child = GameObject.Instantiate(obj) as GameObject;
            child.transform.parent = this.ListRoot1;
            // Slots are laid out right to left, 52 units apart. With 3 materials, slot 2 sits at
            // 0, slot 1 at -52 and slot 0 at -104.
            child.transform.localPosition = new Vector3(-52 * (itemData.m_i32MaterialNum - 1 - i), 0);
            child.transform.localScale = new Vector3(0.6f, 0.6f);
            // The collider is removed so these small icons don't catch clicks meant for the row.
            GameUITool.Destroy(child.GetComponent<BoxCollider>());

            // Bit i of EvolvePlacedFlag marks slot i as already placed.
            if (0 != ((1 << i) & itemData.EvolvePlacedFlag))
            {
                child.GetComponent<ItemIcons>().EvolveMaterialInit(itemData.m_pu32MaterialId[i], 0, false);
            }
            else
            {
                EvolveState state = Game.PlayerData.CheckMaterial(itemData.m_pu32MaterialId[i]);
                if (EvolveState.MaterialExsit == state ||
                    EvolveState.CanEvolve == state ||
                    EvolveState.CanCompose == state)
                {
                    if (itemData.m_i32Level < dbc.m_Table.GetEquipMaterialPlaceNeedLevel(itemData.m_pu32MaterialId[i]))
                    {
                        child.GetComponent<ItemIcons>().EvolveMaterialInit(itemData.m_pu32MaterialId[i], 3, false);
                    }
                    else
                    {
                        child.GetComponent<ItemIcons>().EvolveMaterialInit(itemData.m_pu32MaterialId[i], 2, false);
                    }
                }
                else
                {
                    child.GetComponent<ItemIcons>().EvolveMaterialInit(itemData.m_pu32MaterialId[i], 1, false);
                }
            }
        }
    }

    /// <summary>
    /// EquipItemInit must run first, because it stores itemData and creates mItemIcon, which the
    /// following calls read.
    /// </summary>
    public void ShowEvolveEquipItem(cs_item_data item, UIScrollView scrollView, string state)
    {
        foreach (UIToggle toggle in GetComponentsInChildren<UIToggle>())
        {
            toggle.enabled = false;
        }
        EquipItemInit(item, scrollView, state);
        mItemIcon.ItemInit(item);
        CreateMaterialIcons();
        StarSliderUpdate(item);
    }

    /// <summary>
    /// The selection starts as the whole stack. The checkbox is set up before the icon, and the
    /// icon shows the count.
    /// </summary>
    public void ShowSelectItem(cs_item_data item, UIScrollView scrollView, string state, bool showCheckBox, bool isToggle, Callback<int, int> callBack)
    {
        mSelectedCount = item.m_i32Count;
        mSelectCountCallback = callBack;
        ShowCheckBox(showCheckBox, isToggle);
        EquipItemInit(item, scrollView, state);
        mItemIcon.ItemInit(itemData, true, (uint)item.m_i32Count);
        ShowSelectedCount(isToggle);
    }

    /// <summary>
    /// Builds a cs_item_data for the equipment material at the given index. Its id is hash base +
    /// index, and its max count equals the current count.
    /// </summary>
    public void ShowSellItem(int index, int selectedNum, UIScrollView scrollView, bool isToggle, Callback<int, int> callBack)
    {
        mSelectCountCallback = callBack;
        itemData = new cs_item_data();
        itemData.m_i32Index = index;
        itemData.m_u32ID = dbc.m_Table.GetEquipMaterialHashID() + (uint)index;
        itemData.m_u32EquipType = dbc.m_Table.GetEquipMaterialType(itemData.m_u32ID);
        itemData.m_i32blGodSeal = 0;
        itemData.m_u32Color = dbc.m_Table.GetEquipMaterialColor(itemData.m_u32ID);
        itemData.m_i32Count = dbc.m_Table.GetEquipMaterialCount(itemData.m_u32ID);
        itemData.m_i32MaxCount = itemData.m_i32Count;
        itemData.m_i32SellPrice = dbc.m_Table.GetEquipMaterialSellPrice(itemData.m_u32ID);
        LabelLevel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipSale_offering_price,
            "[ffff00]" + itemData.m_i32SellPrice);

        // A selectedNum below 1 selects the whole stack: 0 with 8 owned selects 8.
        mSelectedCount = (selectedNum < 1 ? itemData.m_i32Count : selectedNum);
        ShowCheckBox(true, isToggle);
        ShowSelectedCount(isToggle);
        mItemIcon = CreateItemIcon();
        mItemIcon.GetComponent<UIDragScrollView>().scrollView = scrollView;
        mItemIcon.EquipMaterialInit(itemData.m_u32ID, true, true, (uint)itemData.m_i32MaxCount);
    }

    public void ShowEquipItem(cs_item_data item, UIScrollView scrollView, string state)
    {
        foreach (UIToggle toggle in GetComponentsInChildren<UIToggle>())
        {
            toggle.enabled = false;
        }
        EquipItemInit(item, scrollView, state);
        mItemIcon.ItemInit(itemData);
    }

    /// <summary>
    /// For an equipped item, the level label is replaced. Below max level it shows the remaining
    /// experience, m_i32CurrLevelExp - m_i32Exp, e.g. 1000 - 650 = 350. At max level it shows only
    /// level and max.
    /// </summary>
    public void ShowEquipItemExp(cs_item_data item, UIScrollView scrollView, string state, bool isEquiped)
    {
        ShowEquipItem(item, scrollView, state);
        if (isEquiped)
        {
            if (itemData.m_i32Level < itemData.m_i32EquipMaxLevel)
            {
                LabelLevel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemListItem_1,
                    itemData.m_i32Level.ToString(), itemData.m_i32EquipMaxLevel.ToString(), (itemData.m_i32CurrLevelExp - itemData.m_i32Exp).ToString());
            }
            else
            {
                LabelLevel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemListItem_2,
                    itemData.m_i32Level.ToString(), itemData.m_i32EquipMaxLevel.ToString());
            }
        }
    }

    public void ShowInlayEquipItem(cs_item_data item, UIScrollView scrollView, string state, string inlayState)
    {
        foreach (UIToggle toggle in GetComponentsInChildren<UIToggle>())
        {
            toggle.enabled = false;
        }

        EquipItemInit(item, scrollView, state);
        LabelInlay.text = inlayState;
        // The up-arrow hint appears when MaxPowerRunestoneExsit reports true for the inlaid
        // runestone, or, with no runestone, when RunestoneCanBeInlayed reports true for this type
        // and star level. Otherwise the sprite name stays null.
        string runeHintSpriteName = null;
        if (item.m_u16RunestoneIndex > 0)
        {
            // The 1-based runestone index is converted to a 0-based list position, as in
            // ItemDetail.
            runestoneItem = Game.PlayerData.m_kRunestoneItemData.m_kItem[item.m_u16RunestoneIndex - 1];
            if (Game.PlayerData.m_kRunestoneItemData.MaxPowerRunestoneExsit(runestoneItem, item.m_iStartLevel))
            {
                runeHintSpriteName = "common_uparrow";
            }
        }
        else
        {
            if (Game.PlayerData.m_kRunestoneItemData.RunestoneCanBeInlayed(item.m_u32EquipType, item.m_iStartLevel))
            {
                runeHintSpriteName = "common_uparrow";
            }
        }
        mItemIcon.ItemInit(itemData, true, 0, runeHintSpriteName);
    }

    /// <summary>
    /// Shared setup for the equipment paths: stores the item, makes sure the icon exists, binds the
    /// scroll view and writes the level and state labels.
    /// </summary>
    private void EquipItemInit(cs_item_data item, UIScrollView scrollView, string state)
    {
        itemData = item;
        mItemIcon = CreateItemIcon();
        mItemIcon.GetComponent<UIDragScrollView>().scrollView = scrollView;
        LabelLevel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level,
            "[ffff00]" + itemData.m_i32Level + "/" + itemData.m_i32EquipMaxLevel);
        LabelState.text = state;
        // The skill label is written only when a skill id is set; otherwise its text is left
        // unchanged. The shown max is m_i32SkillMaxLevel + 1, so level 3 with max 4 displays
        // "3/5".
        if (itemData.m_u32SkillId > 0)
        {
            LabelSpell.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemListItem_4,
                dbc.m_Table.GetSkillName(itemData.m_u32SkillId) + " " + itemData.m_i32SkillLevel + "/" + (itemData.m_i32SkillMaxLevel + 1));
        }
    }

    /// <summary>
    /// When the checkbox is shown, group 0 takes every toggle out of any NGUI radio group so each
    /// toggles on its own. Every toggle's value is set to isToggle whether or not the checkbox is
    /// shown.
    /// </summary>
    private void ShowCheckBox(bool isShow, bool isToggle)
    {
        CheckBox.SetActive(isShow);
        foreach (UIToggle toggle in this.GetComponentsInChildren<UIToggle>())
        {
            if (isShow)
            {
                toggle.group = 0;
            }
            toggle.value = isToggle;
        }
    }

    /// <summary>
    /// Builds a display-only item for a fragment composition. Its index is -1, and the material
    /// type and color come from the composed id.
    /// </summary>
    public void ShowEquipFragItem(int index, UIScrollView scrollView, string state)
    {
        itemData = new cs_item_data();
        itemData.m_i32Index = -1;
        itemData.m_u32ID = dbc.m_Table.GetEquipFragmentComposeID((uint)index);
        itemData.m_u32EquipType = dbc.m_Table.GetEquipMaterialType(itemData.m_u32ID);
        itemData.m_i32blGodSeal = 0;
        itemData.m_u32Color = dbc.m_Table.GetEquipMaterialColor(itemData.m_u32ID);
        mItemIcon = CreateItemIcon();
        mItemIcon.GetComponent<UIDragScrollView>().scrollView = scrollView;
        int curNum = Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum[index];
        int maxNum = dbc.m_Table.GetEquipFragmentNum((uint)index);
        // The fragment count shows red while short and green once enough are owned: 3/10 is red,
        // 10/10 is green.
        LabelLevel.text = curNum < maxNum ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemListItem_5,
            "[ff0000]" + curNum + "/" + maxNum)
            : Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemListItem_5,
            "[00ff00]" + curNum + "/" + maxNum);
        LabelState.text = state;

        foreach (UIToggle toggle in GetComponentsInChildren<UIToggle>())
        {
            toggle.enabled = false;
        }
        mItemIcon.EquipMaterialInit(itemData.m_u32ID, true, false, 0, null);
    }

    /// <summary>
    /// This overload keeps the toggles active for selection; the three-argument overload disables
    /// them.
    /// </summary>
    public void ShowRunestoneItem(cs_runestone_item item, UIScrollView scrollView, string state, bool showCheckBox, bool isToggle)
    {
        ShowCheckBox(showCheckBox, isToggle);
        RunestoneItemInit(item, scrollView, state);
    }

    public void ShowRunestoneItem(cs_runestone_item item, UIScrollView scrollView, string state)
    {
        foreach (UIToggle toggle in GetComponentsInChildren<UIToggle>())
        {
            toggle.enabled = false;
        }
        RunestoneItemInit(item, scrollView, state);
    }

    private void RunestoneItemInit(cs_runestone_item item, UIScrollView scrollView, string state)
    {
        runestoneItem = item;
        // Sets the BtnDetail child's parameter so ItemDetailClick opens the runestone panel. The
        // row must have a child named "BtnDetail".
        transform.Find("BtnDetail").GetComponent<ButtonCallBack>().parameter = "runestone_detail";
        mItemIcon = CreateItemIcon();
        mItemIcon.GetComponent<UIDragScrollView>().scrollView = scrollView;
        LabelState.text = state;
        CultivatedMark.SetActive(runestoneItem.m_u16CultivateIndex > 0);
        mItemIcon.RunestoneItemInit(runestoneItem);
    }

    public void ShowSoulItem(cs_fabao_data item, UIScrollView scrollView, string state, bool showCheckBox, bool isToggle)
    {
        ShowCheckBox(showCheckBox, isToggle);
        SoulItemInit(item, scrollView, state);
    }

    public void ShowSoulItem(cs_fabao_data item, UIScrollView scrollView, string state)
    {
        foreach (UIToggle toggle in GetComponentsInChildren<UIToggle>())
        {
            toggle.enabled = false;
        }
        SoulItemInit(item, scrollView, state);
    }

    /// <summary>
    /// LabelInlay shows the soul's level, and LabelLevel shows current exp over the exp needed to
    /// level up. The detail button is set to open the soul panel.
    /// </summary>
    private void SoulItemInit(cs_fabao_data item, UIScrollView scrollView, string state)
    {
        soulItem = item;
        transform.Find("BtnDetail").GetComponent<ButtonCallBack>().parameter = "soul_detail";
        mItemIcon = CreateItemIcon();
        mItemIcon.GetComponent<UIDragScrollView>().scrollView = scrollView;
        LabelInlay.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level,
            "[ffff00]" + soulItem.m_i32Level);
        LabelLevel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemListItem_6,
            soulItem.m_i32Exp + "/" + soulItem.m_i32LevelUpExp);
        LabelState.text = state;
        mItemIcon.SoulItemInit(soulItem);
    }

    /// <summary>
    /// Opens the panel named by param using the data stored for that kind of row. Equipment opens
    /// with ZM_PACKAGE_TYPE.END and -1 for both ints. Unknown parameters are ignored.
    /// </summary>
    void ItemDetailClick(string param)
    {
        switch (param)
        {
            case "equip_detail":
                GameUI.OpenPanel<cs_item_data, ZM_PACKAGE_TYPE, int, int>(param, itemData, ZM_PACKAGE_TYPE.END, -1, -1);
                break;
            case "runestone_detail":
                GameUI.OpenPanel<cs_runestone_item>(param, runestoneItem);
                break;
            case "soul_detail":
                GameUI.OpenPanel<cs_fabao_data>(param, soulItem);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Nothing is shown without an item. The counter also stays hidden when the max count or the
    /// count is below 2, since a single item needs no count picker.
    /// </summary>
    void ShowSelectedCount(bool isShow)
    {
        if (null == itemData)
        {
            return ;
        }
        if (isShow)
        {
            if (itemData.m_i32MaxCount < 2 || itemData.m_i32Count < 2)
            {
                GameUITool.SetParentActive(SelectedCount, false);
            }
            else
            {
                GameUITool.SetLabel(SelectedCount, mSelectedCount.ToString());
                GameUITool.SetParentActive(SelectedCount, true);
            }
        }
        else
        {
            GameUITool.SetParentActive(SelectedCount, false);
        }
    }

    /// <summary>
    /// The selected state is read from the second UIToggle on this object, so the row needs at
    /// least two. Unchecking sets the count to 0, and re-checking with no count restores the whole
    /// stack. The callback receives 0 when unchecked.
    /// </summary>
    public void CheckBoxChange()
    {
        if(null == itemData || null == mSelectCountCallback)
        {
            return ;
        }

        bool isSelected = this.GetComponents<UIToggle>()[1].value;
        if (false == isSelected)
        {
            mSelectedCount = 0;
        }
        else if (mSelectedCount < 1)
        {
            mSelectedCount = itemData.m_i32Count;
        }

        ShowSelectedCount(isSelected);
        mSelectCountCallback(itemData.m_i32Index, isSelected ? mSelectedCount : 0);
    }

    /// <summary>
    /// The count wraps past the stack size back to 1: with 5 owned, 5 becomes 6, which wraps to 1.
    /// </summary>
    public void AddCountClick()
    {
        mSelectedCount++;
        if (mSelectedCount > itemData.m_i32Count)
        {
            mSelectedCount = 1;
        }

        if (null != mSelectCountCallback)
        {
            mSelectCountCallback(itemData.m_i32Index, mSelectedCount);
        }
        GameUITool.SetLabel(SelectedCount, mSelectedCount.ToString());
    }

    /// <summary>
    /// The count wraps below 1 to the full stack: with 5 owned, 1 becomes 0, which wraps to 5.
    /// </summary>
    public void SubstractCountClick()
    {
        mSelectedCount--;
        if (mSelectedCount < 1)
        {
            mSelectedCount = itemData.m_i32Count;
        }

        if (null != mSelectCountCallback)
        {
            mSelectCountCallback(itemData.m_i32Index, mSelectedCount);
        }
        GameUITool.SetLabel(SelectedCount, mSelectedCount.ToString());
    }
}
