/*
 * Lists the main character's worn equipment that meets the server's inlay quality threshold, ranks
 * it by runestone inlay state, and opens the runestone swap panel when a row is clicked. Each show
 * rebuilds the list. LoadEquipList fills equipList, the remembered scroll offset is clamped to the
 * new length, and rows are then built. Short lists get every row at once; lists longer than two
 * screens get rows on demand through a cs_common_cache, which receives CreateItem and DestroyItem
 * and is driven from Update. Each row stores its source as "1-index" in its name and click
 * parameter, and SelectItemClick parses that back.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelEquipInlay : GamePanel
{
	public Transform m_kListRoot;

	//竖向滑动部分
    int startIndex;
    float panelHeight;
    /// <summary>
    /// Set only while the list is longer than two screens. Update feeds it the list length, scroll
    /// offset, cell height and viewport height each frame, and it may move startIndex.
    /// </summary>
    cs_common_cache commonCache;

	Object itemPrefab;

	List<ListSortObject> equipList = new List<ListSortObject>();

    void Update()
    {
        if (commonCache != null)
        {
            commonCache.Update(true, equipList.Count, m_kListRoot.parent.transform.localPosition.y, 0,
                                ConstValue.NormalCellHigh, panelHeight, ref startIndex);
        }
    }

    protected override void OnCreatePanel()
    {
        panelHeight = m_kListRoot.parent.GetComponent<UIPanel>().height;

		itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "ItemListItem");
    }

    protected override void OnShowPanel()
    {
        Init();
    }

    protected override void OnDestroyPanel()
    {
        CommonCacheUnInit();

		itemPrefab = null;

        GameUITool.DestroyChildren(m_kListRoot, "Remove");
    }

    void Init()
    {
        // The old cache and rows are torn down first, so repeated shows never stack new rows on
        // old ones.
        CommonCacheUnInit();

        GameUITool.DestroyChildren(m_kListRoot, "Remove");

		LoadEquipList();
		// This is the number of rows visible at once, rounded up. A 500-high viewport with
		// 100-high cells gives 5, and on-demand building then starts above 10 rows.
		int iViewNum = Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);

		//滚动条控制
		if (m_kListRoot.parent.transform.localPosition.y < 0 || equipList.Count < iViewNum)
		{
			// A negative offset, or a list shorter than one screen, snaps to the top. clipOffset
			// is always set to the negated position.
			m_kListRoot.parent.transform.localPosition = new Vector3(m_kListRoot.parent.transform.localPosition.x, 0, m_kListRoot.parent.transform.localPosition.z);

			m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);
		}
		else if (m_kListRoot.parent.transform.localPosition.y > equipList.Count * ConstValue.NormalCellHigh - panelHeight)
		{
			// An offset past the end is pulled back to the last full screen. With 8 rows of 100
			// and a 500 viewport, that is 800 - 500 = 300.
			m_kListRoot.parent.transform.localPosition = new Vector3(m_kListRoot.parent.transform.localPosition.x, equipList.Count * ConstValue.NormalCellHigh - panelHeight, m_kListRoot.parent.transform.localPosition.z);

			m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, panelHeight - equipList.Count * ConstValue.NormalCellHigh);
		}

		if (equipList.Count > iViewNum * 2)
		{
			// The first built row is half a screen above the visible top. An offset of 1200 gives
			// floor(12 - 2.5) = 9, and negative results clamp to 0.
			startIndex = Mathf.FloorToInt(m_kListRoot.parent.transform.localPosition.y / ConstValue.NormalCellHigh - iViewNum / 2f);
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
        // Both calls size the window at two screens of rows, and Get requests that many rows
        // starting at startIndex.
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
		if(iIndex < equipList.Count)
			return CreateListItem(iIndex);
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
		equipList.Clear();
		cs_packet_event_config netConfig = Game.PlayerData.m_csServerConfig;

		cs_item_data itemData;
		ListSortObject listSortObj;

		int length = Game.PlayerData.m_MainChar.m_pEquip.Length;
		for (int i = 0; i < length; i++)
		{
			itemData = Game.PlayerData.m_MainChar.m_pEquip[i];
			if (itemData == null)// 防止服务器下发空数据
			{
				continue;
			}
			// Quality ids are compared one-based against the server threshold. Id 2 counts as 3,
			// so it is skipped when the config requires 4.
			if (itemData.m_u32QualityId + 1 < netConfig.m_u16EquipInlayNeedQuality)
			{
				continue;
			}
			
			listSortObj = new ListSortObject();
			listSortObj.sortFirst = GetSortState(itemData);
			// Quality is negated, so a higher quality gives a smaller secondary key: id 4 gives -5
			// and id 1 gives -2.
			listSortObj.sortSecond = -((int) itemData.m_u32QualityId + 1);
			listSortObj.positionIndex = i;
			// Every entry built here is worn equipment, so every row gets the "1-" prefix.
			listSortObj.m_bState = true;
			equipList.Add(listSortObj);
		}
		
		equipList = ListSortObject.Sort(equipList);
	}

	//装备是否可以镶嵌，状态 0：可以镶嵌，1：镶嵌更高级符石，2：可以置换(有低级符石)，3：余额不足，不能镶嵌
	int GetSortState(cs_item_data itemData)
	{
		// A nonzero runestone index is one-based into m_kItem, and 0 means no stone. Equipment
		// with a stone ends as CAN_NOT or CAN_CHANGE. Only equipment without one reaches the CAN,
		// CAN_REPLACE and lack-of-coin checks.
		if (itemData.m_u16RunestoneIndex > 0)
		{
			cs_runestone_item runestoneItem = Game.PlayerData.m_kRunestoneItemData.m_kItem[itemData.m_u16RunestoneIndex - 1];
			if (Game.PlayerData.m_kRunestoneItemData.MaxPowerRunestoneExsit(runestoneItem, itemData.m_iStartLevel))
			{
				return (int) RESTONE_INLAY_STATE.CAN_NOT;
			}
			else
				return (int) RESTONE_INLAY_STATE.CAN_CHANGE;
		}
		if (Game.PlayerData.m_kRunestoneItemData.RunestoneCanBeInlayed(itemData.m_u32EquipType, itemData.m_iStartLevel))
		{
			return (int) RESTONE_INLAY_STATE.CAN;
		}
		else if (Game.PlayerData.m_kRunestoneItemData.RunestoneExsit(itemData.m_u32EquipType))
		{
			return (int) RESTONE_INLAY_STATE.CAN_REPLACE;
		}
		else
			return (int) RESTONE_INLAY_STATE.CAN_NOT_BY_LACK_OF_COIN;
	}

	string GetInlayState(int state, cs_item_data itemData)
	{
		switch((RESTONE_INLAY_STATE)state)
		{
			case RESTONE_INLAY_STATE.CAN:
			case RESTONE_INLAY_STATE.CAN_REPLACE:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipInlay_can_inlay);
			case RESTONE_INLAY_STATE.CAN_CHANGE:
			case RESTONE_INLAY_STATE.CAN_NOT:
				// These two states come only from the branch where m_u16RunestoneIndex is above 0,
				// so index - 1 points at a real slot.
				uint iRunestoneID = Game.PlayerData.m_kRunestoneItemData.m_kItem[itemData.m_u16RunestoneIndex - 1].m_uiID;
				return StringColor.GetEquipColor((int) dbc.m_Table.GetRunestoneColor(iRunestoneID)) + dbc.m_Table.GetRunestoneName(iRunestoneID);
			case RESTONE_INLAY_STATE.CAN_NOT_BY_LACK_OF_COIN:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemListItem_3);
		}
		return string.Empty;
	}
	
	void CreateEquipList(int iViewNum)
	{
		//创建装备条目
		for (int i = 0; i < equipList.Count; i++)
		{
			CreateListItem(i);
		}
	}
	
	GameObject CreateListItem(int index)
	{
		GameObject obj = Instantiate(itemPrefab) as GameObject;
		// Prefix 1 means m_pEquip and prefix 0 means m_pItem. SelectItemClick and the data lookup
		// below both read this encoding.
		obj.name = equipList[index].m_bState ? "1-" + equipList[index].positionIndex : "0-" + equipList[index].positionIndex;
		obj.transform.parent = m_kListRoot;
		obj.transform.localPosition = new Vector3(0, -ConstValue.NormalCellHigh * index);
		obj.transform.localScale = Vector3.one;
		obj.GetComponent<UIDragScrollView>().scrollView = m_kListRoot.parent.GetComponent<UIScrollView>();
		ButtonCallBack equipSelectButton = obj.GetComponent<ButtonCallBack>();
		equipSelectButton.callBackFunction = SelectItemClick;
		equipSelectButton.parameter = equipList[index].m_bState ? "1-" + equipList[index].positionIndex : "0-" + equipList[index].positionIndex;

		//滚动条
        UIScrollView scrollView = m_kListRoot.parent.GetComponent<UIScrollView>();
        obj.GetComponent<UIDragScrollView>().scrollView = scrollView;
		//数据显示
		cs_item_data itemData = equipList[index].m_bState ? Game.PlayerData.m_MainChar.m_pEquip[equipList[index].positionIndex] : 
			Game.PlayerData.m_pItem[equipList[index].positionIndex];

		// The state text comes from sortFirst, which is computed at load time and only refreshed
		// by the next Init.
		obj.GetComponent<ItemListItem>().ShowInlayEquipItem(itemData, scrollView, equipList[index].m_bState ? 
        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_has_wear) : 
        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_not_to_wear), 
				GetInlayState(equipList[index].sortFirst, itemData));
		return obj;
	}

	void SelectItemClick(string param)
	{
		string[] sTmp = param.Split('-');
		ZM_PACKAGE_TYPE bagType = "1" == sTmp[0] ? ZM_PACKAGE_TYPE.CHAR_EQUIP : ZM_PACKAGE_TYPE.ITEM;
		int iEquipPosIndex = int.Parse(sTmp[1]);
		
		cs_item_data itemData = bagType == ZM_PACKAGE_TYPE.CHAR_EQUIP ? Game.PlayerData.m_MainChar.m_pEquip[iEquipPosIndex] : 
			Game.PlayerData.m_pItem[iEquipPosIndex];

		// The swap panel opens if the equipment already holds a stone or a stone for its equip
		// type exists; otherwise a lack-of-runestone popup shows.
		if (itemData.m_u16RunestoneIndex > 0 || Game.PlayerData.m_kRunestoneItemData.RunestoneExsit(itemData.m_u32EquipType))
		{
			GameUI.OpenPanel<ZM_PACKAGE_TYPE, int>("runestone_change", bagType, iEquipPosIndex);
		}
		else
		{
			UI.PromptUI.ShowPopupPanel(PopupType.RUNESTONE_LACK);
		}
	}
}
