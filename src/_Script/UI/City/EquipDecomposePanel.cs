/*
 * Shows the player's decomposable materials and equipment in a scrolling list, or swaps the list
 * for an EquipDecomposeDetail view while the decompose state type is above zero. Game events drive
 * the switching: a successful decompose answer with command 0 opens the detail, 1 plays its card
 * animation, and 2 shows a success popup whose callback rebuilds the list. A list longer than
 * twice the visible rows is handed to cs_common_cache, which Update feeds the scroll offset each
 * frame; a shorter list instantiates every row. Clicking a row checks runestones and coin cost
 * before sending the decompose request.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipDecomposePanel : GamePanel
{
    public UILabel CoinNum;
    public UILabel UniversalFragNum;
    public Transform ListRoot;

    /// <summary>
    /// Row prefab, loaded once in OnCreatePanel and instantiated for every row.
    /// </summary>
    Object itemPrefab;
    /// <summary>
    /// First row index for the cache; Update passes it by ref, so the cache may change it as the
    /// list scrolls.
    /// </summary>
    int startIndex;
    float panelHeight;
    cs_common_cache commonCache;

    bool mCanEvolve;

    /// <summary>
    /// The last clicked target, stored so that ConfirmDepartEquip, also called later as a popup
    /// callback, sends the same bag and index.
    /// </summary>
    int bagType;
    int equipIndex;

    private EquipDecomposeDetail equipDecomposeDetail;

    List<ListSortObject> showList = new List<ListSortObject>();

    private void Update()
    {
        // Runs only while a cache exists, meaning only for long lists; the scroll y and cell
        // height let the cache create and destroy rows around the view.
        if (commonCache != null)
            commonCache.Update(true, showList.Count, ListRoot.parent.transform.localPosition.y, 0.0f, ConstValue.NormalCellHigh, panelHeight, ref startIndex);
    }

    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.ROLE_ATTR, OnPlayerAttrUpdate);
        RegisterEvent(GameEvent.EquipFragNumUpdate, OnUniversalFragUpdate);
        RegisterEvent(GameEvent.EQUIP_DECOMPOSE_ANSWER, OnEquipDecomposeUpdate);
        RegisterEvent(GameEvent.EquipFragUpdate, OnEquipFragUpdate);

        // Read once here; ShowEquipList uses it to work out how many rows fit in view.
        panelHeight = ListRoot.parent.GetComponent<UIPanel>().height;
        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "DecomposeListItem");
    }

    protected override void OnDestroyPanel()
    {
        itemPrefab = null;
        CommonCacheUnInit();
        DestroyDecomposeDetail();
        GameUITool.DestroyChildren(ListRoot, "Remove");
    }

    protected override void OnShowPanel()
    {
        // A positive type means a decompose is already in progress, so the detail view is restored
        // instead of the list.
        if (Game.PlayerData.m_csEquipDecompose.m_i32Type > 0)
        {
            ShowDecomposeDetail();
        }
        else
        {
            ShowEquipList();
        }

        // The coin label is set inside both Show methods, so only the fragment label needs
        // refreshing here.
        OnUniversalFragUpdate();
    }

    void OnPlayerAttrUpdate()
    {
        // The list view shows money, while the detail view shows the RMB balance labelled as
        // ingots.
        if (null == equipDecomposeDetail)
        {
            CoinNum.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ArenaPortalUI_coin,  ConvertString.FormatValueShort(Game.PlayerData.m_u32Money));
        }
        else
        {
            CoinNum.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ingot, ConvertString.FormatValueShort((uint)(Game.PlayerData.m_i32RMB)));
        }
    }

    void OnUniversalFragUpdate()
    {
        UniversalFragNum.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_universal_fragments, ConvertString.FormatValueShort((uint)(Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum[2])));
    }

    void OnEquipDecomposeUpdate()
    {
        cs_equip_decompose_answer answer = Game.PlayerData.m_EquipDecomposeAnswer;
        // A nonzero error code skips every command and instead re-enables the detail buttons.
        if (0 == answer.m_i32ErrorCode)
        {
            switch (answer.m_u32ComandID)
            {
                case 0:
                    ShowDecomposeDetail();
                    break;
                case 1:
                    // Assumes the detail view exists, as command 0 creates it.
                    equipDecomposeDetail.PlayCardAnim();
                    break;
                case 2:
                    UI.PromptUI.ShowPopupPanel(PopupType.EQUIP_DECOMPOSE_SUCC, ShowEquipList);
                    break;
            }
        }
        else
        {
            Debuger.LogWarning("OnEquipDecomposeUpdate error = " + answer.m_i32ErrorCode);
            mCanEvolve = true;
            if (null != equipDecomposeDetail)
            {
                equipDecomposeDetail.EnableButton(true);    
            }
        }
    }

    void OnEquipFragUpdate()
    {
        // Rebuilds the list only when no decompose is in progress, so an open detail view is left
        // alone.
        if (Game.PlayerData.m_csEquipDecompose.m_i32Type < 1)
        {
            ShowEquipList();
        }
    }

    void ShowDecomposeDetail()
    {
        // Guards against creating a second detail view.
        if (null != equipDecomposeDetail)
            return;

        CommonCacheUnInit();
        // The cache is released and the list hidden first, so no rows are created behind the
        // detail view.
        GameUITool.SetParentActive(ListRoot.gameObject, false);

        GameObject obj = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "EquipDecomposeDetail")) as GameObject;
        obj.transform.parent = transform;
        obj.transform.localPosition = new Vector3(0, 0);
        obj.transform.localScale = Vector3.one;

        equipDecomposeDetail = obj.GetComponent<EquipDecomposeDetail>();
        equipDecomposeDetail.Init();

        OnPlayerAttrUpdate();
    }

    void ShowEquipList()
    {
        mCanEvolve = true;
        DestroyDecomposeDetail();

        GameUITool.SetParentActive(ListRoot.gameObject, true);
        OnPlayerAttrUpdate();

        CommonCacheUnInit();
        LoadEquipList();

        GameUITool.DestroyChildren(ListRoot, "Remove");

        // For example, a panelHeight of 500 with a cell height of 100 gives 5 visible rows.
        int iViewNum = Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);
        // Clamps the scroll position. With 8 rows of 100 and a height of 500, the maximum y is
        // 300, so a y of 450 becomes 300 with a clipOffset of -300. A negative y, or a list
        // shorter than the view, resets to the top.
        if (ListRoot.parent.transform.localPosition.y < 0.0f || showList.Count < iViewNum)
        {
            ListRoot.parent.transform.localPosition = new Vector3(ListRoot.parent.transform.localPosition.x, 0.0f, ListRoot.parent.transform.localPosition.z);
            ListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0.0f, 0.0f);
        }
        else if (ListRoot.parent.transform.localPosition.y > showList.Count * ConstValue.NormalCellHigh - panelHeight)
        {
            ListRoot.parent.transform.localPosition = new Vector3(ListRoot.parent.transform.localPosition.x, showList.Count * ConstValue.NormalCellHigh - panelHeight, ListRoot.parent.transform.localPosition.z);
            ListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0.0f, panelHeight - showList.Count * ConstValue.NormalCellHigh);
        }

        // With 5 visible rows, the cache is used only above 10 rows. The start index is taken half
        // a view above the current offset: a y of 1000 gives floor(10 - 2.5) = 7, and a y of 200
        // gives a negative value that is clamped to 0.
        if (showList.Count > iViewNum * 2)
        {
            startIndex = Mathf.FloorToInt(ListRoot.parent.transform.localPosition.y / ConstValue.NormalCellHigh - iViewNum / 2.0f);
            startIndex = startIndex < 0 ? 0 : startIndex;

            CommonCacheInit(iViewNum);
        }
        else
        {
            // CreateItems ignores viewNum and creates a row for every entry.
            CreateItems(iViewNum);
        }
    }

    void LoadEquipList()
    {
        showList.Clear();
        int i;
        ListSortObject sortObject;
        int materialNum = dbc.m_Table.m_csTableEquipMaterial.m_i32Num;
        for (i = 0; i < materialNum; ++i)
        {
            // Skips materials that have no decompose fragment or that the player holds none of.
            if (dbc.m_Table.GetEquipMaterialDecomposeFragID((uint)i) == 0 || dbc.m_Table.GetEquipMaterialCount((uint)i) < 1)
                continue;

            sortObject = new ListSortObject();
            // sortFirst marks the source: 0 for a material table entry and 1 for a bag item.
            // positionIndex keeps the table or bag index for the click handler.
            sortObject.sortFirst = 0;
            sortObject.sortSecond = (int)dbc.m_Table.GetEquipMaterialColor((uint)i);
            sortObject.positionIndex = i;
            showList.Add(sortObject);
        }

        for (i = 0; i < Game.PlayerData.m_pItem.Length; ++i)
        {
            cs_item_data item = Game.PlayerData.m_pItem[i];
            if (null == item || item.m_i32DecomposeSortIndex < 1)
                continue;

            sortObject = new ListSortObject();
            sortObject.sortFirst = 1;
            sortObject.sortSecond = (int)item.m_u32QualityId;
            sortObject.positionIndex = i;
            showList.Add(sortObject);
        }

        // The order comes entirely from ListSortObject.Sort, which is given both sort keys.
        showList = ListSortObject.Sort(showList);
    }

    void CreateItems(int viewNum)
    {
        for (int i = 0; i < showList.Count; ++i)
        {
            CreateListItem(i);
        }
    }

    void DestroyDecomposeDetail()
    {
        if (null != equipDecomposeDetail)
        {
            equipDecomposeDetail.Remove();
            GameUITool.Destroy(equipDecomposeDetail.gameObject);
            equipDecomposeDetail = null;
        }
    }

    GameObject CreateListItem(int index)
    {
        GameObject obj = Instantiate(itemPrefab) as GameObject;
        obj.transform.parent = ListRoot;
        // Rows stack downward, so index 3 with a cell height of 100 sits at y = -300.
        obj.transform.localPosition = new Vector3(0.0f, -ConstValue.NormalCellHigh * index);
        obj.transform.localScale = Vector3.one;

        UIScrollView scrollView = ListRoot.parent.GetComponent<UIScrollView>();
        obj.GetComponent<UIDragScrollView>().scrollView = scrollView;
        obj.GetComponent<UIDragScrollView>().scrollView = ListRoot.parent.GetComponent<UIScrollView>();

        // Materials are passed bag type 111 and items bag type 0, the two values DecomposeClick
        // accepts.
        obj.GetComponent<DecomposeListItem>().Init(showList[index].sortFirst == 0 ? 111 : 0, showList[index].positionIndex, scrollView, DecomposeClick);

        return obj;
    }

    void CommonCacheInit(int iViewNum)
    {
        commonCache = new cs_common_cache();
        // The pool holds twice the visible rows, and the first fill starts at startIndex.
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

    object CreateItem(object Obj, int index)
    {
        // Indices past the end of the list return null, so the cache gets no row.
        if (index < showList.Count)
            return CreateListItem(index);

        return null;
    }

    void DestroyItem(object Obj, object item)
    {
        if (item != null)
        {
            GameObject cell_obj = item as GameObject;
            GameUITool.Destroy(cell_obj);
            item = null;
        }
    }

    void ConfirmDepartEquip()
    {
        // This is reached both from a direct click and from the runestone confirmation popup.
        mCanEvolve = false;

        Game.NetworkRequest.RequestDepartEquip(bagType, equipIndex);
    }

    void DecomposeClick(string param)
    {
        // The parameter has the form "bag-index", so "0-12" selects bag item 12. int.Parse throws
        // if either part is not a number.
        string[] value = param.Split('-');
        bagType = int.Parse(value[0]);
        equipIndex = int.Parse(value[1]);

        int fragIndex = 0;
        switch (bagType)
        {
            case 0:
                {
                    cs_item_data item = Game.PlayerData.m_pItem[equipIndex];
                    if (null == item)
                        return;

                    // An item with an inlaid runestone opens a confirmation popup instead; on
                    // confirm, the request is sent without the coin check below.
                    if (item.m_u16RunestoneIndex > 0)
                    {
                        UI.PromptUI.ShowPopupPanel(PopupType.EquipHasInlayRunestone, ConfirmDepartEquip);
                        return;
                    }

                    fragIndex = item.m_i32FragmentIndex;
                }
                break;
            case 111:
                // The material's fragment index is found through its decompose fragment ID.
                fragIndex = dbc.m_Table.GetEquipFragmentIndex(dbc.m_Table.GetEquipMaterialDecomposeFragID((uint)equipIndex));
                break;
            default:
                return;
        }

        // 是否有足够的金币
        if (Game.PlayerData.m_csServerConfig.m_pi32EquipDecomposeCostMoney[fragIndex] > (long)Game.PlayerData.m_u32Money)
        {
            // The cost is read from the server config at fragIndex and compared as a long against
            // the player's money.
            UI.PromptUI.ShowPopupPanel(PopupType.COIN_LACK);
            return;
        }

        ConfirmDepartEquip();
    }
}
