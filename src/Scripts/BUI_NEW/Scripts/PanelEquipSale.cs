/*
 * Lists each equipment material that has a sell price and a stock of at least one. The player can
 * pick quantities per row or auto-select low-color materials, and the picks are sent as one sale
 * request. Picks live in saleItemIndexs, keyed by material table index. listItems maps the same
 * index, as a string equal to the row's name, to the rows currently built. OnShowPanel reloads the
 * table, resets every pick to zero and rebuilds rows, either all at once or on demand through
 * cs_common_cache. An EquipMaterialUpdate event triggers that same rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelEquipSale : GamePanel
{
	public UILabel	myCoinLabel;
	public UILabel	equipNumberLabel;
	public UILabel 	equipSelectedLabel;
	public UILabel 	coinGetLabel;

	public Transform	listRoot;

	public UIToggle		autoSelect;

	public UIButton		saleButton;
	public UILabel		saleLabel;

	//竖向滑动部分
	int startIndex;
	float panelHeight;
	cs_common_cache commonCache;

	Object itemPrefab;

	/// <summary>
	/// Dictionary.Add throws on a repeated key, so destroyed rows must be removed from here.
	/// </summary>
	Dictionary<string, GameObject>	listItems = new Dictionary<string, GameObject>();
	List<ListSortObject> showList = new List<ListSortObject>(); 

	//已选择
	Dictionary<int, int> saleItemIndexs = new Dictionary<int, int>();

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
		// ROLE_ATTR refreshes only the coin label. EquipMaterialUpdate reruns OnShowPanel, which
		// drops current picks.
		RegisterEvent(GameEvent.ROLE_ATTR, OnPlayerAttrUpdate);
		RegisterEvent(GameEvent.EquipMaterialUpdate, OnShowPanel);
		

		panelHeight = listRoot.parent.GetComponent<UIPanel>().height;
		itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "ItemListItem");

		// Fills the coin label once, before any event arrives.
		OnPlayerAttrUpdate();
	}

	protected override void OnDestroyPanel()
	{
		listItems.Clear();
		CommonCacheUnInit();

		itemPrefab = null;

		GameUITool.DestroyChildren(listRoot, "Remove");
	}

	protected override void OnShowPanel()
	{
		// listItems is cleared together with the rows, so Add in CreateItem and CreateEquipList
		// never meets a stale key.
		listItems.Clear();
		CommonCacheUnInit();
		GameUITool.DestroyChildren(listRoot, "Remove");

		LoadItemList();
		int iViewNum = Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);

		//滚动条控制
		if (listRoot.parent.transform.localPosition.y < 0 || showList.Count < iViewNum)
		{
			listRoot.parent.transform.localPosition = new Vector3(listRoot.parent.transform.localPosition.x, 0, listRoot.parent.transform.localPosition.z);

			listRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);
		}
		else if (listRoot.parent.transform.localPosition.y > showList.Count * ConstValue.NormalCellHigh - panelHeight)
		{
			listRoot.parent.transform.localPosition = new Vector3(listRoot.parent.transform.localPosition.x, showList.Count * ConstValue.NormalCellHigh - panelHeight, listRoot.parent.transform.localPosition.z);

			listRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, panelHeight - showList.Count * ConstValue.NormalCellHigh);
		}

		if (showList.Count > iViewNum * 2)
		{
			startIndex = Mathf.FloorToInt(listRoot.parent.transform.localPosition.y / ConstValue.NormalCellHigh - iViewNum / 2f);
			startIndex = startIndex < 0 ? 0 : startIndex;
			CommonCacheInit(iViewNum);
		}
		else
		{
			CreateEquipList(iViewNum);
		}
		
		UpdateSelectInfo();
	}

	void OnPlayerAttrUpdate()
	{
		myCoinLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.coins, ConvertString.FormatValueShort(Game.PlayerData.m_u32Money));
	}

	void OnItemSellUpdate()
	{
		if(Game.PlayerData.m_OperateAnswer.m_i32ErrorCode == 0 &&  Game.PlayerData.m_OperateAnswer.m_u32CID == 50)
			OnShowPanel();
	}

	void CommonCacheInit(int iViewNum)
	{
		commonCache = new cs_common_cache();
		commonCache.Init(iViewNum * 2, null, CreateItem, DestroyItem);
		commonCache.Get(startIndex, iViewNum * 2);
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
		if(iIndex < showList.Count)
		{
			GameObject CreatedObj = CreateListItem(iIndex);
			listItems.Add(showList[iIndex].positionIndex.ToString(), CreatedObj);
			return CreatedObj;
		}

		return null;
	}

	void DestroyItem(object kObject, object kItem)
	{
		if (kItem != null)
		{
			GameObject obj = kItem as GameObject;
			// This lookup depends on CreateListItem naming each row with the same positionIndex
			// string used as its key.
			listItems[obj.name] = null;
			listItems.Remove(obj.name);
			GameUITool.Destroy(obj);

			kItem = null;
		}
	}

	bool CanAutoSelect()
	{
		for(int i = 0; i < showList.Count; i++)
		{
			// Returns true as soon as one listed material's color is at or below the server's
			// quick-sell limit. An empty list gives false.
			if(dbc.m_Table.GetEquipMaterialColor((uint)showList[i].positionIndex) <= Game.PlayerData.m_csServerConfig.m_i32QuickSellSort)
				return true;
		}

		return false;
	}

	//加载数据
	void LoadItemList()
	{
		// Each reload sets every listed material's pick back to 0, so the map StartSale sends also
		// holds those zero entries.
		saleItemIndexs.Clear();
		showList.Clear();

		ListSortObject listSortObj;
		
		int length = dbc.m_Table.m_csTableEquipMaterial.m_i32Num;

		int salePrice;
        for (int i = 0; i < length; i++)
        {
			//在shop表数据大于1，且个数大于1的情况下才进入列表
			salePrice = dbc.m_Table.GetEquipMaterialSellPrice((uint)i);
            if (salePrice < 1 || dbc.m_Table.GetEquipMaterialCount((uint)i) < 1)
                continue;

			saleItemIndexs[i] = 0;

			listSortObj = new ListSortObject();
			// Color is the primary sort key and sell price the secondary key.
			listSortObj.sortFirst = (int)dbc.m_Table.GetEquipMaterialColor((uint)i);
			listSortObj.sortSecond = salePrice;
			listSortObj.positionIndex = i;
			listSortObj.m_bState = false;
			showList.Add(listSortObj);
        }
		
		showList = ListSortObject.Sort(showList);
	}

	void CreateEquipList(int iViewNum)
	{
		//创建装备条目
		for (int i = 0; i < showList.Count; i++)
		{
			listItems.Add(showList[i].positionIndex.ToString(), CreateListItem(i));
		}
	}

	GameObject CreateListItem(int index)
	{
		GameObject obj = Instantiate(itemPrefab) as GameObject;
		obj.name = showList[index].positionIndex.ToString();
		obj.transform.parent = listRoot;
		obj.transform.localPosition = new Vector3(0, -ConstValue.NormalCellHigh * index);
		obj.transform.localScale = Vector3.one;

		//滚动条
		UIScrollView scrollView = listRoot.parent.GetComponent<UIScrollView>();
		obj.GetComponent<UIDragScrollView>().scrollView = scrollView;
		int selectedCount;
		// A missing key leaves selectedCount at 0.
		saleItemIndexs.TryGetValue(showList[index].positionIndex, out selectedCount);
		obj.GetComponent<ItemListItem>().ShowSellItem(showList[index].positionIndex,
			selectedCount, scrollView, showList[index].m_bState, SelectItemCallback);

		return obj;
	}

	void UpdateSelectInfo()
	{
		//总本，卖价
		int totalCount = 0, totalPrice = 0;

		foreach(KeyValuePair<int, int> entry in saleItemIndexs)
		{
            totalCount += entry.Value;
			// Price is per unit. Picking 5 of a material that sells for 20 adds 5 to the count and
			// 100 to the total.
			totalPrice += dbc.m_Table.GetEquipMaterialSellPrice((uint)entry.Key) * entry.Value;
		}

		equipSelectedLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipSale_has_select_equip, totalCount.ToString());
		coinGetLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_obtain_coins) + "[00ff00]" + totalPrice.ToString();

		GameUITool.EnableButton(saleButton, saleLabel, totalCount > 0);
	}

	void SelectItemCallback(int index, int count)
	{
		// The count is stored even when it is 0. m_bState records whether anything is picked, and
		// rows rebuilt later receive it through ShowSellItem.
		saleItemIndexs[index] = count;
		SelectedStateUpdate(index, count > 0);
		UpdateSelectInfo();
	}
	
	void SelectedStateUpdate(int iIndex, bool bSelected)
	{
		for (int i = 0; i < showList.Count; i++)
		{
			if (iIndex == showList[i].positionIndex)
			{
				showList[i].m_bState = bSelected;
				break;
			}
		}
	}

	public void AutoSelect()
	{
		// Both branches start from an empty selection. With the toggle on, each material at or
		// below the quick-sell color limit is picked at its full stock and marked, and the rest
		// are unmarked.
		saleItemIndexs.Clear();

		if(autoSelect.value)
		{
			for(int i = 0; i < showList.Count; i++)
			{
				if(dbc.m_Table.GetEquipMaterialColor((uint)showList[i].positionIndex) > Game.PlayerData.m_csServerConfig.m_i32QuickSellSort)
					showList[i].m_bState = false;
				else
				{
					showList[i].m_bState = true;
                   saleItemIndexs[showList[i].positionIndex] = dbc.m_Table.GetEquipMaterialCount((uint)showList[i].positionIndex);
				}
			}

			UIToggle[] toggles;
			// Only rows currently built are in listItems; rows the cache builds later take their
			// state from showList and saleItemIndexs. Each row is expected to hold at least two
			// UIToggle children. Keys are parsed back to table indexes for the color lookup.
			foreach(string key in listItems.Keys)
			{
				toggles = listItems[key].GetComponentsInChildren<UIToggle>();
                if(dbc.m_Table.GetEquipMaterialColor(uint.Parse(key)) > Game.PlayerData.m_csServerConfig.m_i32QuickSellSort)
				{
					toggles[0].value = false;
					toggles[1].value = false;
				}
				else
				{
					toggles[0].value = true;
					toggles[1].value = true;
				}
			}

		}
		else
		{
			
			foreach(GameObject obj in listItems.Values)
			{
				UIToggle[] toggles = obj.GetComponentsInChildren<UIToggle>();
				toggles[0].value = false;
				toggles[1].value = false;
			}
			
			for(int i = 0; i < showList.Count; i++)
			{
				showList[i].m_bState = false;
			}
		}

		UpdateSelectInfo();
	}

	public void StartSale()
	{
		// The button stays disabled until UpdateSelectInfo runs again, for example during a
		// rebuild by OnShowPanel.
		GameUITool.EnableButton(saleButton, saleLabel, false);

		Game.NetworkRequest.RequestSaleEquip(ZM_PACKAGE_TYPE.Material, saleItemIndexs);
	}
}
