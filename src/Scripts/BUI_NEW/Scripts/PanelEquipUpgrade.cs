/*
 * Lists worn equipment followed by upgradable bag items. A clicked row opens the upgrade detail
 * panel, or, for an item at max level, leads toward the evolve panel. OnShowPanel refreshes the
 * coin label, reloads showList and rebuilds rows. Short lists get every row at once; lists longer
 * than two screens get rows on demand through cs_common_cache, driven from Update. Each row's
 * click parameter is "1-index" or "0-index": the prefix names m_pEquip or m_pItem and the number
 * is the slot, which SelectItemClick parses back.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelEquipUpgrade : GamePanel
{
	public UILabel	myCoinLabel;
	public Transform listRoot;

	//竖向滑动部分
	int startIndex;
	float panelHeight;
	cs_common_cache commonCache;

	Object itemPrefab;

	List<ListSortObject> showList = new List<ListSortObject>();

	void Update()
    {
        if (commonCache != null)
        {
            commonCache.Update(true, showList.Count, listRoot.parent.transform.localPosition.y, 0,
                                ConstValue.NormalCellHigh, panelHeight, ref startIndex);
        }
    }

    protected override void OnCreatePanel()
    {
        panelHeight = listRoot.parent.GetComponent<UIPanel>().height;

		itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "ItemListItem");
    }

    protected override void OnDestroyPanel()
    {
        CommonCacheUnInit();

		itemPrefab = null;

        GameUITool.DestroyChildren(listRoot, "Remove");
    }

    protected override void OnShowPanel()
    {
		myCoinLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.coins, ConvertString.FormatValueShort(Game.PlayerData.m_u32Money));

		CommonCacheUnInit();
        GameUITool.DestroyChildren(listRoot, "Remove");
		LoadEquipList();
		// This is the number of rows visible at once, rounded up. A 500-high viewport with
		// 100-high cells gives 5, and on-demand building starts above 10 rows.
		int iViewNum = Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);

		//滚动条控制
		if (listRoot.parent.transform.localPosition.y < 0 || showList.Count < iViewNum)
		{
			// Negative offsets, and lists shorter than one screen, reset to the top. clipOffset is
			// set to the negated position alongside.
			listRoot.parent.transform.localPosition = new Vector3(listRoot.parent.transform.localPosition.x, 0, listRoot.parent.transform.localPosition.z);

			listRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);
		}
		else if (listRoot.parent.transform.localPosition.y > showList.Count * ConstValue.NormalCellHigh - panelHeight)
		{
			// An offset past the end is pulled back to count * cell - viewport, for example 8 *
			// 100 - 500 = 300.
			listRoot.parent.transform.localPosition = new Vector3(listRoot.parent.transform.localPosition.x, showList.Count * ConstValue.NormalCellHigh - panelHeight, listRoot.parent.transform.localPosition.z);

			listRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, panelHeight - showList.Count * ConstValue.NormalCellHigh);
		}

		if (showList.Count > iViewNum * 2)
		{
			// The first built row is half a screen above the visible top. An offset of 1200 gives
			// floor(12 - 2.5) = 9, and the result is clamped at 0.
			startIndex = Mathf.FloorToInt(listRoot.parent.transform.localPosition.y / ConstValue.NormalCellHigh - iViewNum / 2f);
			startIndex = startIndex < 0 ? 0 : startIndex;
			CommonCacheInit(iViewNum);
		}
		else
		{
			CreateEquipList(iViewNum);
		}
    }

    void CommonCacheInit(int viewNum)
    {
        commonCache = new cs_common_cache();
        commonCache.Init(viewNum * 2, null, CreateItem, DestroyItem);
        commonCache.Get(startIndex, viewNum * 2);
    }

    void CommonCacheUnInit()
    {
        if (commonCache != null)
        {
            commonCache.UnInit();
            commonCache = null;
        }
    }

    object CreateItem(object kObject, int iIndex)
    {
		if (iIndex < showList.Count)
		{
			// m_bState picks the source array: true reads worn equipment and false reads the bag.
			// iIndex is the row position used for layout.
			if (showList[iIndex].m_bState)
				return CreateListItem(Game.PlayerData.m_MainChar.m_pEquip[showList[iIndex].positionIndex], 
					showList[iIndex].m_bState, showList[iIndex].positionIndex, iIndex);
			else
				return CreateListItem(Game.PlayerData.m_pItem[showList[iIndex].positionIndex], 
					showList[iIndex].m_bState, showList[iIndex].positionIndex, iIndex);
		}

            return null;
    }

    void DestroyItem(object kObject, object kItem)
    {
        if (kItem != null)
        {
            GameObject obj = kItem as GameObject;

            GameUITool.Destroy(obj);

            kItem = null;
        }
    }

    public void LoadEquipList()
    {
        showList.Clear();

		cs_item_data itemData;
		ListSortObject listSortObj;

        //装备列表
		for (int i = 0; i < Game.PlayerData.m_MainChar.m_pEquip.Length; i++)
		{
			itemData = Game.PlayerData.m_MainChar.m_pEquip[i];
			if(itemData != null)
			{
				listSortObj = new ListSortObject();
				// Worn items sort on their level-up sort index alone, with a secondary key of 0.
				listSortObj.sortFirst = itemData.m_i32LevelupSortIndex;
				listSortObj.sortSecond = 0;
				listSortObj.positionIndex = i;
				listSortObj.m_bState = true;
				showList.Add(listSortObj);
			}
		}

		// The worn and bag lists are sorted separately and the bag list is appended, so every worn
		// row comes before every bag row.
		showList = ListSortObject.Sort(showList);

        List<ListSortObject> bagList = new List<ListSortObject>();
        cs_item_data kItemData;
        //包裹装备列表
        for (int i = 0; i < Game.PlayerData.m_pItem.Length; i++)
        {
			kItemData = Game.PlayerData.m_pItem[i];
            // A bag item is listed only if its level-up sort index is positive, while a worn item
            // only has to be non-null.
            if (kItemData != null && kItemData.m_i32LevelupSortIndex > 0)
            {
				listSortObj = new ListSortObject();
				listSortObj.sortFirst = Game.PlayerData.m_pItem[i].m_i32LevelupSortIndex;
				listSortObj.sortSecond = 0;
				listSortObj.positionIndex = i;
				listSortObj.m_bState = false;
				bagList.Add(listSortObj);
            }
        }

		bagList = ListSortObject.Sort(bagList);
		showList.AddRange(bagList);
    }

	void CreateEquipList(int viewNum)
	{
		//创建装备条目
		cs_item_data itemData;
		for (int i = 0; i < showList.Count; i++)
		{
			if (showList[i].m_bState)
				itemData = Game.PlayerData.m_MainChar.m_pEquip[showList[i].positionIndex];
			else
				itemData = Game.PlayerData.m_pItem[showList[i].positionIndex];

			CreateListItem(itemData, showList[i].m_bState, showList[i].positionIndex, i);
		}
	}

	/// <summary>
	/// index is the slot in the source array and goes into the click parameter. position is the row
	/// and sets y = -cell * position, so row 3 with 100-high cells sits at -300.
	/// </summary>
	GameObject CreateListItem(cs_item_data itemData, bool isWearing, int index, int position)
	{
		GameObject obj = Instantiate(itemPrefab) as GameObject;
		obj.transform.parent = listRoot;
		obj.transform.localPosition = new Vector3(0, -1 * ConstValue.NormalCellHigh * position);
		obj.transform.localScale = Vector3.one;

		ButtonCallBack equipSelectButton = obj.GetComponent<ButtonCallBack>();
		equipSelectButton.callBackFunction = SelectItemClick;
		string typeString = string.Empty;
		if (isWearing)
		{
			typeString = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_has_wear);
			equipSelectButton.parameter = "1-" + index;
		}
		else
		{
			typeString = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_not_to_wear);
			equipSelectButton.parameter = "0-" + index;
		}

		//滚动条
		UIScrollView scrollView = listRoot.parent.GetComponent<UIScrollView>();
		obj.GetComponent<UIDragScrollView>().scrollView = scrollView;
		//数据显示
		obj.GetComponent<ItemListItem>().ShowEquipItemExp(itemData, scrollView, typeString, isWearing);
		return obj;
	}

	void LeaveForEvolve(ZM_PACKAGE_TYPE bagType, int equipIndex)
	{
		CitySheetFormTab sheet = dbc.m_uiTable.GetSheetFormTab("equip", "equip_evolve");
		// The player is blocked only when the sheet exists and main task progress is below its
		// OpenTaskProgress, so a missing sheet lets the player through. The warning uses a default
		// text when the sheet has no message.
		if (sheet != null && Game.PlayerData.m_i32MainTaskProgress < sheet.OpenTaskProgress)
			UI.PromptUI.ShowWarning(string.IsNullOrEmpty(sheet.MessageWhenNotOpen) ?
				Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.no_open_1) : sheet.MessageWhenNotOpen);
		else
		{
			// The current panel closes before the evolve detail panel opens.
			GameUI.CloseCurrent();
			GameUI.OpenPanel<ZM_PACKAGE_TYPE, int>("equip_evolve_detail", bagType, equipIndex);
		}
	}

	public void SelectItemClick(string param)
	{
		string[] sTmp = param.Split('-');
		// Any prefix other than "1" is read as the bag.
		ZM_PACKAGE_TYPE bagType = "1" == sTmp[0] ? ZM_PACKAGE_TYPE.CHAR_EQUIP : ZM_PACKAGE_TYPE.ITEM;
		int index = int.Parse(sTmp[1]);

		cs_item_data itemData = bagType == ZM_PACKAGE_TYPE.CHAR_EQUIP ? Game.PlayerData.m_MainChar.m_pEquip[index] : Game.PlayerData.m_pItem[index];
		//满级判断
		if(itemData.m_i32Level >= itemData.m_i32EquipMaxLevel)
		{
			// At max level, the evolve offer appears only if m_i32MaterialNum is above 0 or stars
			// are below the maximum, and the lambda captures bagType and index for LeaveForEvolve.
			// Otherwise a full-level warning shows.
			if(itemData.m_i32MaterialNum > 0 || itemData.m_iStartLevel < itemData.m_u16MaxStarLevel)
				UI.PromptUI.ShowPopupPanel(PopupType.EquipFullLevelGotoEvolve, 
				   ()=>{LeaveForEvolve(bagType, index);});
			else
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.equip_full_level));
		}
		else
			GameUI.OpenPanel<ZM_PACKAGE_TYPE, int>("equip_upgrade_detail", bagType, index);
	}
}
