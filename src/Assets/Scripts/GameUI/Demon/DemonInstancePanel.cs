/*
 * Shows the player's demon god list in a vertical NGUI scroll view, together with the friend point
 * total. Each time the panel is shown or a list update event arrives, DemonListUpdate discards the
 * old rows, fetches the sorted list and clamps the scroll position to it. It then either builds
 * every row, or, for long lists, hands row creation to a pooled cache that Update refreshes each
 * frame from the scroll offset. A reward result from the fight god event opens a reward popup.
 */
using UnityEngine;
using System.Collections;
using System;
using TcpProto;

public class DemonInstancePanel : GamePanel 
{
    public UILabel FriendPoint=null;
    public Transform ListRoot =null;

    /// <summary>
    /// First row index kept by the cache; Update passes it by ref so the cache can move it as the
    /// list scrolls.
    /// </summary>
    private int startIndex;
    private float panelHeight;

    /// <summary>
    /// Non-null only for lists longer than two screens; DemonListUpdate rebuilds it and Update
    /// drives it.
    /// </summary>
    private cs_common_cache commonCache = null;
    private UnityEngine.Object demonItem = null;
    private ArrayList demonList = new ArrayList();


    void Update()
    {
        //更新列表格子缓存
        if (commonCache != null)
        {
            commonCache.Update(true, demonList.Count, ListRoot.parent.transform.localPosition.y, 0f, ConstValue.NormalCellHigh, panelHeight, ref startIndex);
        }
    }
    #region panel function
    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.ROLE_ATTR, OnPlayerAttrUpdate);
        RegisterEvent(GameEvent.FIGHT_GOD_LEVEL_INFO, DemonOperateResult);
        RegisterEvent(GameEvent.GOD_LEVEL_UPDATE, DemonListUpdate);
        // Visible height of the clip panel, used to work out how many rows fit on screen.
        panelHeight = ListRoot.parent.GetComponent<UIPanel>().height;
        demonItem = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/BigMap/", "DemonItem");


    }
    protected override void OnDestroyPanel()
    {
        CommonCacheUnInit();
        ClearItems();
        demonItem = null;
        demonList = null;
    }

    protected override void OnShowPanel()
    {
        EventWrapper.Dispatch(GameEvent.ShowSheetCenter, true);
        OnPlayerAttrUpdate();

        DemonListUpdate();
    }

    #endregion
    #region UI Function

    private void OnPlayerAttrUpdate()
    {
        // [ffff00] is an NGUI colour tag that turns the number yellow.
        FriendPoint.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.friend_point ) + ":[ffff00]" + Game.PlayerData.m_i32FriendPoint;
    }
    private void DemonOperateResult()
    {
        switch (Game.PlayerData.m_FightGodInviteFriend.m_FightCodCommand) 
        {
            case ZM_FIGHT_GOD_COMMAND.GET_RESULT:
            break;
        case ZM_FIGHT_GOD_COMMAND.GET_REWARD:
            UI.PromptUI.ShowRewardPopup(RewardPopupType.DemonGodReward);
            break;
        
        }

    }
    private void DemonListUpdate()
    {
        CommonCacheUnInit();
        ClearItems();
        demonList = Game.PlayerData.GetManDemonGodListSort();
        // Rows that fit on screen, rounded up: a 500-high panel with 120-high cells gives 5.
        int viewNum = Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);
        // The scroll offset is pulled back to the top when it sits above the top or the list is
        // shorter than a screen. It is pulled to the last full page when it runs past the end, and
        // clipOffset is moved to match.
        if ((ListRoot.parent.transform.localPosition.y < 0f) || (demonList.Count < viewNum))
        {
            ListRoot.parent.transform.localPosition = new Vector3(
                ListRoot.parent.transform.localPosition.x, 0f,
                ListRoot.parent.transform.localPosition.z);
            ListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0f, 0f);
        }
        else if (ListRoot.parent.transform.localPosition.y > demonList.Count * ConstValue.NormalCellHigh - panelHeight)
        {
            ListRoot.parent.transform.localPosition = new Vector3(
                ListRoot.parent.transform.localPosition.x,
                demonList.Count * ConstValue.NormalCellHigh - panelHeight,
                ListRoot.parent.transform.localPosition.z);
            ListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0f, panelHeight - demonList.Count * ConstValue.NormalCellHigh);
        }


        //  布局位置
        if (demonList.Count > viewNum * 2)
        {
            startIndex = Mathf.FloorToInt(ListRoot.parent.transform.localPosition.y / ConstValue.NormalCellHigh - viewNum / 2f);
            startIndex = startIndex < 0 ? 0 : startIndex;
            CommonCacheInit(viewNum);
        }
        else
        {
            startIndex = 0;
            CreateDemonGodList(viewNum);
        }

    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    private void OnGetRewardAnswer()
    {
        cs_get_reward_answer answer = Game.PlayerData.m_GetRewardAnswer;
        // A nonzero error code leaves the list unchanged.
        if (answer.m_i32ErrorCode != 0)
        {
            Debuger.LogWarning("DemonInstancePanel OnGetRewardAnswer error = " + answer.m_i32ErrorCode);
            return;
        }
        
        DemonListUpdate();
    }
    
    /// <summary>
    /// 初始化格子缓存
    /// </summary>
    private void CommonCacheInit(int iViewNum)
    {
        commonCache = new cs_common_cache();
        commonCache.Init(iViewNum * 2,
                            null,
                            new cs_common_cache.FnCreateItem(CreateItem),
                            new cs_common_cache.FnDestoryItem(DestroyItem));

        // Builds the initial window of rows starting at startIndex.
        commonCache.Get(startIndex, iViewNum * 2);
    }
    /// <summary>
    /// 反初始化格子缓存
    /// </summary>
    private void CommonCacheUnInit()
    {
        if (commonCache != null)
        {
            commonCache.UnInit();
            commonCache = null;
        }
    }
   
    private object  CreateItem(object kObject, int iIndex)
    {
        // Indexes past the end of the list produce no row.
        if (iIndex < demonList.Count)
        {
            return CreateDemonItem(demonList[iIndex] as cs_god_level_base, iIndex);
        }
        return null;

    }
    private void  DestroyItem(object kObject, object kItem)
    {
        if (kItem != null)
        {
            GameUITool.Destroy(kItem as GameObject);
            kItem = null;
        }
    }

    private void  CreateDemonGodList(int iViewNum)
    {
          
        for (int i = 0; i < demonList.Count; i++)
        {
            CreateDemonItem(demonList[i] as cs_god_level_base, i);
        }
    }
    private GameObject CreateDemonItem(cs_god_level_base demonData, int index)
    {
        GameObject demonInstance = Instantiate(demonItem) as GameObject;
        demonInstance.transform.parent = ListRoot;
        // Rows stack downward one cell height apart by list index, so cached rows and fully built
        // rows line up the same way.
        demonInstance.transform.localPosition = new Vector3(0, -ConstValue.NormalCellHigh * index, 0);
        demonInstance.transform.localScale = Vector3.one;
        // Lets a drag on a row scroll the whole list.
        demonInstance.GetComponent<UIDragScrollView>().scrollView = ListRoot.parent.GetComponent<UIScrollView>();
        demonInstance.GetComponent<DemonItem>().Init(demonData);
        return demonInstance;


    }
    private void ClearItems()
    {
        demonList.Clear();
        // Object.Destroy is deferred to the end of the frame, so the children stay in place and
        // indexing by i reaches every one of them.
        for (int i = 0; i < ListRoot.childCount; i++)
        {
            Destroy(ListRoot.GetChild(i).gameObject);
        }
    }
    #region 查看帮助
    public void HelpClick()
    {
        UI.PromptUI.ShowLittleElfPanel(HELP_LittleElfType.HELP_CHALLENGE_DEMONGOD);
    }
    #endregion
    #endregion
}
