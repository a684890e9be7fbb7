/*
 * Shows pending friend requests as a scrolling list of ItemFriendValidate rows, and lets the
 * player send a friend request by name and switch auto-accept on or off. OnCreatePanel records the
 * scroll panel's height and resting y, then calls PreInit; the FRIEND_UPDATE event reruns PreInit
 * through UpdataList. PreInit turns the non-null request slots into m_kValidateList. It then
 * either creates every row at once or, for long lists, hands row creation to a cs_common_cache
 * that Update drives each frame from the scroll position. Both paths build rows with
 * CreateListItem, and OnDestroyPanel releases the cache before the rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using static UI;

public class PanelFriendValidate : GamePanel
{
    //当前好友数量
    public UILabel m_kFriendNum;
    //滚动视图根节点
    public Transform m_kListRoot;
    //滚动视图预设
    private UnityEngine.Object itemPrefab;
    //自动验证开关
    public UIToggle m_kBtnAutoValidate;
    //输入名字
    public UILabel m_kLabelInput;
    //公共组件
    private int m_iStart;
    /// <summary>
    /// panelHeight is the visible height of the scroll view and m_fOffset is its resting y, both
    /// taken once in OnCreatePanel; PreInit and Update measure scrolling against them.
    /// </summary>
    private float panelHeight;
    private float m_fOffset;
    private cs_common_cache m_kCommonCache;
    /// <summary>
    /// Holds one entry per non-null request slot, in slot order, and positionIndex keeps that slot
    /// index so each row can find its request.
    /// </summary>
    private List<ListSortObject> m_kValidateList = new List<ListSortObject>();
	
	void Update()
    {
        // Runs only while a cache exists, which is only when the list is longer than two screens;
        // m_iStart is passed by ref so the cache may move the window as the view scrolls.
        if (m_kCommonCache != null)
            m_kCommonCache.Update(true, m_kValidateList.Count,
                m_kListRoot.parent.transform.localPosition.y, m_fOffset, ConstValue.NormalCellHigh,
                panelHeight, ref m_iStart);
    }
    //创建面板
    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.FRIEND_UPDATE, UpdataList);
        // The input label starts out holding the prompt text, and AddFriend treats that exact text
        // as empty input.
        m_kLabelInput.text = Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.input_friend_name);
        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Friend/", "ItemFriendValidate");
        // Both values must be read before PreInit, which uses them to size the row window and to
        // reset the scroll.
        panelHeight = m_kListRoot.parent.GetComponent<UIPanel>().height;
        m_fOffset = m_kListRoot.parent.transform.localPosition.y;
        PreInit();

        m_kBtnAutoValidate.value = Game.PlayerData.GetFriendPanel().m_blAutoAccept;
    }
    //移除面板
    protected override void OnDestroyPanel()
    {
        CommonCacheUnInit();
        ClearPlayerList();
    }
    //初始化调用
    void PreInit()
    {
        // Shows current and maximum friends after an NGUI yellow colour tag, e.g. "12/50".
        m_kFriendNum.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelFriendList_1) +
            "[ffff00]" + Game.PlayerData.GetFriendPanel().m_i32Num + "/" + Game.PlayerData.GetFriendPanel().m_i32Max;

        // The old cache and rows are released before reloading, so a refresh never stacks new rows
        // on top of old ones.
        CommonCacheUnInit();
        ClearPlayerList();
        LoadPlayerList();
        // Snaps the view back to the top: the transform y returns to its resting offset and
        // clipOffset is zeroed with it, so the clip area stays on the content.
        m_kListRoot.parent.transform.localPosition =
            new Vector3(m_kListRoot.parent.transform.localPosition.x, m_fOffset, m_kListRoot.parent.transform.localPosition.z);
        m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0f, 0f);

        // Example: height 400 and cell height 100 give iViewNum 4, so more than 8 entries use the
        // cache with 8 live rows, and 8 or fewer are all created at once.
        int iViewNum = Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);
        m_iStart = 0;
        if (m_kValidateList.Count > iViewNum * 2)
        {
            CommonCacheInit(iViewNum);
        }
        else CreateValidateList(iViewNum);
    }
    //公共组件初始化
    void CommonCacheInit(int iViewNum)
    {
        m_kCommonCache = new cs_common_cache();
        // The window holds twice the visible row count, and Get builds rows from position m_iStart
        // onward through CreateItem.
        m_kCommonCache.Init(iViewNum * 2, null, CreateItem, DestroyItem);
        m_kCommonCache.Get(m_iStart, iViewNum * 2);
    }
    void CommonCacheUnInit()
    {
        if (m_kCommonCache != null)
        {
            m_kCommonCache.UnInit();
            m_kCommonCache = null;
        }
    }

    System.Object CreateItem(System.Object kObject, int iIndex)
    {
        // Positions past the end of the list yield null instead of throwing.
        if (iIndex < m_kValidateList.Count)
            return CreateListItem(m_kValidateList[iIndex].positionIndex, iIndex);

        return null;
    }

    void DestroyItem(System.Object kObject, System.Object kItem)
    {
        if (kItem != null)
        {
            GameUITool.Destroy(kItem as GameObject);
            kItem = null;
        }
    }
    //创建验证列表
    void CreateValidateList(int iViewNum)
    {
        // iViewNum is not used here; every entry gets a row.
        for (int i = 0; i < m_kValidateList.Count; ++i)
            CreateListItem(m_kValidateList[i].positionIndex, i);
    }
    private GameObject CreateListItem(int iIndex, int iPos)
    {
        GameObject go = GameObject.Instantiate(itemPrefab) as GameObject;
        go.transform.parent = m_kListRoot;
        go.name = "ItemFriendValidate" + iPos;
        // Rows stack downward by row position, so row 3 sits three cell heights below row 0.
        go.transform.localPosition = new Vector3(0f, ConstValue.NormalCellHigh * iPos * -1, 0f);
        go.transform.localScale = Vector3.one;
        // Lets a drag that starts on a row scroll the parent view.
        go.GetComponent<UIDragScrollView>().scrollView = m_kListRoot.parent.GetComponent<UIScrollView>();

        ItemFriendValidate itm = go.GetComponent<ItemFriendValidate>();
        // iIndex is the request slot, not the row, so skipped null slots don't shift the data.
        // Example: slots [A, null, B] give rows 0 and 1 showing A and B from slots 0 and 2.
        itm.ShowPlayerData(Game.PlayerData.GetFriendRequestPanel().m_pFriend[iIndex]);
        return go;
    }
    //刷新方法
    void UpdataList()
    {
        PreInit();
    }
    //载入验证列表
    void LoadPlayerList()
    {
        // Walks only the first m_i32Num slots of m_pFriend.
        for (int i = 0; i < Game.PlayerData.GetFriendRequestPanel().m_i32Num; ++i)
        {
            if (Game.PlayerData.GetFriendRequestPanel().m_pFriend[i] == null)
                continue;

            ListSortObject o = new ListSortObject();
            o.positionIndex = i;
            m_kValidateList.Add(o);            
        }
    }
    //清空验证列表
    void ClearPlayerList()
    {
        m_kValidateList.Clear();
	    // Object.Destroy takes effect at the end of the frame, so childCount stays fixed during
	    // this loop and every child is reached.
	    for (int i = 0; i < m_kListRoot.childCount; ++i)
            UnityEngine.Object.Destroy(m_kListRoot.GetChild(i).gameObject);
    }
    //自动验证
    public void AutoValidate()
    {
        // The command id is placed on the shared PlayerData.m_ChatOperate before SendPacket, which
        // is given only a packet id. A toggle that is off selects disable and a toggle that is on
        // selects enable.
        if (!m_kBtnAutoValidate.value)
            Game.PlayerData.m_ChatOperate.m_u32CommandId = ZM_CHAT_OPERATE_COMMAND.DISABLE_AUTO_ACCEPT;
        else
            Game.PlayerData.m_ChatOperate.m_u32CommandId = ZM_CHAT_OPERATE_COMMAND.ENABLE_AUTO_ACCEPT;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CHAT_OPERATE);
    }
    //添加按钮
    public void AddFriend()
    {
        string szTips = Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.input_friend_name);
        // Each check stops at the first failure, in this order: empty or prompt text, own name,
        // already a friend (FriendIndex not -1), friend list full. Only input that passes all four
        // is sent.
        if (m_kLabelInput.text == string.Empty || m_kLabelInput.text == szTips)
        {
            PromptUI.ShowWarning(szTips);
            return;
        }

        if (m_kLabelInput.text == Game.PlayerData.m_szRoleName)
        {
            PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.can_not_add_myself));
            return;
        }

        if (-1 != Game.PlayerData.GetFriendPanel().FriendIndex(m_kLabelInput.text))
        {
            PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.is_friend));
            return;
        }

        // At the limit, e.g. 50 of 50, a warning is shown and no request is sent.
        if (Game.PlayerData.GetFriendPanel().m_i32Num >= Game.PlayerData.GetFriendPanel().m_i32Max)
        {
            PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.friend_count_limit));
            return;
        }

        Game.NetworkRequest.RequestAddFriendByName(m_kLabelInput.text);
    }
}
