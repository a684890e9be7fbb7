/*
 * Lists the player's runestones in a vertical scroll list built from three groups, each sorted on
 * its own and joined in order: inlayed stones first, then cultivated stones that are not inlayed,
 * then the rest. A list longer than twice the visible row count hands row creation and destruction
 * to cs_common_cache through CreateItem and DestroyItem, with Update passing the scroll position
 * each frame. Shorter lists create every row at once. A successful runestone operation answer
 * rebuilds the whole list through OnShowPanel, and an error answer shows a tip. Clicking a row
 * opens the cultivate detail panel, shows a tip, or opens an attribute-selection popup, depending
 * on the stone's state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class PanelRunestoneCultivate : GamePanel
{
	public UILabel m_kLabelCoin;
	public Transform m_kListRoot;

    /// <summary>
    /// First list position of the cached window; Update changes it by ref as the list scrolls.
    /// </summary>
    int startIndex=0;
    /// <summary>
    /// Height of the clipping panel, read once on creation and used for visible-row counts and
    /// scroll clamping.
    /// </summary>
    float panelHeight=0;
    cs_common_cache commonCache;
    UnityEngine.Object itemPrefab;
    /// <summary>
    /// Each entry holds positionIndex, an index into m_kRunestoneItemData.m_kItem; the entry's own
    /// list index is its row position.
    /// </summary>
    List<ListSortObject> runestoneList = new List<ListSortObject>();

    void Update()
    {
        // The cache exists only in the long-list mode chosen in OnShowPanel; otherwise all rows
        // already exist.
        if (commonCache != null)
        {
            commonCache.Update(true, runestoneList.Count, m_kListRoot.parent.transform.localPosition.y, 0, ConstValue.NormalCellHigh, panelHeight, ref startIndex);
        }
    }

    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.RUNESTONE_OPERATE_ANSWER, RunestoneOperateUpdate);
        panelHeight = m_kListRoot.parent.GetComponent<UIPanel>().height;
        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "ItemListItem");

        // An attribute result left pending from an earlier cultivate is offered again as soon as
        // the panel is created.
        if (Game.PlayerData.m_kUntreatedCultivateAttr != null)
        {
            GameObject resultPopup = UnityEngine.Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "CultivateAttrSelectPopup")) as GameObject;
            resultPopup.name = "CultivateAttrReplacePopup";
            resultPopup.transform.parent = UI.PromptUI.transform;
            resultPopup.transform.localPosition = new Vector3(0, -50, 0);
            resultPopup.transform.localScale = Vector3.one;
            resultPopup.GetComponent<CultivateAttrSelectPopup>().Init(Game.PlayerData.m_kUntreatedCultivateAttr);
        }
    }

    protected override void OnDestroyPanel()
    {
        CommonCacheUnInit();
        itemPrefab = null;
        GameUITool.DestroyChildren(m_kListRoot, "Remove");
    }

    protected override void OnShowPanel()
    {
        // Old rows and any cache are removed first, because this also runs after each successful
        // operation.
        CommonCacheUnInit();
        GameUITool.DestroyChildren(m_kListRoot, "Remove");
        LoadRunestoneList();

        // Visible rows rounded up, e.g. a 450 panel with 100-high cells gives 5.
        int viewNum = Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);
        // Scrolled above the top, or too few rows to fill a view: snap back to the top. Position y
        // and clipOffset move in opposite directions, so both are set together.
        if (m_kListRoot.parent.transform.localPosition.y < 0 || runestoneList.Count < viewNum)
        {
            m_kListRoot.parent.transform.localPosition = new Vector3(m_kListRoot.parent.transform.localPosition.x, 0, m_kListRoot.parent.transform.localPosition.z);
            m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);
        }
        else if (m_kListRoot.parent.transform.localPosition.y > runestoneList.Count * ConstValue.NormalCellHigh - panelHeight)
        {
            // Scrolled past the end: clamp to content height minus panel height, e.g. 20 rows ×
            // 100 − 450 = 1550.
            m_kListRoot.parent.transform.localPosition = new Vector3(m_kListRoot.parent.transform.localPosition.x, runestoneList.Count * ConstValue.NormalCellHigh - panelHeight, m_kListRoot.parent.transform.localPosition.z);
            m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, panelHeight - runestoneList.Count * ConstValue.NormalCellHigh);
        }

        if (runestoneList.Count > viewNum * 2)
        {
            // The window starts half a view above the current scroll row, e.g. y 1000, cell 100,
            // viewNum 5 gives floor(10 − 2.5) = 7, floored at 0.
            startIndex = Mathf.FloorToInt(m_kListRoot.parent.transform.localPosition.y / ConstValue.NormalCellHigh - viewNum / 2.0f);
            startIndex = startIndex < 0 ? 0 : startIndex;
            CommonCacheInit(viewNum);
        }
        else
        {
            CreateEquipList(viewNum);
        }
    }

    void RunestoneOperateUpdate()
    {
        if (Game.PlayerData.m_kRunestoneOperateAnswer.m_u16ErrorCode == (ushort)ZM_ERRORCODE.OK)
        {
            OnShowPanel();
        }
        else
        {
            PublicTipPanel.RunestoneErrorCodeTip(Game.PlayerData.m_kRunestoneOperateAnswer.m_u16ErrorCode);
        }
    }

    void CommonCacheInit(int viewNum)
    {
        commonCache = new cs_common_cache();
        // The cache keeps a window of twice the visible rows.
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
        // Positions beyond the list yield null.
        if (iIndex < runestoneList.Count)
        {
            return CreateListItem(Game.PlayerData.m_kRunestoneItemData.m_kItem[runestoneList[iIndex].positionIndex], runestoneList[iIndex].positionIndex, iIndex);
        }
        else
        {
            return null;
        }
    }

    void DestroyItem(object kObject, object kItem)
    {
        // Only non-null rows are destroyed; null comes from CreateItem for positions beyond the
        // list.
        if (kItem != null)
        {
            GameUITool.Destroy(kItem as GameObject);
            kItem = null;
        }
    }

    // 加载碎片列表项
    public void LoadRunestoneList()
    {
        runestoneList.Clear();
        List<ListSortObject> cultivatedList = new List<ListSortObject>();
        List<ListSortObject> noCultivateList = new List<ListSortObject>();
        for (int i = 0; i < Game.PlayerData.m_kRunestoneItemData.m_kItem.Length; i++)
        {
            cs_runestone_item itemData = Game.PlayerData.m_kRunestoneItemData.m_kItem[i];
            if (itemData == null)
            {
                continue;
            }
            ListSortObject sortObj = new ListSortObject();
            sortObj.positionIndex = i;
            if (itemData.m_bInlayed)
            {
                // Both keys are negated, so if ListSortObject.Sort orders ascending, higher
                // cultivate index, colour and combat power come first.
                sortObj.sortFirst = -itemData.m_u16CultivateIndex;
                sortObj.sortSecond = -(int)itemData.m_uiCombatPower;
                runestoneList.Add(sortObj);
            }
            else if (itemData.m_u16CultivateIndex > 0)
            {
                sortObj.sortFirst = -(int)dbc.m_Table.GetRunestoneColor(itemData.m_uiID);
                sortObj.sortSecond = -(int)itemData.m_uiCombatPower;
                cultivatedList.Add(sortObj);
            }
            else
            {
                sortObj.sortFirst = -(int)dbc.m_Table.GetRunestoneColor(itemData.m_uiID);
                sortObj.sortSecond = -(int)itemData.m_uiCombatPower;
                noCultivateList.Add(sortObj);
            }
        }
        // Sorting the groups apart and then appending keeps them from interleaving.
        runestoneList = ListSortObject.Sort(runestoneList);
        cultivatedList = ListSortObject.Sort(cultivatedList);
        noCultivateList = ListSortObject.Sort(noCultivateList);

        runestoneList.AddRange(cultivatedList);
        runestoneList.AddRange(noCultivateList);
    }

    // 开始时创建显示的item
    void CreateEquipList(int iViewNum)
    {
        for (int i = 0; i < runestoneList.Count; i++)
        {
            CreateListItem(Game.PlayerData.m_kRunestoneItemData.m_kItem[runestoneList[i].positionIndex], runestoneList[i].positionIndex, i);
        }
    }

    GameObject CreateListItem(cs_runestone_item runestoneData, int iIndex, int iPos)
    {
        GameObject item = UnityEngine.Object.Instantiate(itemPrefab) as GameObject;
        // The name and click parameter hold the index into m_kItem, not the row position; iPos
        // only sets the row's y.
        item.name = iIndex.ToString();
        item.transform.parent = m_kListRoot;
        item.transform.localPosition = new Vector3(0, -ConstValue.NormalCellHigh * iPos);
        item.transform.localScale = Vector3.one;

        ButtonCallBack callBack = item.GetComponent<ButtonCallBack>();
        callBack.callBackFunction = SelectItemClick;
        callBack.parameter = iIndex.ToString();
        UIScrollView scrollView = m_kListRoot.parent.GetComponent<UIScrollView>();
        // Dragging a row scrolls the list's own scroll view.
        item.GetComponent<UIDragScrollView>().scrollView = scrollView;
        item.GetComponent<ItemListItem>().ShowRunestoneItem(runestoneData, scrollView,
            runestoneData.m_bInlayed ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DecomposeListItem_1) : "[ff0000]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_not_inlay));
        return item;
    }

    void SelectItemClick(string param)
    {
        int index = int.Parse(param);
        cs_runestone_item runestoneData = Game.PlayerData.m_kRunestoneItemData.m_kItem[index];
        // A cultivated stone opens the detail panel with the zero-based cultivate index. An
        // uncultivated stone that is not inlayed only gets a tip. An inlayed uncultivated stone
        // gets the attribute-selection popup.
        if (runestoneData.m_u16CultivateIndex > 0)
        {
            GameUI.OpenPanel("runestone_cultivate_detail", index, runestoneData.m_u16CultivateIndex - 1);
        }
        else if (!runestoneData.m_bInlayed)
        {
            PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.sophistcation_after_inlay));
        }
        else
        {
            GameObject resultPopup = UnityEngine.Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "CultivateAttrSelectPopup")) as GameObject;
            resultPopup.name = "CultivateAttrSelectPopup";
            resultPopup.transform.parent = UI.PromptUI.transform;
            resultPopup.transform.localPosition = new Vector3(0, -50, 0);
            resultPopup.transform.localScale = Vector3.one;
            resultPopup.GetComponent<CultivateAttrSelectPopup>().Init(runestoneData);
        }
    }
}
