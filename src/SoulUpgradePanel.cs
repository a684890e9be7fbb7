/*
 * Lists the non-null equipped soul items of the main character in slot order and opens the upgrade
 * detail panel for the one clicked, passing its slot index. The list is rebuilt on every show and
 * again whenever StarPosItemUpdate fires. Lists longer than two screens are drawn through a scroll
 * cache that Update keeps in step with the scroll position, and shorter lists are created in full.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 法宝升级界面
/// </summary>
public class SoulUpgradePanel : GamePanel
{
    public UILabel SoulBagCapacity;
    public Transform ListRoot;

    /// <summary>
    /// 装备列表项
    /// </summary>
    private Object itemPrefab;

    /// <summary>
    /// 列表起始缓存Index
    /// </summary>
    private int startIndex = 0;

    /// <summary>
    /// 装备列表panel高度
    /// </summary>
    private float panelHeight;

    /// <summary>
    /// 列表缓存器
    /// </summary>
    cs_common_cache commonCache;
    private List<ListSortObject> soulList = new List<ListSortObject>();

    protected override void OnCreatePanel()
    {
        // Rebuilds the whole list whenever an equipped slot changes, reusing the normal show path.
        RegisterEvent(GameEvent.StarPosItemUpdate, OnShowPanel);
        panelHeight = ListRoot.parent.GetComponent<UIPanel>().height;
        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "ItemListItem");
    }

    protected override void OnDestroyPanel()
    {
        CommonCacheUnInit();
        itemPrefab = null;
        GameUITool.DestroyChildren(ListRoot, "Remove");
    }

    protected override void OnShowPanel()
    {
        // Shows the bag's item count against its grid size.
        SoulBagCapacity.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.SoulSacrificePanel_bag_soul, Game.PlayerData.m_i32FabaoNum.ToString(), Game.PlayerData.m_i32FabaoGridNum.ToString());
        // The old cache and the old rows are removed first, so the rows for the new data start
        // from an empty list root.
        CommonCacheUnInit();
        GameUITool.DestroyChildren(ListRoot, "Remove");
        LoadSoulList();
        ListRoot.parent.transform.localPosition = new Vector3(ListRoot.parent.transform.localPosition.x, 0, ListRoot.parent.transform.localPosition.z);
        ListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);
        startIndex = 0;
        // Rows that fit in the visible height, rounded up; the cache is used only when there are
        // more than twice that many items.
        int iViewNum = Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);
        if (soulList.Count > iViewNum * 2)
        {
            CommonCacheInit(iViewNum);
        }
        else
        {
            CreateItems(iViewNum);
        }
    }

    void Update()
    {
        if (commonCache != null)
        {
            // Passes the scroll offset so the cache can create or remove rows as they come into
            // view, and it advances startIndex.
            commonCache.Update(true, soulList.Count, ListRoot.parent.transform.localPosition.y, 0, ConstValue.NormalCellHigh, panelHeight, ref startIndex);
        }
    }

    //列表缓存初始化
    private void CommonCacheInit(int viewNum)
    {
        commonCache = new cs_common_cache();
        // Two screens of rows, built and removed through CreateItem and DestroyItem.
        commonCache.Init(viewNum * 2, null, CreateItem, DestroyItem);
        commonCache.Get(startIndex, viewNum * 2);
    }

    //列表缓存反初始化
    private void CommonCacheUnInit()
    {
        if (commonCache != null)
        {
            commonCache.UnInit();
            commonCache = null;
        }
    }

    //列表项创建回调函数
    private object CreateItem(object obj, int index)
    {
        // Indexes past the end of the list produce no row.
        if (index < soulList.Count)
        {
            return CreateListItem(index);
        }
        return null;
    }

    //列表项销毁回调函数
    private void DestroyItem(object obj, object item)
    {
        if (item != null)
        {
            GameObject go = item as GameObject;
            GameUITool.Destroy(go);
            item = null;
        }
    }

    private void LoadSoulList()
    {
        soulList.Clear();
        ListSortObject sortObj;
        cs_fabao_data soul;
        for (int i = 0; i < Game.PlayerData.m_MainChar.m_pFabao.Length; i++)
        {
            soul = Game.PlayerData.m_MainChar.m_pFabao[i];
            if (soul == null)
            {
                continue;
            }
            sortObj = new ListSortObject();
            // No sort is applied; rows follow slot order and store only the slot index.
            sortObj.positionIndex = i;
            soulList.Add(sortObj);
        }
    }

    //列表项创建
    private GameObject CreateListItem(int index)
    {
        GameObject thisGo = Instantiate(itemPrefab) as GameObject;
        thisGo.transform.parent = ListRoot;
        // Each row sits one cell height below the previous one by list position.
        thisGo.transform.localPosition = new Vector3(0, -ConstValue.NormalCellHigh * index);
        thisGo.transform.localScale = Vector3.one;

        ButtonCallBack btnCallback = thisGo.GetComponent<ButtonCallBack>();
        btnCallback.callBackFunction = SelectSoulClick;
        // The equipped slot index travels as a string to SelectSoulClick.
        btnCallback.parameter = soulList[index].positionIndex.ToString();

        UIScrollView scrollView = ListRoot.parent.GetComponent<UIScrollView>();
        thisGo.GetComponent<UIDragScrollView>().scrollView = scrollView;
        cs_fabao_data obj = Game.PlayerData.m_MainChar.m_pFabao[soulList[index].positionIndex];
        thisGo.GetComponent<ItemListItem>().ShowSoulItem(obj, scrollView, Singleton<LanguageWrapper>.Instance.ChangeDynamicText( DynamicTextType.SoulInfoPanel_has_place));
        return thisGo;
    }

    /// <summary>
    /// 创建列表项
    /// </summary>
    private void CreateItems(int iViewNum)
    {
        for (int i = 0; i < soulList.Count; i++)
        {
            CreateListItem(i);
        }
    }

    /// <summary>
    /// 选择法宝点击
    /// </summary>
    private void SelectSoulClick(string param)
    {
        int pos = int.Parse(param);
        // The slot index reaches the detail panel through its OpenPanel event as starPos.
        GameUI.OpenPanel<int>("soul_upgrade_detail", pos);
    }

    /// <summary>
    /// 法宝献祭点击
    /// </summary>
    public void GotoSoulSacrificeClick()
    {
        // Every open panel is closed before the other panel is opened.
        GameUI.CloseAll();
        GameUI.OpenPanel("adventure_soul_sacrifice");
    }
}
