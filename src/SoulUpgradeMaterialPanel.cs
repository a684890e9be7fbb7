/*
 * Lists every item in Game.PlayerData.m_pFabao whose color does not exceed that of the item being
 * upgraded, and lets the player toggle up to six of them as upgrade materials. The item slot and
 * the selection list come from the OpenPanel event, and the list is changed in place, so the
 * opener sees every toggle without any result being returned. The list is rebuilt on each show:
 * long lists are drawn through cs_common_cache, which Update moves along as the view scrolls,
 * while short ones are created in full. The gained-exp label and the confirm button follow each
 * change in the selection.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 法宝升级材料选择界面
/// </summary>
public class SoulUpgradeMaterialPanel : GamePanel
{
    public Transform ListRoot;
    public UILabel ObtainExp;
    public UIButton BtnOK;
    public UILabel BtnOKName;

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

    private int starPos;
    /// <summary>
    /// The caller's list, edited directly by SelectMaterialClick.
    /// </summary>
    private List<int> materialIndexs;
    private List<ListSortObject> soulList = new List<ListSortObject>();

    protected override void OnCreatePanel()
    {
        RegisterEvent<int, List<int>>(GameEvent.OpenPanel, OnOpenPanel);
        BtnOKName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.comfirm);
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
        // The old cache and the old list items are removed first, so the rows for the new data
        // start from an empty list root.
        CommonCacheUnInit();
        GameUITool.DestroyChildren(ListRoot, "Remove");
        LoadSoulList();
        // The scroll position and clip offset are reset so the rebuilt list starts at its top,
        // matching startIndex 0.
        ListRoot.parent.transform.localPosition = new Vector3(ListRoot.parent.transform.localPosition.x, 0, ListRoot.parent.transform.localPosition.z);
        ListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);
        startIndex = 0;
        // Rows that fit in the visible height, rounded up; a height of 400 with 100-unit cells
        // gives 4, so the cache is used only above 8 entries.
        int iViewNum = Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);
        if (soulList.Count > iViewNum * 2)
        {
            CommonCacheInit(iViewNum);
        }
        else
        {
            CreateItems(iViewNum);
        }
        ObtainExpUpdate();
        GameUITool.EnableButton(BtnOK, BtnOKName, materialIndexs.Count > 0);
    }

    void Update()
    {
        if (commonCache != null)
        {
            // Passes the current scroll offset so the cache can create and destroy rows as they
            // scroll into or out of view, and it advances startIndex.
            commonCache.Update(true, soulList.Count, ListRoot.parent.transform.localPosition.y, 0, ConstValue.NormalCellHigh, panelHeight, ref startIndex);
        }
    }

    private void OnOpenPanel(int index, List<int> materials)
    {
        starPos = index;
        materialIndexs = materials;
    }

    /// <summary>
    /// 强化经验更新
    /// </summary>
    private void ObtainExpUpdate()
    {
        int expAll = 0;
        cs_fabao_data target;
        for (int i = 0; i < materialIndexs.Count; i++)
        {
            target = Game.PlayerData.m_pFabao[materialIndexs[i]];
            expAll += target.m_i32Exp + target.m_i32BaseExp;
        }
        target = Game.PlayerData.m_MainChar.m_pFabao[starPos];
        // Shows chosen experience against experience to the next level; materials worth 300 and
        // 200 with LevelUpExp 1500 and Exp 1200 read "500/300".
        ObtainExp.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.get_exp, expAll + "/" + (target.m_i32LevelUpExp - target.m_i32Exp));
    }

    //列表缓存初始化
    private void CommonCacheInit(int viewNum)
    {
        commonCache = new cs_common_cache();
        // The cache holds two screens of rows and builds and removes them through CreateItem and
        // DestroyItem.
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
        // Indexes past the end of soulList produce no row.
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

    /// <summary>
    /// 读取法宝列表
    /// </summary>
    public void LoadSoulList()
    {
        soulList.Clear();
        cs_fabao_data target;
        for (int i = 0; i < Game.PlayerData.m_pFabao.Length; i++)
        {
            target = Game.PlayerData.m_pFabao[i];
            // Same eligibility rule as auto-selection: null entries and items above the upgraded
            // item's color are left out.
            if (target == null || target.m_u32Color > Game.PlayerData.m_MainChar.m_pFabao[starPos].m_u32Color)
            {
                continue;
            }
            ListSortObject obj = new ListSortObject();
            // Negated keys are passed to ListSortObject.Sort, so the order comes from that sort
            // applied to the negated color and combat power.
            obj.sortFirst =  - (int)target.m_u32Color;
            obj.sortSecond = -target.m_i32CombatPower;
            // m_bState marks rows that are already chosen, so rows built later, including rows
            // rebuilt by the cache, show the right toggle state.
            obj.m_bState = materialIndexs.Contains(i);
            obj.positionIndex = i;
            soulList.Add(obj);
        }
        soulList = ListSortObject.Sort(soulList);
    }

    //列表项创建
    private GameObject CreateListItem(int index)
    {
        GameObject thisGo = Instantiate(itemPrefab) as GameObject;
        thisGo.transform.parent = ListRoot;
        // Rows stack downward by one cell height per index, so the position follows the sorted
        // index and not the bag index.
        thisGo.transform.localPosition = new Vector3(0, -ConstValue.NormalCellHigh * index);
        thisGo.transform.localScale = Vector3.one;

        ButtonCallBack btnCallback = thisGo.GetComponent<ButtonCallBack>();
        btnCallback.callBackFunction = SelectMaterialClick;
        // The bag index is carried as a string and parsed back in SelectMaterialClick.
        btnCallback.parameter = soulList[index].positionIndex.ToString();

        UIScrollView scrollView = ListRoot.parent.GetComponent<UIScrollView>();
        thisGo.GetComponent<UIDragScrollView>().scrollView = scrollView;
        cs_fabao_data obj = Game.PlayerData.m_pFabao[soulList[index].positionIndex];
        thisGo.GetComponent<ItemListItem>().ShowSoulItem(obj, scrollView, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelSelectCultivateMaterial_swallow_exp, (obj.m_i32Exp + obj.m_i32BaseExp).ToString()), true, soulList[index].m_bState);
        return thisGo;
    }

    /// <summary>
    /// 创建列表项
    /// </summary>
    /// <param name="viewNum">一次显示出的法宝数量</param>
    private void CreateItems(int viewNum)
    {
        // Every row is created; viewNum is not used on this path.
        for (int i = 0; i < soulList.Count; i++)
        {
            CreateListItem(i);
        }
    }

    /// <summary>
    /// 强化材料选择点击
    /// </summary>
    private void SelectMaterialClick(string param)
    {
        int value = int.Parse(param);
        // A click on a chosen entry removes it; otherwise it is added while fewer than six are
        // chosen.
        if (materialIndexs.Contains(value))
        {
            materialIndexs.Remove(value);
            foreach (ListSortObject one in soulList)
            {
                // m_bState is kept in step so a row recreated by the cache shows the new state.
                if (value == one.positionIndex)
                {
                    one.m_bState = false;
                    break;
                }
            }
            ObtainExpUpdate();
            GameUITool.EnableButton(BtnOK, BtnOKName, materialIndexs.Count > 0);
        }
        else
        {
            if (materialIndexs.Count < 6)
            {
                materialIndexs.Add(value);
                foreach(ListSortObject one in soulList)
                {
                    if(value == one.positionIndex)
                    {
                        one.m_bState = true;
                        break;
                    }
                }
                ObtainExpUpdate();
                GameUITool.EnableButton(BtnOK, BtnOKName, materialIndexs.Count > 0);
            }
            else
            {
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.had_select_6));
                ButtonCallBack btnCallback;
                // At the limit, the clicked row's toggles are set back to off so the row stops
                // looking selected even though it was not added.
                for (int i = 0; i < ListRoot.childCount; i++)
                {
                    btnCallback = ListRoot.GetChild(i).GetComponent<ButtonCallBack>();
                    if (param == btnCallback.parameter)
                    {
                        UIToggle[] toggleArry = btnCallback.GetComponents<UIToggle>();
                        foreach (UIToggle oneToggle in toggleArry)
                        {
                            oneToggle.value = false;
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Selection changes are already in the shared list, so confirming only closes the panel.
    /// </summary>
    public void OkClick()
    {
        GameUI.CloseCurrent();
    }

    public void CloseClick()
    {
        // Closing does not undo toggles made while the panel was open.
        GameUI.CloseCurrent();
    }
}
