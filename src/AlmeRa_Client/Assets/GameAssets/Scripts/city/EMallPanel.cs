/*
 * Shows the mall as a horizontal, draggable row of items built from the emall table, with the
 * player's currency and a shortcut button to a spending activity. OnCreatePanel registers events,
 * measures the viewport and builds emallItemIndexs once, keeping only rows with a nonzero sort
 * field. OnShowPanel and successful purchase answers call EmallItemsUpdate, which builds the row
 * when ListRoot is empty and otherwise refreshes the existing items. When there are more entries
 * than fit plus two, a cs_common_cache creates and destroys items through CreateItem and
 * DestroyItem. Update feeds it the viewport x each frame; with fewer entries every item is created
 * up front.
 */
using UnityEngine;
using System.Collections.Generic;

public class EMallPanel : GamePanel
{
    /// <summary>
    /// Horizontal spacing between items; it also sets how many items fit in viewSize.
    /// </summary>
    private const int OBJ_LIST_INTERVAL = 325;

	public UILabel 		LabelRMB;
	public UILabel 		EmallActivityBtnName;

	public UIViewport 	Viewport;
	public Transform 	ListRoot;

    private Object  itemPrefab;
    /// <summary>
    /// First visible entry; it is shared with the cache by ref, and CreateItems resets it to 0.
    /// </summary>
    private int     startIndex;
    private float   viewSize; 

    private cs_common_cache commonCache;
    /// <summary>
    /// Sorted list whose positionIndex points back to the emall table row each entry comes from.
    /// </summary>
    private List<ListSortObject> emallItemIndexs = new List<ListSortObject>();
    
    void Update()
    {
        if (commonCache != null)
        {
            // The cache runs only when CommonCacheInit created it, that is, only for lists too
            // long to build in full.
            commonCache.DragCameraUpdate(false, emallItemIndexs.Count, Viewport.transform.localPosition.x, OBJ_LIST_INTERVAL, viewSize, ref startIndex);
        }    
    }

	protected override void OnCreatePanel()
	{
		RegisterEvent(GameEvent.ROLE_ATTR, OnPlayerAttrUpdate);
		RegisterEvent(GameEvent.OsaInfoUpdate, OnOsaInfoUpdate);
		RegisterEvent<ZM_TASK_TYPE>(GameEvent.TaskUpdate, OnQuestUpdate);
		RegisterEvent(GameEvent.PurchaseAnswer, OnPurchaseAnswer);

        Viewport.sourceCamera = GameUI.UICamera;
        Viewport.enabled = true;
        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "DragCameraItem");
        // Visible width, taken from the viewport's corner markers.
        viewSize = Viewport.bottomRight.localPosition.x - Viewport.topLeft.localPosition.x;

		GameUITool.SetLabel(EmallActivityBtnName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GotoBtnName14)); //前往消费送好礼活动

        LoadItemIndexs();
	}

	protected override void OnDestroyPanel()
	{
        CommonCacheUnInit();
		GameUITool.DestroyChildren(ListRoot, "Remove");
        itemPrefab = null;
	}

	protected override void OnShowPanel()
	{
		OnPlayerAttrUpdate();
		OnOsaInfoUpdate();
        EmallItemsUpdate();
	}

	private void OnPlayerAttrUpdate()
	{
		GameUITool.SetLabel(LabelRMB, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ingot, ConvertString.FormatValueShort((uint)Game.PlayerData.m_i32RMB)));
	}

	private void OnOsaInfoUpdate()
	{	
		OnQuestUpdate(ZM_TASK_TYPE.MAIN);
	}

	private void OnQuestUpdate(ZM_TASK_TYPE questType)
	{
		if(questType == ZM_TASK_TYPE.MAIN)
		{
			// The activity button stays hidden until main task progress reaches the quest returned
			// for this function. After that it shows only while the activity is enabled.
			int emallQuestId = dbc.m_CityTabel.GetFunctionQuestProgress(10);

			if (emallQuestId > Game.PlayerData.m_i32MainTaskProgress)
			{
				GameUITool.SetParentActive(EmallActivityBtnName, false);
			}
			else
			{
				cs_osa_info_base_panel osaBase = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.activity_consume_compensate);
				GameUITool.SetParentActive(EmallActivityBtnName, osaBase != null);
			}
		}
	}

	private void OnPurchaseAnswer()
	{
		if (Game.PlayerData.m_PruchaseAnswer.m_i32ErrorCode == 0)
		{
            EmallItemsUpdate();
		}
	}

    private void LoadItemIndexs()
    {
        cs_table_list list = dbc.m_Table.m_csTableEmall;
        for (int i = 0; i < list.m_i32Num; ++i)
        {
            // Rows with sort 0 are left out of the mall.
            if (list.m_csTableBase[i].m_u16Sort == 0)
            {
                continue;
            }
            ListSortObject sortObj = new ListSortObject();
            sortObj.sortFirst = (int)(list.m_csTableBase[i].m_u16Sort);
            // The secondary key is always 0, so only m_u16Sort orders the entries.
            sortObj.sortSecond = 0;
            sortObj.positionIndex = i;
            emallItemIndexs.Add(sortObj);
        }
        emallItemIndexs = ListSortObject.Sort(emallItemIndexs);
    }

    private void EmallItemsUpdate()
    {
        // Items are created only when ListRoot is empty; later calls refresh the existing objects
        // in place.
        if (ListRoot.childCount == 0)
        {
            CreateItems();
        }
        else
        {
            for (int i = 0; i < ListRoot.childCount; i++)
            {
                ListRoot.GetChild(i).GetComponent<DragCameraItem>().EmallItemUpdate();
            }
        }
	}

	private void CreateItems()
	{
		startIndex = 0;
		// The viewport is put back to x = 0 to match startIndex = 0, so the cache starts from the
		// first entry.
		Viewport.gameObject.transform.localPosition = new Vector3(0, Viewport.transform.localPosition.y, Viewport.transform.localPosition.z);
		CommonCacheUnInit();
		// For example, viewSize 1000 gives FloorToInt(1000 / 325) = 3 visible slots, and the cache
		// is used once there are more than 5 entries.
		int viewNum = Mathf.FloorToInt(viewSize / OBJ_LIST_INTERVAL);
		if(emallItemIndexs.Count > viewNum + 2)
		{
			CommonCacheInit(viewNum);
		}
		else 
		{
            CreateList(viewNum);
		}
	}

    private void CreateList(int viewNum)
    {
        for (int i = 0; i < emallItemIndexs.Count; ++i)
        {
			CreateListItem(i);
        }
    }

    private GameObject CreateListItem(int index)
    {
        GameObject item = (Instantiate(itemPrefab)) as GameObject;
        item.transform.parent = ListRoot;
        // Items are laid out left to right, 325 apart, by their sorted position.
        item.transform.localPosition = new Vector3(index * OBJ_LIST_INTERVAL, 0);
        item.transform.localScale = Vector3.one;
        item.GetComponent<DragCameraItem>().EmallItemInit(emallItemIndexs[index].positionIndex);

        // Dragging is enabled only when the entries are wider than the view. For example, 3
        // entries in a 1000-wide view gives 3 > 3.07, which is false, so no drag.
        item.GetComponent<UIDragCamera>().draggableCamera = (emallItemIndexs.Count > viewSize / OBJ_LIST_INTERVAL) ? Viewport.GetComponent<UIDraggableCamera>() : null;

        return item;
    }

    private void CommonCacheInit(int viewNum)
    {
        commonCache = new cs_common_cache();
        // The cache is sized to the visible slots plus two, and viewNum + 1 items are requested
        // from startIndex at start.
        commonCache.Init(viewNum + 2, /*friendObj*/null, CreateItem, DestroyItem);
        commonCache.Get(startIndex, viewNum + 1);
    }

    private void CommonCacheUnInit()
    {
        if (commonCache != null)
        {
            commonCache.UnInit();
            commonCache = null;
        }
    }

    object CreateItem(object obj, int index)
    {
        // Indices past the last entry yield no object.
        if (index < emallItemIndexs.Count)
        {
            return CreateListItem(index);
        }
        return null;
    }

    void DestroyItem(object obj, object item)
    {
        if (item != null)
        {
            GameObject gameObj = item as GameObject;
            gameObj.GetComponent<DragCameraItem>().Remove();
            GameUITool.Destroy(gameObj);
            item = null;
        }
    }

	public void GotoEmallActivityClick()
	{
		// Closes all panels before opening the activity panel.
		GameUI.CloseAll();
		GameUI.OpenPanel("activity_consume_compensate");
	}

	public void GotoTopUpClick()
	{
		GameUI.CloseAll();
		GameUI.OpenPanel("recharge");
	}
}
