/*
 * Lists vigor gifts received from friends, copied from PlayerData.Id2VigorGift, as QQFriendBar
 * rows in gift mode, and shows how many more gifts can still be claimed. The data is copied once
 * in OnCreatePanel and the rows are built in OnShowPanel. The FriendShipGift event either
 * refreshes only the remaining count (base-info command) or copies the gifts again and rebuilds
 * the list. Lists longer than two screens are windowed through cs_common_cache driven from Update;
 * shorter ones are built whole. Gifts are claimed one per row in QQFriendBar or all together
 * through aKeyToGet.
 */
using UnityEngine;
using System;
using static UI;
using System.Collections;
using System.Collections.Generic;

public class QQVigorGiftPanel : GamePanel
{
    //当前好友数量
    public UILabel m_kFriendNum;

    public UILabel m_kGetGiftCount;
    public UIToggle RejectReciveGift;

    //滚动视图根节点
    public Transform m_kListRoot;
    private int m_iIndex = -1;
    //公共组件
    private int m_iStart;
    private float panelHeight;
    private float m_fOffset;
    /// <summary>
    /// The same bar prefab the invite panel uses, kept as a plain object and cast when
    /// instantiated.
    /// </summary>
    private UnityEngine.Object m_kPrefab;
    private cs_common_cache m_kCommonCache;

    /// <summary>
    /// Copy of the received gifts; each row shows the entry at its row position.
    /// </summary>
    List<VigorGiftFromFriend> friendPanelData = new List<VigorGiftFromFriend>();

    List<ListSortObject> m_kFriendList = new List<ListSortObject>();

    void Update()
    {
        if (m_kCommonCache != null)
        {
            // m_iStart is passed by ref so the cache may move its row window while the view
            // scrolls.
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

        panelHeight = m_kListRoot.parent.GetComponent<UIPanel>().height;
        m_kPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Friend/", "QQFriendBar");
        m_fOffset = m_kListRoot.parent.transform.localPosition.y;

        // Filled here so that the first OnShowPanel has data to draw.
        foreach (ulong id in Game.PlayerData.Id2VigorGift.Keys)
        {
            friendPanelData.Add(Game.PlayerData.Id2VigorGift[id]);
        }
    }
    //移除面板
    protected override void OnDestroyPanel()
    {
        CommonCacheUnInit();
        ClearFriendList();
    }

    void OnGiftUpdate()
    {
        if (Game.PlayerData.m_friendshipGiftRequest.Command == emFriendShipGiftSubID.emFriendShipGiftBaseInfo)
        {
            // The remaining count is max minus already taken, e.g. 20 and 5 show "15"; adding
            // string.Empty turns the number into text.
            m_kGetGiftCount.text = (Game.PlayerData.MaxGotVigorGiftFromFriendNum - Game.PlayerData.HasGotVigorGiftFromFriendNum) + string.Empty;
        }
        else
        {
            // Cleared before copying again, so removed gifts disappear and none appear twice.
            friendPanelData.Clear();
            foreach (ulong id in Game.PlayerData.Id2VigorGift.Keys)
            {
                friendPanelData.Add(Game.PlayerData.Id2VigorGift[id]);
            }

            UpdateFriendList();
        }
    }

    protected override void OnShowPanel()
    {
        UpdateFriendList();
    }

    void UpdateFriendList()
    {
        m_kGetGiftCount.text = (Game.PlayerData.MaxGotVigorGiftFromFriendNum - Game.PlayerData.HasGotVigorGiftFromFriendNum) + string.Empty;

        m_kFriendNum.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelFriendList_1)  + "[ffff00]" + friendPanelData.Count;

        CommonCacheUnInit();
        ClearFriendList();
        LoadFriendList();

        int iViewNum = Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);
        // The view snaps to the top when scrolled above the start or when the rows don't fill it.
        if (m_kListRoot.parent.transform.localPosition.y < m_fOffset
                || m_kFriendList.Count < iViewNum)
        {
            m_kListRoot.parent.transform.localPosition =
                new Vector3(m_kListRoot.parent.transform.localPosition.x, m_fOffset, m_kListRoot.parent.transform.localPosition.z);
            m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0f, 0f);
        }
        else if (m_kListRoot.parent.transform.localPosition.y > m_kFriendList.Count * ConstValue.NormalCellHigh - panelHeight + m_fOffset)
        {
            // Example: 10 rows, cell 100, height 400, offset 0 give y 600 and clipOffset -600,
            // opposite the shift, so the clip stays on the content.
            m_kListRoot.parent.transform.localPosition =
                new Vector3(m_kListRoot.parent.transform.localPosition.x,
                    m_kFriendList.Count * ConstValue.NormalCellHigh - panelHeight + m_fOffset,
                    m_kListRoot.parent.transform.localPosition.z);

            m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0f, panelHeight - m_kFriendList.Count * ConstValue.NormalCellHigh);
        }

        if (m_kFriendList.Count > iViewNum * 2)
        {
            // Example: scrolled 550, cell 100, iViewNum 4 give floor(5.5 - 2) = 3; negative
            // results are clamped to 0.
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
        // The field is null after every UnInit, so a new cache is created for each rebuild.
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

    System.Object CreateItem(System.Object kObject, int iIndex)
    {
        if (iIndex < m_kFriendList.Count)
        {
            GameObject go = CreateListItem(m_kFriendList[iIndex].positionIndex, iIndex);
            UIToggle toggle = go.GetComponent<UIToggle>();
            // Restores the selected state for a row the cache recreates.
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
        GameObject go = UnityEngine.Object.Instantiate(m_kPrefab) as GameObject;
        // The row position becomes the name, which SelectFriend parses back into m_iIndex.
        go.name = iPos.ToString();
        go.transform.parent = m_kListRoot;
        go.transform.localPosition = new Vector3(0f, ConstValue.NormalCellHigh * iPos * -1, 0f);
        go.transform.localScale = Vector3.one;
        go.GetComponent<UIDragScrollView>().scrollView = m_kListRoot.parent.GetComponent<UIScrollView>();

        QQFriendBar bar = go.GetComponent<QQFriendBar>();

        // In gift mode the bar shows its claim button and reports clicks to SelectFriend with the
        // name only.
        bar.ShowQQgiftFriendDetail(friendPanelData[iPos], SelectFriend);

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

        // The sort order becomes the row order, while positionIndex keeps the friendPanelData
        // index.
        m_kFriendList = ListSortObject.Sort(m_kFriendList);
    }

    //清空好友列表
    void ClearFriendList()
    {
        m_kFriendList.Clear();
        // Destroy is deferred, so childCount is stable during the loop.
        for (int i = 0; i < m_kListRoot.childCount; ++i)
            UnityEngine.Object.Destroy(m_kListRoot.GetChild(i).gameObject);
    }

    //选择好友
    public void SelectFriend(string szIndex)
    {
        m_iIndex = int.Parse(szIndex);
        SelectedStateUpdate();
    }
    void SelectedStateUpdate()
    {
        for (int i = 0; i < m_kFriendList.Count; ++i)
        {
            // Marks only the clicked row and clears all others.
            m_kFriendList[i].m_bState = i == m_iIndex ? true : false;
        }
    }
   
    /// 分享事件
    public void InviteQQFriend()
    {
    }

    //赠送奖励
    public void giftToOther()
    {
    }

    //一键领取
    public void aKeyToGet()
    {
        // Requests GetAll with role id 0, while claims made per row in QQFriendBar pass the
        // sender's role id.
        Game.NetworkRequest.RequestFriendShipGift(emFriendShipGiftSubID.emFriendShipGiftGetAll, 0);
    }

    private bool IsDonation(ulong roleId)
    {
        return Game.PlayerData.Id2VigorDonation.ContainsKey(roleId);
    }

}
