/*
 * Lists the player's QQ or WeChat platform friends who have roles in the game as QQFriendBar rows;
 * the player's own open id is left out. A row can be selected to send it a friend request or to
 * give it vigor. On show, the panel first draws from cached PlayerData. On the msdk channel it
 * then queries platform friends through MSDKProxy, and OnQueryFriendInfo sends their open ids to
 * the server. The CHECK_PLAYER_STATE reply rebuilds friendPanelData and the rows, and gift events
 * other than base-info rebuild them too. Long lists are windowed through cs_common_cache from
 * Update. Row clicks return through SelectFriend, which sets the target of AddFriend.
 */
using UnityEngine;
using System;
using static UI;
using System.Collections;
using System.Collections.Generic;
using static MSDKDefines;

public class QQInviteFriendPanel : GamePanel
{
    //当前好友数量
    public UILabel m_kFriendNum;

    public UILabel m_kGetGiftCount;
    public UILabel InviteTpyeLable;
    public GameObject RejectMask;
    public UILabel RejectLabel;
    public UILabel AddFriendLabel;
    public UIButton AddFriendBtn;

    //滚动视图根节点
    public Transform m_kListRoot;
    /// <summary>
    /// Row position of the selected bar, or -1 when none is selected.
    /// </summary>
    private int m_iIndex = -1;
    //公共组件
    private int m_iStart;
    private float panelHeight;
    private float m_fOffset;
    private cs_common_cache m_kCommonCache;
    private GameObject mBarPrefab;

    /// <summary>
    /// Copy of Id2MsdkGameFriend without the player's own entry; rows read their data from it.
    /// </summary>
    List<MsdkGameFriendDetail> friendPanelData = new List<MsdkGameFriendDetail>();
    /// <summary>
    /// Friend chosen through SelectFriend. It is cleared on every rebuild, and AddFriend does
    /// nothing but warn while it is null.
    /// </summary>
    MsdkGameFriendDetail selectGiftFriend;

    /// <summary>
    /// One sort entry per friendPanelData item, also carrying each row's selected flag so rows
    /// recreated by the cache keep their toggle.
    /// </summary>
    List<ListSortObject> m_kFriendList = new List<ListSortObject>();

    void Update()
    {
        if (m_kCommonCache != null)
        {
            m_kCommonCache.Update(true, m_kFriendList.Count,
                m_kListRoot.parent.transform.localPosition.y, m_fOffset, ConstValue.NormalCellHigh,
                panelHeight, ref m_iStart);
        }
    }
    //创建面板
    protected override void OnCreatePanel()
    {
        /// 赠送体力事件更新监听
        RegisterEvent(GameEvent.FriendShipGift, OnGiftUpdate);
        /// 平台好友的角色查询结果
        RegisterEvent<cs_packet_player_state>(GameEvent.CHECK_PLAYER_STATE, OnPlayerStateUpdate);

        // Labels are set only for QQ and WeChat logins; any other login type leaves the prefab
        // text.
        if (Game.CSStart.MsdkLoginType == MSDK_LOGIN_TYPE.QQ)
        {
            InviteTpyeLable.text = "[D2C8B4]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CityController_invite_QQ_friend);
            RejectLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.refuce_qfriend_gift);
        }
        else if(Game.CSStart.MsdkLoginType == MSDK_LOGIN_TYPE.WX)
        {
            InviteTpyeLable.text = "[D2C8B4]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CityController_invite_wx_friend);
            RejectLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.refuce_wxfriend_gift);
        }

        // Read once here; UpdateFriendList clamps the scroll position against these values.
        panelHeight = m_kListRoot.parent.GetComponent<UIPanel>().height;
        mBarPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Friend/", "QQFriendBar") as GameObject;
        m_fOffset = m_kListRoot.parent.transform.localPosition.y;

        LoadFriendPanelData();
    }
    //移除面板
    protected override void OnDestroyPanel()
    {
        CommonCacheUnInit();
        ClearFriendList();
    }

    void OnGiftUpdate()
    {
        // Base-info replies leave the friend list alone; any other gift command reloads the data
        // and redraws.
        if (Game.PlayerData.m_friendshipGiftRequest.Command != emFriendShipGiftSubID.emFriendShipGiftBaseInfo)
        {
            LoadFriendPanelData();
            UpdateFriendList();
        }
    }

    void OnPlayerStateUpdate(cs_packet_player_state data)
    {
        // Reacts only to role checks made by account, which is the kind OnQueryFriendInfo
        // requests.
        if (data.m_command == ZM_CHECK_ROLE_TYPE.ZM_CHECK_ROLE_TYPE_BYACCOUNT)
        {
            LoadFriendPanelData();
            UpdateFriendList();
        }
    }

    void LoadFriendPanelData()
    {
        friendPanelData.Clear();
        foreach (ulong id in Game.PlayerData.Id2MsdkGameFriend.Keys)
        {
            // Skips the entry whose open id matches the logged-in user.
            if (Game.PlayerData.Id2MsdkGameFriend[id].OpenId == Game.CSStart.m_msdkUserInfo.loginInfo.open_id)
                continue;
            friendPanelData.Add(Game.PlayerData.Id2MsdkGameFriend[id]);
        }
    }

    protected override void OnShowPanel()
    {
        // Draws at once from current data, so the panel is not empty while the platform query is
        // pending.
        UpdateFriendList();

        // 查询登录平台(MSDK的QQ/微信)上玩本游戏的好友, 再向服务器查询他们的角色
        if (config.channel != CHANNEL_TYPES.msdk)
        {
            return;
        }
        // Only the msdk channel gets here, and both QQ and WeChat queries reply through
        // OnQueryFriendInfo.
        if (Game.CSStart.MsdkLoginType == MSDK_LOGIN_TYPE.QQ)
        {
            MSDKProxy.QQQueryFriendInfo(OnQueryFriendInfo);
        }
        else if (Game.CSStart.MsdkLoginType == MSDK_LOGIN_TYPE.WX)
        {
            MSDKProxy.WXQueryFriendInfo(OnQueryFriendInfo);
        }
    }

    void OnQueryFriendInfo(RelationResult result, List<MsdkRelationInfo> relationList)
    {
        // On a failed query nothing is requested and the current list stays as it is.
        if (result != RelationResult.Success)
        {
            return;
        }

        // Open ids are copied in relation order; an empty relation list still sends a request with
        // an empty array.
        string[] openIds = new string[relationList.Count];
        for (int i = 0; i < relationList.Count; i++)
        {
            openIds[i] = relationList[i].OpenId;
        }
        Game.NetworkRequest.RequestPlayerStateByAccount(openIds);
    }

    void UpdateFriendList()
    {
        // The selection is dropped because row positions can change on rebuild, and the add button
        // stays disabled until a new row is picked.
        selectGiftFriend = null;
        GameUITool.EnableButton(AddFriendBtn, AddFriendLabel, false);

        bool tBool = Game.PlayerData.RefuseDonation;
        // The mask follows the player's own refuse-donation setting.
        RejectMask.SetActive(tBool);

        m_kFriendNum.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelFriendList_1) + "[ffff00]" + friendPanelData.Count;

        CommonCacheUnInit();
        ClearFriendList();
        LoadFriendList();

        int iViewNum = Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);
        // The scroll position is kept while still valid. It snaps to the top when it sits above
        // the start or when fewer rows exist than fit in the view.
        if (m_kListRoot.parent.transform.localPosition.y < m_fOffset
                || m_kFriendList.Count < iViewNum)
        {
            m_kListRoot.parent.transform.localPosition =
                new Vector3(m_kListRoot.parent.transform.localPosition.x, m_fOffset, m_kListRoot.parent.transform.localPosition.z);
            m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0f, 0f);
        }
        else if (m_kListRoot.parent.transform.localPosition.y > m_kFriendList.Count * ConstValue.NormalCellHigh - panelHeight + m_fOffset)
        {
            // Past the end, e.g. after the list shrank, the view moves to the last full page.
            // Example: 10 rows, cell 100, height 400, offset 0 give y 600, and clipOffset becomes
            // 400 - 1000 = -600, opposite the shift, so the clip stays on the content.
            m_kListRoot.parent.transform.localPosition =
                new Vector3(m_kListRoot.parent.transform.localPosition.x,
                    m_kFriendList.Count * ConstValue.NormalCellHigh - panelHeight + m_fOffset,
                    m_kListRoot.parent.transform.localPosition.z);

            m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0f, panelHeight - m_kFriendList.Count * ConstValue.NormalCellHigh);
        }

        if (m_kFriendList.Count > iViewNum * 2)
        {
            // The window starts half a screen above the visible top. Example: scrolled 550 past
            // the offset, cell 100, iViewNum 4 give 5.5 - 2 = 3.5, floored to 3; negative results
            // are clamped to 0.
            m_iStart = Mathf.FloorToInt((m_kListRoot.parent.transform.localPosition.y - m_fOffset) / ConstValue.NormalCellHigh - iViewNum / 2f);
            m_iStart = m_iStart < 0 ? 0 : m_iStart;
            CommonCacheInit(iViewNum);
        }
        else
        {
            m_iStart = 0;
            CreateFriendList(iViewNum);
        }
    }

    //公共组件初始化
    void CommonCacheInit(int iViewNum)
    {
        // UnInit has just nulled the field in every rebuild, so a fresh cache is created here each
        // time.
        if (m_kCommonCache == null)
            m_kCommonCache = new cs_common_cache();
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

    GameObject CreateItem(System.Object kObject, int iIndex)
    {
        // Positions past the end of the list yield null.
        if (iIndex < m_kFriendList.Count)
        {
            GameObject go = CreateListItem(m_kFriendList[iIndex].positionIndex, iIndex);
            UIToggle toggle = go.GetComponent<UIToggle>();
            // Restores the toggle from m_bState so a row recreated after scrolling still shows as
            // selected.
            toggle.value = m_kFriendList[iIndex].m_bState;

            return go;
        }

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

    //创建列表
    void CreateFriendList(int iViewNum)
    {
        for (int i = 0; i < m_kFriendList.Count; ++i)
            CreateListItem(m_kFriendList[i].positionIndex, i);
    }
    private GameObject CreateListItem(int iIndex, int iPos)
    {
        GameObject go = UnityEngine.Object.Instantiate(mBarPrefab) as GameObject;
        // The name is the row position; BarClick sends it back and SelectFriend parses it into
        // m_iIndex.
        go.name = iPos.ToString();
        go.transform.parent = m_kListRoot;
        go.transform.localPosition = new Vector3(0f, ConstValue.NormalCellHigh * iPos * -1, 0f);
        go.transform.localScale = Vector3.one;
        go.GetComponent<UIDragScrollView>().scrollView = m_kListRoot.parent.GetComponent<UIScrollView>();

        QQFriendBar bar = go.GetComponent<QQFriendBar>();
        
        // Each bar is told whether the player has already donated to this role and gets
        // SelectFriend as its click callback.
        bar.ShowQQAllFriendDetail(friendPanelData[iPos],IsDonation(friendPanelData[iPos].RoleId), SelectFriend);
        
        return go;
    }
    //载入好友列表
    void LoadFriendList()
    {
        ArrayList kChairman = Game.PlayerData.GetGuildChairman();

        for (int i = 0; i < friendPanelData.Count; ++i)
        {
            ListSortObject o = new ListSortObject();
            o.positionIndex = i;
            o.m_bState = false;
            m_kFriendList.Add(o);
        }

        // The sorted list replaces the old one, so its order becomes the row order while
        // positionIndex keeps the friendPanelData index.
        m_kFriendList = ListSortObject.Sort(m_kFriendList);
    }

    //清空好友列表
    void ClearFriendList()
    {
        m_kFriendList.Clear();
        // Destroy is deferred to the end of the frame, so childCount holds steady through the
        // loop.
        for (int i = 0; i < m_kListRoot.childCount; ++i)
            UnityEngine.Object.Destroy(m_kListRoot.GetChild(i).gameObject);
    }

    //选择好友
    public void SelectFriend(string szIndex, MsdkGameFriendDetail tFriend)
    {
        // The button is enabled only for a non-null friend; a null friend leaves the button as it
        // was.
        selectGiftFriend = tFriend;
        if (selectGiftFriend != null)
        {
            GameUITool.EnableButton(AddFriendBtn, AddFriendLabel, true);
        }
        // Row names come from iPos.ToString(), so they parse back to the row position.
        m_iIndex = int.Parse(szIndex);
        SelectedStateUpdate();
    }
    void SelectedStateUpdate()
    {
        for (int i = 0; i < m_kFriendList.Count; ++i)
        {
            // Only the matching row is marked and all others are cleared, so at most one row is
            // selected.
            m_kFriendList[i].m_bState = i == m_iIndex ? true : false;
        }
    }

    ///添加好友
    public void AddFriend()
    {
        if (selectGiftFriend == null)
        {
            PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.select_friend));
            return;
        }

        // Checks by role name whether the role is already a friend, then whether the friend list
        // is full, and only then sends the request by name.
        if (-1 != Game.PlayerData.GetFriendPanel().FriendIndex(selectGiftFriend.RoleName))
        {
            PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.is_friend));
            return;
        }

        if (Game.PlayerData.GetFriendPanel().m_i32Num >= Game.PlayerData.GetFriendPanel().m_i32Max)
        {
            PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.friend_count_limit));
            return;
        }

        Game.NetworkRequest.RequestAddFriendByName(selectGiftFriend.RoleName);
    }

    /// 分享事件
    public void InviteQQFriend()
    {
        // Joins the server-config image root and thumbnail path with "/".
        string iconUrl = Game.PlayerData.m_csServerConfig.RelationLinkImageShareRootUrl
                 + "/" + Game.PlayerData.m_csServerConfig.RelationLinkThumbShareUrl;

        // SendSuccessToSrv receives the share result.
        MSDKProxy.ThumbShare(this, true,
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CityController_invite_wx_friend),
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CityController_1), 
            iconUrl, SendSuccessToSrv);
    }

    //赠送奖励
    public void giftToOther()
    {
    }

    //拒绝
    public void rejuectGift()
    {
        // Sends the FuncSet command with role id 0.
        Game.NetworkRequest.RequestFriendShipGift(emFriendShipGiftSubID.emFriendShipGiftFuncSet, 0);
    }

    private bool IsDonation(ulong roleId)
    {
        // True when the role id is a key in Id2VigorDonation; the bar then shows its give button
        // disabled.
        return Game.PlayerData.Id2VigorDonation.ContainsKey(roleId);
    }

    private void SendSuccessToSrv(ShareResult result)
    {
        // Only a successful share is reported to the server.
        if (result == ShareResult.Success)
        {
            Game.NetworkRequest.RequestQQShareOperate(ZM_QQ_SHARE_OPERATE.ZM_QQ_SHARE_OPERATE_INVITE);
        }
    }
}
