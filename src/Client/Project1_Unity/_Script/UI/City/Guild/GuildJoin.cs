/*
 * Lists pending join applications for a guild's position 0 or 1 member, with row selection, an
 * auto-accept toggle for position 0 and a reject-all request. PreInit is the single rebuild path.
 * It closes the panel if the player has no guild or another position; otherwise it clears old
 * rows, builds one m_kValidateList entry per application, clamps the scroll position and creates
 * rows. Short lists get every row at once. Longer ones go through cs_common_cache, which Update
 * drives each frame from the scroll position to create and destroy rows through CreateItem and
 * DestroyItem. PreInit runs on show, on UNION_INFO and on successful accept or refuse answers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildJoin : GamePanel
{
    public UILabel txtUnionNum;
    public Transform m_kListRoot;
    public UIToggle autoValidate;

    private UnityEngine.Object mItemPrefab;
    /// <summary>
    /// Index of the first list entry the cache keeps alive; the cache moves it through the ref
    /// argument in Update.
    /// </summary>
    private int m_iStart ;
    /// <summary>
    /// Visible height of the clipping panel, measured once in OnCreatePanel.
    /// </summary>
    private float panelHeight;
    /// <summary>
    /// The scroll view's starting local y, treated as the top-most scroll position.
    /// </summary>
    private float m_fOffset;
    /// <summary>
    /// One entry per application. positionIndex indexes pPackageGuildJoinInfo, and m_bState marks
    /// the selected row so rows recreated by the cache keep their highlight.
    /// </summary>
    List<ListSortObject> m_kValidateList = new List<ListSortObject>();
    private cs_common_cache m_kCommonCache;

    void Update()
    {
        // A cache exists only when the list was long enough in PreInit. It receives the entry
        // count, current scroll y, top offset, cell height and view height each frame.
        if (m_kCommonCache != null)
        {
            m_kCommonCache.Update(true, m_kValidateList.Count, m_kListRoot.parent.transform.localPosition.y ,m_fOffset, ConstValue.NormalCellHigh, panelHeight, ref m_iStart);
        }
    }

    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.UNION_OPERATE_ANSWER, GuildOperateAnswer);
        RegisterEvent(GameEvent.UNION_INFO, unionInfo);
        // Both measurements are taken before the first PreInit, which depends on them.
        panelHeight = m_kListRoot.parent.GetComponent<UIPanel>().height;
        m_fOffset = m_kListRoot.parent.transform.localPosition.y;
        mItemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Guild/", "GuildJoinBar");     
        PreInit();
    }

    protected override void OnDestroyPanel()
    {
        CommonCacheUnInit();
        ClearValidateList();
    }

    protected override void OnShowPanel()
    {
        PreInit();
    }

    void GuildOperateAnswer()
    {
        // Only successful accept or refuse answers rebuild the list; any failure shows a tip
        // chosen by error code.
        if (Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode == 0)
        {
            switch (Game.PlayerData.m_CUnionOperateAnswer.u32CommandID)
            {
                case (uint)ZM_UNION_OPERATE_COMMAND.ZM_GUILD_COMMAND_YES:
                case (uint)ZM_UNION_OPERATE_COMMAND.ZM_GUILD_COMMAND_NO:
                    PreInit();
                    break;
            }
        }
        else
        {
            PublicTipPanel.GuildErrorCodeTip(Game.CSStart.m_PlayerData.m_CUnionOperateAnswer.i32ErrorCode);
        }
    }

    void PreInit()
    {      
        // No guild or a position other than 0 or 1 closes the panel instead of building the list.
        if (string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
        {
            CloseClick();
            return;
        }
        if (Game.PlayerData.m_i16UnionPosition != 0 && Game.PlayerData.m_i16UnionPosition != 1)
        {
            CloseClick();
            return;
        }
        txtUnionNum.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildJoin_guild_member_number, Game.PlayerData.m_UnionInfo.i32MemberNum.ToString(), Game.PlayerData.m_UnionInfo.i32MemberMax.ToString());
        if (Game.PlayerData.m_i16UnionPosition == 0)
        {
            autoValidate.gameObject.SetActive(true);
            // Only position 0 sees the auto-validate toggle, which is on when i32AutoAdd equals 1.
            autoValidate.value = Game.PlayerData.m_UnionInfo.i32AutoAdd == 1;
        }
        else
        {
            autoValidate.gameObject.SetActive(false);
        }

        // Releases the old cache, clears entries and rows, then reloads entries from the current
        // union info before any row is built.
        CommonCacheUnInit();
        ClearValidateList();
        LoadValidateList();

        // Rows that fit in view, rounded up. With panelHeight 400 and NormalCellHigh 80 this is 5.
        int viewMaxKeepNum = Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);        
        // Scrolled above the top, or fewer entries than fit in view, snaps to the top with zero
        // clip offset. Past the bottom limit count*cell - height + offset, it is clamped there: 10
        // rows of 80 in a 400 view with offset 0 give a limit of 400.
        if (m_kListRoot.parent.transform.localPosition.y < m_fOffset || m_kValidateList.Count < viewMaxKeepNum)
        {
            m_kListRoot.parent.transform.localPosition = new Vector3(m_kListRoot.parent.transform.localPosition.x, m_fOffset, m_kListRoot.parent.transform.localPosition.z);
            m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0.0f, 0.0f);
        }
        else if (m_kListRoot.parent.transform.localPosition.y > m_kValidateList.Count * ConstValue.NormalCellHigh - panelHeight + m_fOffset)
        {
            m_kListRoot.parent.transform.localPosition = new Vector3(m_kListRoot.parent.transform.localPosition.x, m_kValidateList.Count * ConstValue.NormalCellHigh - panelHeight + m_fOffset, m_kListRoot.parent.transform.localPosition.z);
            m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0.0f, panelHeight - m_kValidateList.Count * ConstValue.NormalCellHigh);            
        }

        // The cache is used only past twice the visible count, for example more than 10 entries
        // when 5 fit.
        if (m_kValidateList.Count > viewMaxKeepNum * 2)
        {
            // Starts half a view above the scrolled row: y 400, cell 80 and view 5 give floor(5 -
            // 2.5) = 2. Negative results are raised to 0.
            m_iStart = Mathf.FloorToInt((m_kListRoot.parent.transform.localPosition.y - m_fOffset) / ConstValue.NormalCellHigh - (float)viewMaxKeepNum / 2);
            m_iStart = m_iStart < 0 ? 0 : m_iStart;
            CommonCacheInit(viewMaxKeepNum);
        }
        else
        {
            m_iStart = 0;
            CreateMemberList(viewMaxKeepNum);
        }

        // Selects the row named "0", the first application, since every row is named after its
        // positionIndex.
        ClickBar("0");
    }

    void CommonCacheInit(int iViewNum)
    {
        m_kCommonCache = new cs_common_cache();
        // The cache keeps twice the visible row count alive, starting at m_iStart.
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

    /// <summary>
    /// Cache callback: indexes past the end of the list yield null instead of a row.
    /// </summary>
    object CreateItem(object kObject, int iIndex)
    {
        if (iIndex < m_kValidateList.Count)
        {
            return CreateListItem(iIndex);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Cache callback that destroys a row's GameObject.
    /// </summary>
    void DestroyItem(object kObject, object kItem)
    {
        if (kItem != null)
        {
            GameObject obj = (kItem as GameObject);
            GameUITool.Destroy(obj);
            kItem = null;
        }
    }

    void LoadValidateList()
    {
        for (int i = 0; i < Game.PlayerData.m_UnionInfo.i32JoinNum; i++)
        {
            ListSortObject data = new ListSortObject();
            data.positionIndex = i;
            data.m_bState = false;
            m_kValidateList.Add(data);
        }
    }

    void CreateMemberList(int iViewNum)
    {
        for (int i = 0; i < m_kValidateList.Count; i++)
        {
            CreateListItem(i);
        }
    }

    GameObject CreateListItem(int index)
    {
        GameObject trans = UnityEngine.Object.Instantiate(mItemPrefab) as GameObject;
        trans.name = m_kValidateList[index].positionIndex.ToString();
        trans.transform.parent = m_kListRoot;
        // Rows stack downward by one cell height, so index 3 sits at y = -3 * NormalCellHigh.
        trans.transform.localPosition = new Vector3(0, -ConstValue.NormalCellHigh * index);
        trans.transform.localScale = Vector3.one;
        // Background 2 marks the selected row and 1 the rest.
        trans.transform.GetComponent<BtnSelect>().SetBg(m_kValidateList[index].m_bState ? 2 : 1);
        trans.GetComponent<UIDragScrollView>().scrollView = m_kListRoot.parent.GetComponent<UIScrollView>();
        // A row click reports its name back to ClickBar.
        trans.GetComponent<GuildJoinBar>().callBack = new Callback<string>(ClickBar);
        trans.GetComponent<GuildJoinBar>().Init(Game.PlayerData.m_UnionInfo.pPackageGuildJoinInfo[m_kValidateList[index].positionIndex]);
        return trans;
    }

    public void UpdateAotu()
    {
        // Stores the toggle in the local union info before sending the auto-add request.
        Game.PlayerData.m_UnionInfo.i32AutoAdd = autoValidate.value ? 1 : 0;
        Game.NetworkRequest.RequestUnionAutoAdd();
    }

    void unionInfo()
    {
        PreInit();
    }

    public void AllRefusal()
    {
        Game.NetworkRequest.RequestUnionResufeAll();
    }

    void ClickBar(string szBtnName)
    {
        // Highlights the row whose name matches, then records the selection in the entries so rows
        // rebuilt later show it too. int.Parse needs the row name to be numeric.
        for (int i = 0; i < m_kListRoot.childCount; i++)
        {
            ((m_kListRoot.GetChild(i).gameObject.transform).GetComponent<BtnSelect>()).SetBg(m_kListRoot.GetChild(i).gameObject.name == szBtnName ? 2 : 1);
        }
        int index = int.Parse(szBtnName);
        for (int i = 0; i < m_kValidateList.Count; i++)
        {
            m_kValidateList[i].m_bState = index == m_kValidateList[i].positionIndex;
        }
    }

    void ClearValidateList()
    {
        m_kValidateList.Clear();
        // Destroys every row currently under the list root; the entries were already cleared
        // above.
        for (int i = 0; i < m_kListRoot.childCount; i++)
        {
            Destroy(m_kListRoot.GetChild(i).gameObject);
        }
    }

    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
}
