/*
 * Lets the player pick up to six runestones from a list as feed for another runestone, and shows
 * the total hold exp of the picks against the exp the target needs. OnOpenPanel receives the
 * target index and two lists that stay shared with the opener: the candidate list, whose m_bState
 * flags this panel rewrites, and the list of picked position indexes, which it edits in place.
 * Every show rebuilds the rows from scratch. Long lists go through cs_common_cache, which builds
 * and drops rows through CreateItem and DestroyItem as the view scrolls, while short lists get
 * every row at once. listItems finds a built row by its positionIndex string so its toggles can be
 * set.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelSelectCultivateMaterial : GamePanel
{
    public UILabel m_kObtainExp;//获得神力
    public Transform m_kListRoot;//列表
    public UIButton m_kBtnOK;//确定按钮
    public UILabel m_kOKBtnName;//确定按钮名字
    /// <summary>
    /// First row index shown by the cache; Update passes it by ref every frame and each show resets
    /// it to 0.
    /// </summary>
    private int m_iStart = 0;
    /// <summary>
    /// Read once on create from the clip panel; dividing it by NormalCellHigh gives how many rows
    /// fit in view.
    /// </summary>
    private float panelHeight = 0f;
    private cs_common_cache m_kCommonCache = null;
    Object ItemPrefab;//条目
    /// <summary>
    /// The key is the positionIndex string, which CreateListItem also uses as the GameObject name;
    /// DestroyItem relies on that to find the entry.
    /// </summary>
    Dictionary<string, GameObject> listItems = new Dictionary<string, GameObject>();
    List<ListSortObject> m_kMaterialList;//列表数据
    List<ushort> m_kMaterialIndexs;//选中数据
    /// <summary>
    /// Index into the player's runestone items for the target, read by ObtainExpUpdate for the exp
    /// it needs.
    /// </summary>
    int Index = 0;//当前升级的符文索引

    private void Update()
    {
        // The cache exists only for long lists, so short lists skip this per-frame scroll
        // tracking.
        if (m_kCommonCache != null && m_kMaterialList != null)
        {
            m_kCommonCache.Update(true, m_kMaterialList.Count, m_kListRoot.parent.transform.localPosition.y, 0f, ConstValue.NormalCellHigh, panelHeight, ref m_iStart);
        }
    }

    protected override void OnCreatePanel()
    {
        // OnOpenPanel must fire before OnShowPanel, because the show reads both lists it stores.
        RegisterEvent<int, List<ListSortObject>, List<ushort>>(GameEvent.OpenPanel, OnOpenPanel);
        m_kOKBtnName.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.comfirm);

        panelHeight = m_kListRoot.parent.GetComponent<UIPanel>().height;
        ItemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/" , "ItemListItem");
    }

    protected override void OnDestroyPanel()
    {
        listItems.Clear();
        CommonCacheUnInit();
        listItems.Clear();
        listItems = null;
        ItemPrefab = null;
        GameUITool.DestroyChildren(m_kListRoot, "Remove");
    }

    protected override void OnShowPanel()
    {
        CommonCacheUnInit();
        listItems.Clear();
        GameUITool.DestroyChildren(m_kListRoot, "Remove");
        // Scroll goes back to the top before rows are rebuilt, so rows placed from index 0 line up
        // with the view and with m_iStart = 0.
        m_kListRoot.parent.transform.localPosition = new Vector3(m_kListRoot.parent.transform.localPosition.x, 0, m_kListRoot.parent.transform.localPosition.z);
        m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);
        // Example: height 500 and cell height 100 give 5 rows in view; a list of more than 10 uses
        // a 10-row cache, anything shorter is built in full.
        int iViewNum = Mathf.CeilToInt((float)panelHeight / ConstValue.NormalCellHigh);
        m_iStart = 0;
        if (m_kMaterialList.Count > iViewNum * 2)
        {
            CommonCacheInit(iViewNum);
        }
        else
        {
            CreateRunestoneList(iViewNum);
        }
        // Picks passed in by the opener get their toggles turned on.
        if (m_kMaterialIndexs.Count > 0)
        {
            SetItemSelected();
        }
        GameUITool.EnableButton(m_kBtnOK, m_kOKBtnName, m_kMaterialIndexs.Count > 0);
        ObtainExpUpdate();
    }

    private void OnOpenPanel(int index, List<ListSortObject> materialList, List<ushort> materialIndexs)
    {
        Index = index;
        m_kMaterialList = materialList;
        m_kMaterialIndexs = materialIndexs;
    }

    private void CommonCacheInit(int iViewNum)
    {
        m_kCommonCache = new cs_common_cache();
        m_kCommonCache.Init(iViewNum * 2, null, CreateItem, DestroyItem);
        // Asks the cache for iViewNum * 2 rows starting at m_iStart; each one comes back through
        // CreateItem.
        m_kCommonCache.Get(m_iStart, iViewNum * 2);
    }

    private void CommonCacheUnInit()
    {
        if (m_kCommonCache != null)
        {
            m_kCommonCache.UnInit();
            m_kCommonCache = null;
        }
    }

    private System.Object CreateItem(System.Object kObject, int iIndex)
    {
        // The cache can ask for indexes past the list end; null is returned then, and DestroyItem
        // skips nulls.
        if (iIndex < m_kMaterialList.Count)
        {
            GameObject item = CreateListItem(iIndex);
            listItems.Add(m_kMaterialList[iIndex].positionIndex.ToString(), item);
            return item;
        }
        return null;
    }

    private void DestroyItem(System.Object kObject, System.Object kItem)
    {
        if (kItem != null)
        {
            GameObject item = kItem as GameObject;
            // item.name equals the listItems key, because CreateListItem names the row by
            // positionIndex.
            listItems[item.name] = null;
            listItems.Remove(item.name);
            GameUITool.Destroy(item);
            kItem = null;
        }
    }

    private void CreateRunestoneList(int iViewNum)
    {
        for (int i = 0; i < m_kMaterialList.Count; i++)
        {
            listItems.Add(m_kMaterialList[i].positionIndex.ToString(), CreateListItem(i));
        }
    }

    /// <summary>
    /// Row index places the row at -NormalCellHigh * index, so index 3 with cell height 100 sits at
    /// y -300. The button parameter is the positionIndex string that SelectItemClick parses, and
    /// m_bState is passed in so a row rebuilt by the cache shows its saved selection.
    /// </summary>
    GameObject CreateListItem(int index)
    {
        GameObject item = Object.Instantiate(ItemPrefab) as GameObject;
        item.name = m_kMaterialList[index].positionIndex.ToString();
        item.transform.parent = m_kListRoot;
        item.transform.localPosition = new Vector3(0, (float)(-ConstValue.NormalCellHigh * index));
        item.transform.localScale = Vector3.one;
        ButtonCallBack btn = item.GetComponent<ButtonCallBack>();
        btn.callBackFunction = SelectItemClick;
        btn.parameter = m_kMaterialList[index].positionIndex.ToString();
        UIScrollView scrollview = m_kListRoot.parent.GetComponent<UIScrollView>();
        item.GetComponent<UIDragScrollView>().scrollView = scrollview;
        cs_runestone_item data = Game.PlayerData.m_kRunestoneItemData.m_kItem[m_kMaterialList[index].positionIndex];
        uint exp = dbc.m_Table.GetRunestoneHoldExp(data.m_uiID);
        item.GetComponent<ItemListItem>().ShowRunestoneItem(data, scrollview, LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.PanelSelectCultivateMaterial_god_power, exp.ToString()), true, m_kMaterialList[index].m_bState);
        return item;
    }

    void SetItemSelected()
    {
        // Rows outside the built window have no listItems entry and keep their toggles untouched,
        // but SelectedStateUpdate still marks m_bState, which CreateListItem reads when the row is
        // built later.
        foreach (ushort idx in m_kMaterialIndexs)
        {
            if (listItems.ContainsKey(idx.ToString()))
            {
                GameObject item = listItems[idx.ToString()];
                if (item != null)
                {
                    foreach (UIToggle toggle in item.GetComponents<UIToggle>())
                    {
                        toggle.value = true;
                    }
                }
            }
            SelectedStateUpdate(idx, true);
        }
    }

    //列表按钮点击
    void SelectItemClick(string param)
    {
        ushort idx = ushort.Parse(param);
        if (m_kMaterialIndexs.Contains(idx))
        {//取消选择
            m_kMaterialIndexs.Remove(idx);
            SelectedStateUpdate(idx, false);
        }
        else 
        {
            // At six picks the click is refused: the row's first two toggles are turned back off
            // and a warning is shown.
            if(m_kMaterialIndexs.Count >= 6){//选择上限
                listItems[param].GetComponents<UIToggle>()[0].value = false;
                listItems[param].GetComponents<UIToggle>()[1].value = false;
                UI.PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeTipsText(TipsTextType.had_select_6));
            }else{
                m_kMaterialIndexs.Add(idx);
                SelectedStateUpdate(idx, true);
            }
        }
        GameUITool.EnableButton(m_kBtnOK, m_kOKBtnName, m_kMaterialIndexs.Count > 0);
        ObtainExpUpdate();
    }

    //获得神力更新
    void ObtainExpUpdate()
    {
        // Example: picks holding 30 and 50 exp with a target needing 200 show "80/200"; the sum is
        // not capped at the need.
        uint exp = 0;
        for (int i = 0; i < m_kMaterialIndexs.Count; i++)
        {
            cs_runestone_item data = Game.PlayerData.m_kRunestoneItemData.m_kItem[m_kMaterialIndexs[i]];
            exp += dbc.m_Table.GetRunestoneHoldExp(data.m_uiID);
        }
        cs_runestone_item itemData = Game.PlayerData.m_kRunestoneItemData.m_kItem[Index];
        uint exp2 = dbc.m_Table.GetRunestoneNeedExp(itemData.m_uiID);
        m_kObtainExp.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.PanelSelectCultivateMaterial_got_godpower, exp + "/" + exp2);
    }

    //更新选中状态
    void SelectedStateUpdate(int iIndex ,bool bSelected)
    {
        // Linear search by positionIndex that stops at the first match; an index not in the list
        // changes nothing.
        for (int i = 0; i < m_kMaterialList.Count; i++)
        {
            if (iIndex == m_kMaterialList[i].positionIndex)
            {
                m_kMaterialList[i].m_bState = bSelected;
                break;
            }
        }
    }

    #region  按钮操作
    //确定按钮
    public void ConfirmClick()
    {
        // Confirm only closes, because the picks already live in the list the opener shared.
        CloseClick();
    }

    //关闭面板
    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
    #endregion
}
