using System.Collections.Generic;
using UnityEngine;

public class EmailPanel : GamePanel
{
    public bool IsSystemNotice;
    public Transform m_kListRoot = null;

    private Object m_kPrefab = null;
    private int m_iStart = 0;
    private float panelHeight;
    private float m_fOffset;
    private List<ListSortObject> m_kMailList = new List<ListSortObject>();
    private cs_common_cache m_kCommonCache = null;

    public EmailPanel()
    {

    }

    void Update()
    {
        if (null != m_kCommonCache)
        {
            // The cache only scrolls while the list's scroll panel is active in the hierarchy. It
            // moves m_iStart through the ref argument.
            if (m_kListRoot.parent.gameObject.activeInHierarchy)
                m_kCommonCache.DragScrollUpdate(true, m_kMailList.Count, m_kListRoot.parent.transform.localPosition.y, ConstValue.NormalCellHigh, this.panelHeight, ref m_iStart);
        }
    }

    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.AddEmail, new Callback(OnAddEmail));
        RegisterEvent(GameEvent.ReadEmail, new Callback(OnReadEmailOperateAnswer));
        m_kPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/EmailSystem/", "EmailItem");
        // Height and rest y are read once. Scroll clamping and row indices are measured from
        // m_fOffset.
        panelHeight = m_kListRoot.parent.GetComponent<UIPanel>().height; 
        m_fOffset = m_kListRoot.parent.transform.localPosition.y;
    }

    protected override void OnShowPanel()
    {
        InitEmailList();
    }

    protected override void OnDestroyPanel()
    {
        CommonCacheUnInit();
        ClearEmailList();
    }

    private void OnAddEmail()
    {
        // Past the visible rows + 2, which is the cache's pool size, mails are appended without a
        // rebuild, so scroll position and built rows stay. A 500 panel with cells of 100 appends
        // only past 7 entries. Appended entries are not sorted and go to the end.
        if (m_kMailList.Count > Mathf.CeilToInt(this.panelHeight / ConstValue.NormalCellHigh) + 2)
        {
            if (IsSystemNotice)
                AddEmailList(Game.PlayerData.mEmailListSystem);
            else
                AddEmailList(Game.PlayerData.mEmailListReward);
        }
        else
        {
            InitEmailList();
        }
    }

    private void OnReadEmailOperateAnswer()
    {
        cs_packet_email_answer answer = Game.PlayerData.emailOperateAnswer;
        // A nonzero error code only logs. The read state and the rows stay as they are.
        if (0 == answer.m_u32ErrorCode)
        {
            if (IsSystemNotice)
            {
                Game.PlayerData.mEmailListSystem.ChangeReadStateById(answer.m_u32MailId);
            }
            else
            {
                Game.PlayerData.mEmailListReward.ChangeReadStateById(answer.m_u32MailId);
            }
            // Refreshes only the rows currently built under m_kListRoot.
            UpdateEmail();

            ShowEmailPopupPanel(answer.m_u32MailId);
        }
        else
        {
            Debuger.LogWarning("OnReadEmailOperateAnswer, error = " + answer.m_u32ErrorCode);
        }
    }
    

    private void UpdateEmail()
    {
        for (int i = 0; i < m_kListRoot.childCount; i++)
        {
            m_kListRoot.GetChild(i).GetComponent<EmailItem>().UpdateEmailInfo(IsSystemNotice);
        }
    }

    void InitEmailList()
    {
        // The cache is released before the remaining children are destroyed and the list is
        // rebuilt from PlayerData.
        CommonCacheUnInit();
        ClearEmailList();
        if (IsSystemNotice)
        {
            LoadEmailList(Game.PlayerData.mEmailListSystem);
        }
        else
        {
            LoadEmailList(Game.PlayerData.mEmailListReward);
        }
        int iViewNum = Mathf.CeilToInt(this.panelHeight / ConstValue.NormalCellHigh);
        // Go back to the top when scrolled above the rest position or when every mail fits in the
        // view.
        if (m_kListRoot.parent.transform.localPosition.y < m_fOffset || m_kMailList.Count < iViewNum)
        {
            m_kListRoot.parent.transform.localPosition = new Vector3(m_kListRoot.parent.transform.localPosition.x, m_fOffset, m_kListRoot.parent.transform.localPosition.z);
            m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);
        }
        else if (m_kListRoot.parent.transform.localPosition.y > m_kMailList.Count * ConstValue.NormalCellHigh - panelHeight + m_fOffset)
        {
            // Scrolled past the last row, so pin to the bottom. The largest y is count * cell -
            // panelHeight + offset: 20 rows of 100 in a 500 panel at offset 0 give 1500, and the
            // clip offset becomes (0, -1500) to match.
            m_kListRoot.parent.transform.localPosition = new Vector3(m_kListRoot.parent.transform.localPosition.x,
                m_kMailList.Count * ConstValue.NormalCellHigh - panelHeight + m_fOffset,
                m_kListRoot.parent.transform.localPosition.z);
            m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset =
                new Vector2(0, panelHeight - m_kMailList.Count * ConstValue.NormalCellHigh);
        }
        // First data row to build: half a view above the row at the top of the viewport, floored,
        // then clamped at 0. With y 1000, offset 0, cells of 100 and 5 visible rows: 10 - 2.5 =
        // 7.5, so row 7.
        m_iStart = Mathf.FloorToInt((this.m_kListRoot.parent.transform.localPosition.y - m_fOffset) / ConstValue.NormalCellHigh - iViewNum / 2f);
        m_iStart = m_iStart < 0 ? 0 : m_iStart;
        CommonCacheInit(iViewNum);

    }

    void AddEmailList(cs_packet_email_list emailList)
    {
        if (emailList != null && emailList.mEmailList != null)
        {
            for (int i = 0; i < emailList.mEmailList.Count; i++)
            {
                // Skips mails already listed, compared by id. The check assumes every existing
                // entry's positionIndex still indexes this same emailList.
                if (HasAdd2List(emailList, emailList.mEmailList[i].m_u32MailId))
                    continue;
                ListSortObject listInfo = new ListSortObject();
                // sortFirst is 1 for unread and 2 for read. sortSecond is the expiry cast to int,
                // which wraps negative above int.MaxValue.
                listInfo.positionIndex = i;
                if (emailList.mEmailList[i].mReadState)
                    listInfo.sortFirst = 2;
                else
                    listInfo.sortFirst = 1;
                listInfo.sortSecond = (int)emailList.mEmailList[i].m_u32ExpireUtc;
                m_kMailList.Add(listInfo);
            }
        }
    }

    private bool HasAdd2List(cs_packet_email_list emailList, uint mailID)
    {
        for (int i = 0; i < m_kMailList.Count; i++)
        {
            if (emailList.mEmailList[m_kMailList[i].positionIndex].m_u32MailId == mailID)
                return true;
        }
        return false;
    }

    void AddEmailSystemList()
    {
        if (Game.PlayerData.mEmailListSystem != null && Game.PlayerData.mEmailListSystem.mEmailList != null)
        {
            for (int i = 0; i < Game.PlayerData.mEmailListSystem.mEmailList.Count; i++)
            {
                if (hasAddToSystemList(Game.PlayerData.mEmailListSystem.mEmailList[i].m_u32MailId))
                    continue;
                ListSortObject listInfo = new ListSortObject();
                listInfo.positionIndex = i;
                if (Game.PlayerData.mEmailListSystem.mEmailList[i].mReadState)
                    listInfo.sortFirst = 2;
                else
                    listInfo.sortFirst = 1;
                listInfo.sortSecond = (int)Game.PlayerData.mEmailListSystem.mEmailList[i].m_u32ExpireUtc;
                m_kMailList.Add(listInfo);
            }
        }
    }

    void AddEmailRewardList()
    {
        if (Game.PlayerData.mEmailListReward != null && Game.PlayerData.mEmailListReward.mEmailList != null)
        {
            for (int i = 0; i < Game.PlayerData.mEmailListReward.mEmailList.Count; i++)
            {
                if (hasAddToRewardList(Game.PlayerData.mEmailListReward.mEmailList[i].m_u32MailId))
                    continue;
                ListSortObject listInfo = new ListSortObject();
                listInfo.positionIndex = i;
                if (Game.PlayerData.mEmailListReward.mEmailList[i].mReadState)
                    listInfo.sortFirst = 2;
                else
                    listInfo.sortFirst = 1;
                listInfo.sortSecond = (int)Game.PlayerData.mEmailListReward.mEmailList[i].m_u32ExpireUtc;
                m_kMailList.Add(listInfo);
            }
        }
    }

    bool hasAddToSystemList(uint mailID)
    {
        for (int i = 0; i < m_kMailList.Count; i++)
        {
            if (Game.PlayerData.mEmailListSystem.mEmailList[m_kMailList[i].positionIndex].m_u32MailId == mailID)
                return true;
        }
        return false;
    }

    bool hasAddToRewardList(uint mailID)
    {
        for (int i = 0; i < m_kMailList.Count; i++)
        {
            if (Game.PlayerData.mEmailListReward.mEmailList[m_kMailList[i].positionIndex].m_u32MailId == mailID)
                return true;
        }
        return false;
    }

    void LoadEmailList(cs_packet_email_list emailList)
    {
        // With a null list or a null mail list, the panel ends up empty.
        m_kMailList.Clear();
        if (emailList != null && emailList.mEmailList != null)
        {
            for (int i = 0; i < emailList.mEmailList.Count; i++)
            {
                ListSortObject listInfo = new ListSortObject();
                listInfo.positionIndex = i;
                if (emailList.mEmailList[i].mReadState)
                    listInfo.sortFirst = 2;
                else
                    listInfo.sortFirst = 1;
                listInfo.sortSecond = (int)emailList.mEmailList[i].m_u32ExpireUtc;
                m_kMailList.Add(listInfo);
            }
            // The sorted result replaces m_kMailList, so rows follow the sort order rather than
            // the PlayerData order.
            m_kMailList = ListSortObject.Sort(m_kMailList);
        }
    }

    void LoadEmailListSystem()
    {
        m_kMailList.Clear();
        if (Game.PlayerData.mEmailListSystem != null && Game.PlayerData.mEmailListSystem.mEmailList != null)
        {
            for (int i = 0; i < Game.PlayerData.mEmailListSystem.mEmailList.Count; i++)
            {
                ListSortObject listInfo = new ListSortObject();
                listInfo.positionIndex = i;
                if (Game.PlayerData.mEmailListSystem.mEmailList[i].mReadState)
                    listInfo.sortFirst = 2;
                else
                    listInfo.sortFirst = 1;
                listInfo.sortSecond = (int)Game.PlayerData.mEmailListSystem.mEmailList[i].m_u32ExpireUtc;
                m_kMailList.Add(listInfo);
            }
            m_kMailList = ListSortObject.Sort(m_kMailList);
        }
    }

    void LoadEmailListReward()
    {
        m_kMailList.Clear();
        if (Game.PlayerData.mEmailListReward != null && Game.PlayerData.mEmailListReward.mEmailList != null)
        {
            for (int i = 0; i < Game.PlayerData.mEmailListReward.mEmailList.Count; i++)
            {
                ListSortObject listInfo = new ListSortObject();
                listInfo.positionIndex = i;
                if (Game.PlayerData.mEmailListReward.mEmailList[i].mReadState)
                    listInfo.sortFirst = 2;
                else
                    listInfo.sortFirst = 1;
                listInfo.sortSecond = (int)Game.PlayerData.mEmailListReward.mEmailList[i].m_u32ExpireUtc;
                m_kMailList.Add(listInfo);
            }
            m_kMailList = ListSortObject.Sort(m_kMailList);
        }
    }

    private void CommonCacheInit(int iViewNum)
    {
        m_kCommonCache = new cs_common_cache();
        // Pool of the visible rows plus two. OnAddEmail uses the same + 2 bound.
        m_kCommonCache.Init(iViewNum + 2, null, CreateItem, DestroyItem);
        // Fills the pool starting at m_iStart.
        m_kCommonCache.Get(m_iStart, iViewNum + 2);
    }

    private void CommonCacheUnInit()
    {
        if (null != m_kCommonCache)
        {
            m_kCommonCache.UnInit();
            m_kCommonCache = null;
        }
    }

    private object CreateItem(object kObject, int iIndex)
    {
        // Rows past the end of the list yield no item.
        if (iIndex < m_kMailList.Count)
        {
            if (IsSystemNotice)
            {
                // 若当前已经是最后的一项（不在此时消息更新是为了让刷新时能够停留在滚动条停止时的位置）
                if (Game.PlayerData.mEmailListSystem.mHasMoreMail && iIndex == m_kMailList.Count - 1)
                {
                    // Building the last row while the server reports more mail requests another
                    // batch.
                    Game.NetworkRequest.RequestGetEmail((uint)Game.PlayerData.mEmailListSystem.mHasReward);
                }
                // positionIndex maps the sorted row back to its index in the PlayerData list.
                // iIndex is the on-screen row.
                return CreateListItem(m_kMailList[iIndex].positionIndex, iIndex,
                    Game.PlayerData.mEmailListSystem.mEmailList, m_kListRoot);
            }
            else
            {
                // 若当前已经是最后的一项（不在此时消息更新是为了让刷新时能够停留在滚动条停止时的位置）
                if (Game.PlayerData.mEmailListReward.mHasMoreMail && iIndex == m_kMailList.Count - 1)
                {
                    Game.NetworkRequest.RequestGetEmail((uint)Game.PlayerData.mEmailListReward.mHasReward);
                }
                return CreateListItem(m_kMailList[iIndex].positionIndex, iIndex,
                    Game.PlayerData.mEmailListReward.mEmailList, m_kListRoot);
            }
        }
        return null;
    }

    private void DestroyItem(object kObject, object kItem)
    {
        if (kItem != null)
        {
            GameObject kGameObject = kItem as GameObject;
            GameUITool.Destroy(kGameObject);
            kItem = null;
        }
    }

    private void CreateEmailList(int iViewNum)
    {
        for (int i = 0; i < m_kMailList.Count; i++)
        {
            if (IsSystemNotice)
            {
                CreateListItem(m_kMailList[i].positionIndex, i, Game.PlayerData.mEmailListSystem.mEmailList, m_kListRoot);
            }
            else
            {
                CreateListItem(m_kMailList[i].positionIndex, i, Game.PlayerData.mEmailListReward.mEmailList, m_kListRoot);
            }
        }
    }

    GameObject CreateListItem(int iIndex, int iPos, List<cs_packet_email> kEmailList, Transform kParent)
    {
        GameObject kGameObject = Instantiate(m_kPrefab) as GameObject;
        kGameObject.transform.parent = kParent;
        // Row iPos sits at y = -cell * iPos, so row 3 with cells of 100 is at -300. iIndex picks
        // the mail in kEmailList.
        kGameObject.transform.localPosition = new Vector3(0, -1 * ConstValue.NormalCellHigh * iPos);
        // Assigning transform.parent keeps the world scale, so the local scale is reset to one.
        kGameObject.transform.localScale = Vector3.one;
        // Dragging a row scrolls the list's scroll view, which is the parent of kParent.
        kGameObject.GetComponent<UIDragScrollView>().scrollView = kParent.parent.GetComponent<UIScrollView>();

        EmailItem emailItem = kGameObject.GetComponent<EmailItem>();
        emailItem.InitEmailInfo(kEmailList[iIndex]);
        return kGameObject;
    }

    private void ClearEmailList()
    {
        for (int i = 0; i < m_kListRoot.childCount; i++)
        {
            // Destroy waits until the end of the frame, so childCount does not shrink during the
            // loop and every child is visited. Until then the children are still under
            // m_kListRoot.
            Destroy(m_kListRoot.GetChild(i).gameObject);
        }
    }

    private void ShowEmailPopupPanel(uint mailId)
    {
        System.Collections.ArrayList tempArray = new System.Collections.ArrayList();
        tempArray.Add(IsSystemNotice);
        // The popup reads these by position: the tab flag first, then the mail id.
        tempArray.Add(mailId);
        UI.PromptUI.ShowPopup(RewardPopupType.EmailNotice, tempArray);
    }

}
