/*
 * Lets the player swap what is worn in one equipment slot. The OpenPanel event stores the slot
 * type. Each show then rebuilds a horizontal list of the bag items that fit that slot and the
 * character's career, and auto-selects the first one. Two fixed icons show the worn item on the
 * left and the selected item on the right. The take-off and put-on buttons send bag-slot requests,
 * and any item update closes the panel, so it is rebuilt the next time it opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelChangeEquip : GamePanel
{
    public GameObject equipWearing;
    public GameObject equipOther;

    public GameObject equipRecommend;

    public UILabel takeOffLabel;
    public UIButton takeOffButton;

    public UILabel putOnLabel;
    public UIButton putOnButton;

    public Transform listRoot;
    private Object itemPrefab;
    private ItemIcons mItemIcon1;
    private ItemIcons mItemIcon2;

    /// <summary>
    /// Set only by OnOpenPanel and used to index m_pEquip, so the OpenPanel event has to arrive
    /// before the panel is shown; -1 would be out of range.
    /// </summary>
    private int equipType = -1;
    /// <summary>
    /// Bag index of the selected row, or -1 for none, which keeps the put-on button disabled.
    /// </summary>
    private int equipIndex = -1;
    protected override void OnCreatePanel()
    {
		RegisterEvent<int>(GameEvent.OpenPanel, OnOpenPanel);
		RegisterEvent(GameEvent.UpdateItem, OnUpdateItem);

        // Loaded once and instantiated for every list row in CreateListItem.
        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "DragItemIcons");

        CreateItemIcons();
    }
    protected override void OnDestroyPanel()
    {
        equipWearing.GetComponent<EquipDetail>().Clear();
        equipOther.GetComponent<EquipDetail>().Clear();

        itemPrefab = null;
        GameUITool.DestroyChildren(listRoot, "Remove");

        GameUITool.Destroy(mItemIcon1.gameObject);
        mItemIcon1 = null;
        GameUITool.Destroy(mItemIcon2.gameObject);
        mItemIcon2 = null;
    }

    protected override void OnShowPanel()
    {
        // Rows from the previous show are destroyed first, so repeated shows don't stack duplicate
        // rows.
        GameUITool.DestroyChildren(listRoot, "Remove");
        // Resetting this lets SelectItemClick's change check accept the first row again after the
        // list is rebuilt.
        equipIndex = -1;
        ShowEquipWearing();
        ShowEquipList();

        // ShowEquipList only calls EnableButton through a selection, so this call also covers an
        // empty list.
        EnableButton();
    }
	protected override void OnHidePanel ()
	{
        equipWearing.GetComponent<EquipDetail>().Clear();
        equipOther.GetComponent<EquipDetail>().Clear();
	}
    private void OnOpenPanel(int type)
    {
        equipType = type;
    }
    private void OnUpdateItem()
    {
        GameUI.CloseCurrent();
    }

    /// <summary>
    /// The two icons are placed at x -406 and x 0. They lose their colliders so they take no
    /// clicks, and their names are left-pivoted 50 units right of the icon.
    /// </summary>
    private void CreateItemIcons()
    {
        Object source = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");

        GameObject obj = Object.Instantiate(source) as GameObject;
        obj.transform.parent = transform;
        obj.transform.localPosition = new Vector3(-406, 188);
        obj.transform.localScale = Vector3.one;
        GameUITool.Destroy(obj.GetComponent<BoxCollider>());

        mItemIcon1 = obj.GetComponent<ItemIcons>();
        mItemIcon1.Name.fontSize = 24;
        mItemIcon1.Name.pivot = UIWidget.Pivot.Left;
        mItemIcon1.Name.transform.localPosition = new Vector3(50, 0);

        obj = Object.Instantiate(source) as GameObject;
        obj.transform.parent = transform;
        obj.transform.localPosition = new Vector3(0, 188);
        obj.transform.localScale = Vector3.one;
        GameUITool.Destroy(obj.GetComponent<BoxCollider>());
        mItemIcon2 = obj.GetComponent<ItemIcons>();
        mItemIcon2.Name.fontSize = 24;
        mItemIcon2.Name.pivot = UIWidget.Pivot.Left;
        mItemIcon2.Name.transform.localPosition = new Vector3(50, 0);
    }
    private void ShowEquipWearing()
    {
        // equipType is the slot index into the character's equipment; a null slot hides the
        // worn-item detail.
        cs_item_data itemData = Game.PlayerData.m_MainChar.m_pEquip[equipType];

        if (itemData != null)
        {
            equipWearing.GetComponent<EquipDetail>().ShowEquipDetail(itemData, -1);
            equipWearing.SetActive(true);
			mItemIcon1.ItemInit(itemData, true, 0, null, null, null, false);
        }
        else
        {
            equipWearing.SetActive(false);
        }
    }
    private void ShowEquipList()
    {
        List<ListSortObject> sortList = new List<ListSortObject>();

        ListSortObject sort;
        int length = Game.PlayerData.m_pItem.Length;
        for (int i = 0; i < length; i++)
        {
            cs_item_data itemData = Game.PlayerData.m_pItem[i];
            if (itemData != null)
            {
                // Only items of this slot type that the current career can use are listed.
                if (itemData.m_u32EquipType == equipType && Game.PlayerData.IsSameCareerType(itemData))
                {
                    sort = new ListSortObject();
                    sort.sortFirst = itemData.m_i32WearSortIndex;
                    // Combat power is negated so that, under an ascending sort, power 500 (-500)
                    // sorts ahead of 300 (-300) when the wear sort indexes are equal.
                    sort.sortSecond = -itemData.m_i32CombatPower;
                    // Keeps the bag index, so every sorted row still maps back to its entry in
                    // m_pItem.
                    sort.positionIndex = i;
                    sortList.Add(sort);
                }
            }
        }

        sortList = ListSortObject.Sort(sortList);
        length = sortList.Count;
        for (int i = 0; i < length; i++)
        {
            // Each row gets the bag index as its name and click parameter, and its sorted position
            // for placement.
            CreateListItem(Game.PlayerData.m_pItem[sortList[i].positionIndex], sortList[i].positionIndex, i);
        }

        if (sortList.Count > 0)
        {
            // Auto-selects the first sorted row; equipIndex is -1 at this point, so the selection
            // always applies.
            SelectItemClick(sortList[0].positionIndex.ToString());
        }
        else
        {
            // With nothing to offer, the right-hand detail is hidden, and put-on stays disabled
            // because equipIndex remains -1.
            equipOther.SetActive(false);
        }
        sortList = null;
    }
    private GameObject CreateListItem(cs_item_data itemData, int index, int position)
    {
        GameObject go = Object.Instantiate(itemPrefab) as GameObject;
        go.transform.parent = listRoot;
        // Rows are laid out along x, one SimpleCellHigh apart; position 2 sits at 2 *
        // SimpleCellHigh.
        go.transform.localPosition = new Vector3(position * ConstValue.SimpleCellHigh, 0);
        go.transform.localScale = Vector3.one;
        go.name = index.ToString();

        ButtonCallBack btn = go.GetComponent<ButtonCallBack>();
        btn.callBackFunction = SelectItemClick;
        btn.parameter = index.ToString();

        // Only the first row starts toggled on, matching the auto-selection.
        go.GetComponent<UIToggle>().value = (position == 0) ? true : false;
        go.GetComponent<UIDragScrollView>().scrollView = listRoot.parent.GetComponent<UIScrollView>();

        go.GetComponent<DragItemIcons>().ShowEquipItem(itemData, equipType);
        return go;
    }
    private void EnableButton()
    {
        // Take-off needs an occupied slot; put-on needs a selected bag item.
        GameUITool.EnableButton(takeOffButton, takeOffLabel, (null != Game.PlayerData.m_MainChar.m_pEquip[equipType]));
        GameUITool.EnableButton(putOnButton, putOnLabel, (equipIndex >= 0));
    }
    private void SelectItemClick(string parameter)
    {
        // The parameter is the bag index string set on the row in CreateListItem.
        int index = int.Parse(parameter);
        // Clicking the row that is already selected does nothing.
        if (index != equipIndex)
        {
            equipIndex = index;
            cs_item_data itemData = Game.PlayerData.m_pItem[equipIndex];
            equipOther.GetComponent<EquipDetail>().ShowEquipDetail(itemData, 1);
            equipOther.SetActive(true);
			mItemIcon2.ItemInit(itemData, true, 0, null, null, null, false);

            EnableButton();
        }
    }

    public void TakeOffClick()
    {
        // Take-off addresses the equipment package by slot type; put-on addresses the item package
        // by bag index.
        Game.NetworkRequest.RequestOperateBagSlot(ZM_PACKAGE_TYPE.CHAR_EQUIP, equipType);
    }
    public void PutOnClick()
    {
        Game.NetworkRequest.RequestOperateBagSlot(ZM_PACKAGE_TYPE.ITEM, equipIndex);
    }
    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
}
