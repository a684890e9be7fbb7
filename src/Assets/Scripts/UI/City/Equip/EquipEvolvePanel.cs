/*
 * Lists the main character's equipment that can be evolved, ordered by how ready each piece is,
 * and opens the evolve detail for a tapped row. OnShowPanel rebuilds the list, clamps the scroll
 * position and then either builds every row or, for long lists, hands row creation to a cache.
 * Update feeds the cache the scroll offset each frame, and the cache calls CreateItem and
 * DestroyItem. GetMaterialSortState gives each item a state code that also picks its status text.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipEvolvePanel : GamePanel
{
    public Transform ListRoot;
    private UnityEngine.Object itemPrefab = null;

    /// <summary>
    /// First list index held by the cache; Update passes it by reference, so the cache can move it.
    /// </summary>
    private int startIndex = 0;
    private float panelHeight;
    private cs_common_cache commonCache;
    private List<ListSortObject> showList = new List<ListSortObject>();

    private void Update()
    {
        // Runs only while the cache exists, which is only for lists longer than two screens of
        // rows.
        if (null != commonCache)
            commonCache.Update(true, showList.Count, ListRoot.parent.transform.localPosition.y, 0, ConstValue.NormalCellHigh, panelHeight, ref startIndex);
    }

    protected override void OnCreatePanel()
    {
        panelHeight = ListRoot.parent.GetComponent<UIPanel>().height;

        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "ItemListItem");
    }

    protected override void OnDestroyPanel()
    {
        itemPrefab = null;
        CommonCacheUnInit();
        //Remove child item
        GameUITool.DestroyChildren(ListRoot, "Remove");
    }

    protected override void OnShowPanel()
    {
        // Any cache from an earlier showing is released before the list is rebuilt.
        CommonCacheUnInit();

        LoadEquipList();

        GameUITool.DestroyChildren(ListRoot, "Remove");
        // Rows that fit in the view, rounded up: a 500 high panel with 100 high cells gives 5.
        int cellShowNum = Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);
        // Resets the scroll to the top when the list is scrolled above its start or is shorter
        // than one screen.
        if (ListRoot.parent.transform.localPosition.y < 0 || showList.Count < cellShowNum)
        {
            ListRoot.parent.transform.localPosition = new Vector3(ListRoot.parent.transform.localPosition.x, 0, ListRoot.parent.transform.localPosition.z);
            ListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);
        }
        else if (ListRoot.parent.transform.localPosition.y > showList.Count * ConstValue.NormalCellHigh - panelHeight)
        {
            ListRoot.parent.transform.localPosition = new Vector3(ListRoot.parent.transform.localPosition.x, showList.Count * ConstValue.NormalCellHigh - panelHeight, ListRoot.parent.transform.localPosition.z);
            ListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, panelHeight - showList.Count * ConstValue.NormalCellHigh);
        }

        //Add new item
        if (showList.Count > cellShowNum * 2)
        {
            // Starts the cache half a screen above the visible top: scroll 800, cell 100 and 5
            // visible cells give floor(8 - 2.5) = 5.
            startIndex = Mathf.FloorToInt(ListRoot.parent.transform.localPosition.y / ConstValue.NormalCellHigh - (cellShowNum / 2.0f));
            startIndex = startIndex < 0 ? 0 : startIndex;
            CommonCacheInit(cellShowNum);
        }
        else
        {
            CreateItemList(cellShowNum);
        }
    }

    private void CommonCacheInit(int viewNum)
    {
        commonCache = new cs_common_cache();
        // The cache holds two screens of rows.
        commonCache.Init(viewNum * 2, null, CreateItem, DestroyItem);
        commonCache.Get(startIndex, viewNum * 2);
    }

    private void CommonCacheUnInit()
    {
        if (null != commonCache)
        {
            commonCache.UnInit();
            commonCache = null;
        }
    }

    private object CreateItem(object Obj, int index)
    {
        // Indexes past the list end yield no row.
        if (index < showList.Count)
        {
            return CreateListItem(index);
        }

        return null;
    }

    private void DestroyItem(object Obj, object item)
    {
        if (item != null)
        {
            GameObject tempItem = item as GameObject;
            GameUITool.Destroy(tempItem);
            item = null;
        }
    }

    private void LoadEquipList()
    {
        //Sort
        showList.Clear();
        ListSortObject sortObject;

        //装备显示
        cs_item_data[] playerData = Game.PlayerData.m_MainChar.m_pEquip;
        for (int i = 0; i < playerData.Length; ++i)
        {
            if (playerData[i] == null)
            {
                continue;
            }

            // Items whose upgrade sort index is below 1 are left out of the list.
            if (playerData[i].m_i32UpgradeSortIndex < 1)
            {
                continue;
            }

            sortObject = new ListSortObject();
            // The sort keys are the readiness state, then the quality id, then the item's upgrade
            // sort index.
            sortObject.sortFirst = GetMaterialSortState(playerData[i]);
            sortObject.sortSecond = (int)playerData[i].m_u32QualityId;
            sortObject.sortThird = playerData[i].m_i32UpgradeSortIndex;
            // Keeps the equip slot, because after sorting the list position no longer matches the
            // slot.
            sortObject.positionIndex = i;
            showList.Add(sortObject);
        }

        showList = ListSortObject.Sort(showList);
    }

    /// <summary>
    /// Maps a GetMaterialSortState code to a status text. The codes are: -1 star up, 0 evolve, 1 to
    /// 6 material placeable, and 8 no text. Any other value, including 7, gives the
    /// lacking-material text.
    /// </summary>
    private string GetItemState(int state)
    {
        switch (state)
        {
            case -1: return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_Can_Star_up);
            case 0:
                {
                    return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_can_evolution);
                }
            case 1: case 2: case 3:
            case 4: case 5: case 6:
                {
                    return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_Can_Place_Material);
                }
            case 8: return string.Empty;
            default:
                {
                    return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipDetail_material_lack);
                }
        }
    }

    /// <summary>
    /// Returns -1 when a star level-up is affordable and 8 when the item has no material slots. The
    /// method returns 1 at once for an unplaced owned material whose level requirement is met.
    /// Otherwise each unplaced slot gets a code: 2 if composable, 3 if evolvable, 4 to 6 for the
    /// same cases with the level too low, and 7 if none apply. The smallest non-zero code wins, so
    /// slots coded 5 and 2 give 2. If every slot is placed, the result is 0.
    /// </summary>
    private int GetMaterialSortState(cs_item_data itemData)
    {
        if (CheckStarLevelUp(itemData))
        {
            return -1;
        }

        if (itemData.m_i32MaterialNum < 1) return 8;

        int i;
        int[] matState = new int[itemData.m_i32MaterialNum];
        for (i = 0; i < itemData.m_i32MaterialNum; ++i)
        {
            // Bit i of the placed flag marks slot i as already filled; those slots stay 0 and are
            // ignored below.
            if (0 != ((1 << i) & itemData.EvolvePlacedFlag))
            {
                continue;
            }

            EvolveState state = Game.PlayerData.CheckMaterial(itemData.m_pu32MaterialId[i]);
            switch (state)
            {
                case EvolveState.MaterialExsit:
                    {
                        if (itemData.m_i32Level >= dbc.m_Table.GetEquipMaterialPlaceNeedLevel(itemData.m_pu32MaterialId[i]))
                        {
                            return 1;
                        }
                        else
                        {
                            matState[i] = 4;
                        }
                    }
                    break;
                case EvolveState.CanCompose:
                    {
                        matState[i] = itemData.m_i32Level >= dbc.m_Table.GetEquipMaterialPlaceNeedLevel(itemData.m_pu32MaterialId[i]) ? 2 : 5;
                    }
                    break;
                case EvolveState.CanEvolve:
                    {
                        matState[i] = itemData.m_i32Level >= dbc.m_Table.GetEquipMaterialPlaceNeedLevel(itemData.m_pu32MaterialId[i]) ? 3 : 6;
                    }
                    break;
                default:
                    {
                        matState[i] = 7;
                    }
                    break;
            }
        }

        int matSortState = 0;
        for (i = 0; i < itemData.m_i32MaterialNum; ++i)
        {
            if (matState[i] == 0) continue;
            if (matSortState == 0 || matSortState > matState[i])
            {
                matSortState = matState[i];
            }
        }

        return matSortState;
    }

    private bool CheckStarLevelUp(cs_item_data itemData)
    {
        // An item already at its maximum star level can't star up.
        if (itemData.m_iStartLevel >= itemData.m_u16MaxStarLevel) return false;

        uint uitemId = dbc.m_Table.GetEquipStarNeedMaterialID(itemData.m_u32EquipType, itemData.m_iStartLevel);
        uint materialID = dbc.m_Table.GetEquipMaterialHashID();
        // The star table's material id is rebased by the material hash id when it is smaller, so
        // that it matches the ids the count lookup uses.
        if (uitemId < materialID)
        {
            uitemId += materialID;
        }

        int count = dbc.m_Table.GetEquipMaterialCount(uitemId);
        int needCount = dbc.m_Table.GetEquipStarNeedMaterialCount(itemData.m_u32EquipType, itemData.m_iStartLevel);
        return count >= needCount;
    }

    /// <summary>
    /// Builds every row at once; used only when the list is at most two screens long.
    /// </summary>
    private void CreateItemList(int viewNum)
    {
        for (int index = 0; index < showList.Count; index++)
        {
            CreateListItem(index);
        }
    }

    private GameObject CreateListItem(int index)
    {
        cs_item_data itemData = Game.PlayerData.m_MainChar.m_pEquip[showList[index].positionIndex];

        GameObject tempItem = Object.Instantiate(itemPrefab) as GameObject;
        tempItem.transform.parent = ListRoot;
        // Each row sits at its absolute list position, so rows that the cache creates out of order
        // still line up.
        tempItem.transform.localPosition = new Vector3(0, (-ConstValue.NormalCellHigh * index), 0);
        tempItem.transform.localScale = Vector3.one;

        ButtonCallBack buttonCallback = tempItem.GetComponent<ButtonCallBack>();
        buttonCallback.callBackFunction = SelectItemClick;
        // The equip slot travels as a string and SelectItemClick parses it back.
        buttonCallback.parameter = showList[index].positionIndex.ToString();

        UIScrollView scrollView = ListRoot.parent.GetComponent<UIScrollView>();
        tempItem.GetComponent<UIDragScrollView>().scrollView = scrollView;
        tempItem.GetComponent<ItemListItem>().ShowEvolveEquipItem(itemData, scrollView, GetItemState(showList[index].sortFirst));

        return tempItem;
    }

    private void SelectItemClick(string param)
    {
        CitySheetFormTab itemTab = dbc.m_uiTable.GetSheetFormTab("equip", "equip_evolve");
        // Tapping is refused with a warning until the main task progress reaches the tab's open
        // threshold; when no message is configured, a default text is used.
        if (null != itemTab && Game.PlayerData.m_i32MainTaskProgress < itemTab.OpenTaskProgress)
        {
            UI.PromptUI.ShowWarning(string.IsNullOrEmpty(itemTab.MessageWhenNotOpen) ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.no_open_1) : itemTab.MessageWhenNotOpen);
            return;
        }

        GameUI.OpenPanel<ZM_PACKAGE_TYPE, int>("equip_evolve_detail", ZM_PACKAGE_TYPE.CHAR_EQUIP, int.Parse(param));
    }
}
