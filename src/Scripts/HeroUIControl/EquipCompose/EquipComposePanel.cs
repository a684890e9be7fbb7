/*
 * Lists the player's equipment fragments, with composable ones first, and opens the detail panel
 * when a row is clicked. Init rebuilds the sorted showList, clamps the scroll position and then
 * creates the rows. Long lists go through cs_common_cache, which Update feeds the scroll position
 * each frame. Short lists get one row per entry. A successful compose answer from the server
 * triggers Init again, so counts and order stay current.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备合成面板
/// </summary>
public class EquipComposePanel : GamePanel
{
    /// <summary>
    /// 性格碎片数量
    /// </summary>
    public UILabel purpleLabel;

    /// <summary>
    /// 列表根节点
    /// </summary>
    public Transform listRoot;

    /// <summary>
    /// 碎片条目预设
    /// </summary>
    private Object itemPrefab;

    /// <summary>
    /// 开始下标
    /// </summary>
    private int startIndex;

    /// <summary>
    /// 当前面板高度
    /// </summary>
    private float panelHeight;

    /// <summary>
    /// 缓存操作类
    /// </summary>
    private cs_common_cache commonCache;

    /// <summary>
    /// 碎片列表
    /// </summary>
    private List<ListSortObject> showList = new List<ListSortObject>();

    /// <summary>
    /// Runs only while the cache is active. It passes the current scroll offset so the cache can
    /// create and destroy rows around the visible range, updating startIndex by reference.
    /// </summary>
    private void Update()
    {
        if (commonCache != null)
        {
            commonCache.Update(true, showList.Count,
                listRoot.parent.transform.localPosition.y, 0,
                ConstValue.NormalCellHigh, panelHeight, ref startIndex);
        }
    }

    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.OPERATE_ANSWER, EquipComposeUpdate);

        // panelHeight is read once from the clipping UIPanel. Every visible-row and scroll-limit
        // calculation below depends on it.
        panelHeight = listRoot.parent.GetComponent<UIPanel>().height;
        
        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "ItemListItem");
    }

    protected override void OnDestroyPanel()
    {
        CommonCacheUnInit();
        GameUITool.DestroyChildren(listRoot, "Remove");
        itemPrefab = null;
    }

    protected override void OnShowPanel()
    {
        Init();
    }

    /// <summary>
    /// 碎片合成通知
    /// </summary>
    private void EquipComposeUpdate()
    {
        // Other operation answers share this event. Only an OK result for the equip-compose
        // command rebuilds the list.
        if (Game.PlayerData.m_OperateAnswer.m_i32ErrorCode == (int)ZM_SERVER_ERROR.OK
            && Game.PlayerData.m_OperateAnswer.m_u32CID == (uint)ZM_CPID.ZM_CID_EQUIP_COMPOSE)
        {
            Init();
        }
    }

    /// <summary>
    /// 初始化列表
    /// </summary>
    private void Init()
    {
        purpleLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText
            (DynamicTextType.Equip_universal_fragments, 
            ConvertString.FormatValueShort(
            ((uint)Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum[(int)equip_fragment_index.EQUIP_FLAG])));

        //卸载
        CommonCacheUnInit();

        LoadPieceList();

        GameUITool.DestroyChildren(listRoot, "Remove");

        // Number of rows that fit. For example, a panel 500 high with 100-high cells gives 5.
        int iViewNum = Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);

        // If the view is scrolled above the top, or the list is shorter than one screen, it snaps
        // to the top. The clip offset is reset with it so the panel's position and clipping stay
        // in step.
        if (listRoot.parent.transform.localPosition.y < 0 || showList.Count < iViewNum)
        {
            listRoot.parent.transform.localPosition = 
                new Vector3(listRoot.parent.transform.localPosition.x, 0, listRoot.parent.transform.localPosition.z);
            listRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0.0f, 0.0f);
        }
        else if (listRoot.parent.transform.localPosition.y > showList.Count * ConstValue.NormalCellHigh - panelHeight)
        {
            listRoot.parent.transform.localPosition = new Vector3(listRoot.parent.transform.localPosition.x
                , showList.Count * ConstValue.NormalCellHigh - panelHeight, 
                listRoot.parent.transform.localPosition.z);
            listRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = 
                new Vector2(0.0f, panelHeight - showList.Count * ConstValue.NormalCellHigh);

        }
        
        // The cache is used only when the list has more than two screens of rows. It then starts
        // half a screen above the current scroll row. Example: y 1000, cell 100, 5 visible gives
        // floor(10 - 2.5) = 7. Negative values are clamped to 0.
        if (showList.Count > iViewNum * 2)
        {
            startIndex = Mathf.FloorToInt(listRoot.parent.transform.localPosition.y / ConstValue.NormalCellHigh - iViewNum / 2.0f);
            startIndex = startIndex < 0 ? 0 : startIndex;
            CommonCacheInit(iViewNum);
        }
        else
        {
            CreatePieceList(iViewNum);
        }
    }

    /// <summary>
    /// 初始化缓存
    /// </summary>
    /// <param name="iViewNum"></param>
    private void CommonCacheInit(int iViewNum)
    {
        commonCache = new cs_common_cache();
        // The cache holds two screens of rows and builds or removes them through CreateItem and
        // DestroyItem.
        commonCache.Init(iViewNum * 2, null, CreateItem, DestroyItem);
        commonCache.Get(startIndex, iViewNum * 2);
    }

    /// <summary>
    /// 卸载缓存
    /// </summary>
    private void CommonCacheUnInit()
    {
        if (commonCache != null)
        {
            commonCache.UnInit();
            commonCache = null;
        }
    }

    /// <summary>
    /// 创建Item
    /// </summary>
    /// <param name="Obj"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    private object CreateItem(object Obj, int index)
    {
        // The cache may ask for indices past the end of the list. Those return null and no row is
        // created.
        if (index < showList.Count)
        {           
            GameObject item = CreateListItem(index);
            // Both of the first two toggles in the row reflect whether the fragment is composable.
            // The prefab must contain at least two UIToggles.
            item.GetComponentsInChildren<UIToggle>()[0].value = showList[index].m_bState;
            item.GetComponentsInChildren<UIToggle>()[1].value = showList[index].m_bState;
            return item;
        }

        return null;
    }

    /// <summary>
    /// 销毁Item
    /// </summary>
    /// <param name="Obj"></param>
    /// <param name="item"></param>
    private void DestroyItem(object Obj, object item)
    {
        if (item != null)
        {
            GameObject temp = item as GameObject;
            GameUITool.Destroy(temp);
            item = null;
        }
    }

    /// <summary>
    /// 加载列表
    /// </summary>
    private void LoadPieceList()
    {
        showList.Clear();

        List<ListSortObject> lowToHigh = new List<ListSortObject>();
        ListSortObject temp;

        cs_equip_fragment_data fragInfo = Game.PlayerData.m_csEquipFragment;

        for (int i = 0; i < fragInfo.m_pi32FragmentNum.Length; i++)
        {
            // Fragments the player does not own, and fragments with no compose result (ID 0), are
            // left out of the list.
            if (fragInfo.m_pi32FragmentNum[i] < 1 ||
                dbc.m_Table.GetEquipFragmentComposeID((uint)i) == 0)
            { continue; }

            temp = new ListSortObject();

            temp.positionIndex = i;

            temp.sortFirst = (int)dbc.m_Table.GetEquipFragmentColor((uint)i); 

            // Composable and non-composable fragments are sorted separately by
            // ListSortObject.Sort. Composable ones are then placed ahead of the rest.
            temp.m_bState = CanCompose(i, out temp.sortSecond);

            if (temp.m_bState)
            {
                showList.Add(temp);
            }
            else
            {
                lowToHigh.Add(temp);
            }
        }

        lowToHigh = ListSortObject.Sort(lowToHigh);

        showList = ListSortObject.Sort(showList);

        showList.AddRange(lowToHigh);
    }

    /// <summary>
    /// 检测是否可以进行合成
    /// </summary>
    /// <returns></returns>
    private bool CanCompose(int index, out int secondSort)
    {
        int needCount = dbc.m_Table.GetEquipFragmentNum((uint)index);

        int moreCount = Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum[index];

        int flagCount = Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum[(int)equip_fragment_index.EQUIP_FLAG];

        int lackCount = needCount - moreCount;

        if (lackCount < 0)
        {
            lackCount = 0;
        }

        // A fragment is composable when at least one is owned and the universal stock covers the
        // shortfall.
        bool isCanCompose = moreCount > 0 && lackCount <= flagCount;

        if (isCanCompose)
        {
            // For composable fragments the second key is the negated number of items obtainable.
            // That count is full sets, plus one when the remainder can be topped up from the
            // universal stock. Example: need 10, own 23, stock 8 gives remainder 3; 7 ≤ 8, so 3
            // items and a key of -3. For the rest the key is the shortfall.
            int other = moreCount % needCount;

            secondSort = -(other > 0 && (needCount - other) <= flagCount ? moreCount / needCount + 1 : moreCount / needCount);
        }
        else
        {
            secondSort = lackCount;
        }

        return isCanCompose;
    }

    /// <summary>
    /// 创建碎片列表
    /// </summary>
    private void CreatePieceList(int iViewNum)
    {
        for (int i = 0; i < showList.Count; i++)
        {
            CreateListItem(i);
        }
    }

    /// <summary>
    /// 创建列表条目
    /// </summary>
    /// <param name="index"></param>
    private GameObject CreateListItem(int index)
    {
        GameObject item = Instantiate(itemPrefab) as GameObject;
        item.transform.parent = listRoot;
        // Rows are stacked downward one cell height apart by list index. This matches the cell
        // height the cache and the scroll clamping use.
        item.transform.localPosition = new Vector3(0, -ConstValue.NormalCellHigh * index);
        item.transform.localScale = Vector3.one;
        ButtonCallBack buttonCallBack = item.GetComponent<ButtonCallBack>();
        buttonCallBack.callBackFunction = SelectItemClick;
        // The click parameter is the fragment's slot index, not its list position, so the detail
        // panel reads the matching fragment data.
        buttonCallBack.parameter = showList[index].positionIndex.ToString();

        UIScrollView scrollView = listRoot.parent.GetComponent<UIScrollView>();

        item.GetComponent<UIDragScrollView>().scrollView = scrollView;

        item.GetComponent<ItemListItem>().ShowEquipFragItem(
            showList[index].positionIndex,
            scrollView, 
            showList[index].m_bState ?
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_synthesizable) :
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipDetail_material_lack));

        return item;
    }

    /// <summary>
    /// 条目点击
    /// </summary>
    public void SelectItemClick(string param)
    {
        int index = int.Parse(param);
        // Opens the detail panel and hands it the fragment index.
        GameUI.OpenPanel<int>("equip_compose_detail", index);
    }
}
