/*
 * Shows a scrollable list of friends who can be invited to fight the demon stored in
 * BattleDataInfo.evilown, lets the player pick up to a server-set maximum, and sends the picked
 * names with the invite request. OnShowPanel clears old state, LoadFriendList filters and sorts
 * friends into friendList, and the rows are then built either all at once or through
 * cs_common_cache, which Update feeds with the scroll position. Each row's name and button
 * parameter ("listIndex_friendSlot") tie it to its friendList entry and to its slot in the friend
 * array. ItemClick and OneKeyToggleChange keep selectedFriends, the m_bState flags and the row
 * highlights in step, and SelectedNumUpdate refreshes the counter and the invite button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DemonInviteFriendPanel : GamePanel
{
    public Transform ListRoot;
    public UILabel SelectedNum;
    public UIButton BtnInvite;
    public UILabel BtnName;
    public UIToggle AutoToggle;

    /// <summary>
    /// First visible row index, passed by ref to cs_common_cache and reset to 0 on each showing.
    /// </summary>
    private int startIndex;
    private float panelHeight;

    /// <summary>
    /// Filtered, sorted entries; positionIndex points into the friend panel's m_pFriend array, and
    /// m_bState keeps the selection so rows the cache rebuilds can restore their highlight.
    /// </summary>
    private List<ListSortObject> friendList = new List<ListSortObject>();
    /// <summary>
    /// Holds friend names, not indices; InviteClick sends this list as it is.
    /// </summary>
    private List<string> selectedFriends = new List<string>();
    private cs_common_cache commonCache;

    private UnityEngine.Object demonInviteFriendItem;

    void Update()
    {
        if (commonCache != null)
        {
            // Runs only while the cache is active, that is, for lists longer than two screens of
            // rows.
            commonCache.Update(true, friendList.Count, ListRoot.parent.transform.localPosition.y, 0, ConstValue.NormalCellHigh, panelHeight, ref startIndex);
        }
    }

    protected override void OnCreatePanel()
    {
        // Panel height is read once at creation and later divided by the row height to get the
        // visible row count.
        panelHeight = ListRoot.parent.GetComponent<UIPanel>().height;
        demonInviteFriendItem = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/BigMap/", "DemonInviteFriendItem");
    }

    protected override void OnDestroyPanel()
    {
        CommonCacheUnInit();
        ClearItems();
        demonInviteFriendItem = null;
    }

    protected override void OnShowPanel()
    {
        // The cache, old selection and old rows are discarded before reloading, so nothing from an
        // earlier showing carries over.
        CommonCacheUnInit();
        selectedFriends.Clear();
        ClearItems();
        
        LoadFriendList();
        // Scrolls back to the top so that row 0 lines up with startIndex 0.
        ListRoot.parent.transform.localPosition = new Vector3(ListRoot.parent.transform.localPosition.x, 0, ListRoot.parent.transform.localPosition.z);
        ListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);

        // Example: panelHeight 500 and NormalCellHigh 100 give viewNum 5, so a list of more than
        // 10 friends uses the cache, and 1 to 10 friends get all their rows built directly.
        int viewNum = Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);
        startIndex = 0;
        if (friendList.Count > 0)
        {
            if (friendList.Count > viewNum * 2)
            {
                CommonCacheInit(viewNum);
            }
            else
            {
                CreateFriendList(viewNum);
            }
        }
        SelectedNumUpdate();
    }

    protected override void OnHidePanel()
    {
    }

    void CommonCacheInit(int viewNum)
    {
        commonCache = new cs_common_cache();
        // The pool holds two screens of rows, CreateItem and DestroyItem build and remove them,
        // and Get asks for the first viewNum * 2 rows from startIndex.
        commonCache.Init(viewNum * 2, null, CreateItem, DestroyItem);
        commonCache.Get(startIndex, viewNum * 2);
    }

    void CommonCacheUnInit()
    {
        if (commonCache != null)
        {
            commonCache.UnInit();
            commonCache = null;
        }
    }

    /// <summary>
    /// 创建单体
    /// </summary>
    private object CreateItem(object kObject, int iIndex)
    {
        // Returns null for indices past the end of the list.
        if (iIndex < friendList.Count)
        {            
            GameObject item = CreateFriendItem(friendList[iIndex].positionIndex, iIndex);
            // SetSelected is called only when the row is not yet marked, because this class uses
            // it to flip a row between its two states.
            if (friendList[iIndex].m_bState)
            {
                if (item.GetComponent<BtnBgSet>().isselected == 0)
                {
                    item.GetComponent<BtnBgSet>().SetSelected();
                }
            }
            return item;
        }
        else
        {
            return null;
        }
    }

    void DestroyItem(object kObject, object kItem)
    {
        if (kItem != null)
        {
            GameUITool.Destroy(kItem as GameObject);
            kItem = null;
        }
    }

    /// <summary>
    /// 创建好友列表
    /// </summary>
    void CreateFriendList(int viewNum)
    {
        // Builds one row per entry; only short lists take this path.
        for (int index = 0; index < friendList.Count; index++)
        {
            CreateFriendItem(friendList[index].positionIndex, index);
        }
    }

    GameObject CreateFriendItem(int pos, int index)
    {
        GameObject item = UnityEngine.Object.Instantiate(demonInviteFriendItem) as GameObject;
        // Name and parameter read "listIndex_friendSlot", for example "3_17"; ItemClick finds the
        // row by this name and splits it to update friendList[3] and read friend slot 17.
        item.name = index + "_" + pos;
        item.transform.parent = ListRoot;
        // Rows stack downward, so index 3 sits at y = -3 * NormalCellHigh.
        item.transform.localPosition = new Vector3(0, -ConstValue.NormalCellHigh * index, 0);
        item.transform.localScale = Vector3.one;
        item.GetComponent<UIDragScrollView>().scrollView = ListRoot.parent.GetComponent<UIScrollView>();
        item.GetComponent<BtnBgSet>().SetSelected();
        ButtonCallBack button = item.GetComponent<ButtonCallBack>();
        button.callBackFunction = ItemClick;
        button.parameter = index + "_" + pos;
        // Friend data is read by the original array slot, not by the sorted index.
        item.GetComponent<FriendListBar>().Show(Game.PlayerData.GetFriendPanel().m_pFriend[pos]);
        return item;
    }

    /// <summary>
    /// 加载好于列表数据
    /// </summary>
    void LoadFriendList()
    {
        ArrayList guildInfo = Game.PlayerData.GetGuildChairman();
        bool isFlag = false;

        // evilown must already be set when the panel opens; DemonItem sets it just before opening
        // this panel.
        cs_god_level_base evilownData = BattleDataInfo.evilown;
        for (int i = 0; i < Game.PlayerData.GetFriendPanel().m_i32Num; i++)
        {
            cs_friend friend = Game.PlayerData.GetFriendPanel().m_pFriend[i];
            if (friend == null) continue;

            // A friend is kept only when bit m_i32Index is clear in the flag word for this demon
            // type (goddess flags for type 0, god flags otherwise); index 2, for example, tests
            // mask 4.
            if (evilownData.m_u16DemonGodType == 0)
            {
                isFlag = (0 == ((1 << evilownData.m_i32Index) & friend.m_u32GoddessInviteFlag)) ? true : false;
            }
            else
            {
                isFlag = (0 == ((1 << evilownData.m_i32Index) & friend.m_u32GodInviteFlag)) ? true : false;
            }

            if (isFlag == false) continue;

            ListSortObject obj = new ListSortObject();

            // Example: 3 fights with weight 10 and 2 drinks with weight 5 give -40, and the guild
            // rank weight below is subtracted from that.
            obj.sortFirst = -(friend.m_i32FightGodNum * Game.PlayerData.m_csServerConfig.m_u16InviteDemonGodWeight)
                                - (friend.m_i32DrinkNum * Game.PlayerData.m_csServerConfig.m_u16InviteDrinkWeight);

            // Ranks not listed leave the score unchanged.
            switch (Game.PlayerData.GetGuildRank(guildInfo, friend.m_szName))
            {
                case Defined_Guild_Rank.GUILD_CHAIRMAN:
                    obj.sortFirst -= Game.PlayerData.m_csServerConfig.m_u16GuildChairmanWeight;
                    break;
                case Defined_Guild_Rank.GUILD_VICE_CHAIRMAN:
                    obj.sortFirst -= Game.PlayerData.m_csServerConfig.m_u16ViceGuildChairmanWeight;
                    break;
                case Defined_Guild_Rank.GUILD_KNIGHT:
                    obj.sortFirst -= Game.PlayerData.m_csServerConfig.m_u16GuildKnightWeight;
                    break;
                case Defined_Guild_Rank.GUILD_MEMBER:
                    obj.sortFirst -= Game.PlayerData.m_csServerConfig.m_u16GuildMemberWeight;
                    break;
            }

            // Level is subtracted to form the second sort key.
            obj.sortSecond -= friend.m_i32Level;
            obj.positionIndex = i;
            obj.m_bState = false;//初始化为未被选中
            friendList.Add(obj);
        }
        // Sort returns a new list, which replaces friendList.
        friendList = ListSortObject.Sort(friendList);
    }

    void ClearItems()
    {
        friendList.Clear();
        for (int i = 0; i < ListRoot.childCount; i++)
        {
            GameUITool.Destroy(ListRoot.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// 一键选中或取消选中
    /// </summary>
    public void OneKeyToggleChange()
    {
        // The selection is rebuilt from nothing in both branches.
        selectedFriends.Clear();
        int i = 0;
        GameObject kobject;
        BtnBgSet kButtonSet;

        if (AutoToggle.value)
        {
            for (i = 0; i < friendList.Count; i++)
            {
                // Auto-select takes the first m_i32FightGodInviteFriendMax entries of the sorted
                // list; with a maximum of 5 and 8 friends, indices 0 to 4 are chosen.
                if (i < Game.PlayerData.m_csServerConfig.m_i32FightGodInviteFriendMax)
                {
                    friendList[i].m_bState = true;
                    selectedFriends.Add(Game.PlayerData.GetFriendPanel().m_pFriend[friendList[i].positionIndex].m_szName);
                }
                else
                {
                    friendList[i].m_bState = false;
                }
            }

            // Only rows that exist right now are updated, each using the list index parsed from
            // its name; rows the cache creates later take their state from m_bState in CreateItem.
            for (i = 0; i < ListRoot.childCount; i++)
            {
                kobject = ListRoot.GetChild(i).gameObject;
                kButtonSet = kobject.GetComponent<BtnBgSet>();
                string[] par = kobject.name.Split('_');
                if (int.Parse(par[0]) < Game.PlayerData.m_csServerConfig.m_i32FightGodInviteFriendMax)
                {
                    if (kButtonSet.isselected == 0)
                    {
                        kButtonSet.SetSelected();
                    }
                }
                else
                {
                    if (kButtonSet.isselected == 1)
                    {
                        kButtonSet.SetSelected();
                    }
                }
            }
        }
        else
        {
            // Unchecking clears every existing highlight and every flag; selectedFriends was
            // already emptied above.
            for (i = 0; i < ListRoot.childCount; i++)
            {
                kobject = ListRoot.GetChild(i).gameObject;

                kButtonSet = kobject.GetComponent<BtnBgSet>();
                if (kButtonSet.isselected == 1)
                {
                    kButtonSet.SetSelected();
                }
              

            }

            for (i = 0; i < friendList.Count; i++)
            {
                friendList[i].m_bState = false;
            }

        }

        SelectedNumUpdate();
    }

    void SelectedNumUpdate()
    {
        // Shows the selected count against the maximum; the invite button is enabled only when at
        // least one friend is selected.
        SelectedNum.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DemonInviteFriendPanel_selected_friend_count, selectedFriends.Count.ToString(), Game.PlayerData.m_csServerConfig.m_i32FightGodInviteFriendMax.ToString());
        GameUITool.EnableButton(BtnInvite, BtnName, selectedFriends.Count > 0);
    }

    void ItemClick(string param)
    {
        string[] tmpString = param.Split('_');

        // The row is found by the name that matches the parameter.
        GameObject kObject = ListRoot.Find(param).gameObject;
        if (kObject != null)
        {
            BtnBgSet kButtonSet = kObject.GetComponent<BtnBgSet>();
            if (kButtonSet.isselected == 0)
            {
                // A new pick is refused once the maximum is reached, and the method returns before
                // the counter refresh.
                if (selectedFriends.Count >= Game.PlayerData.m_csServerConfig.m_i32FightGodInviteFriendMax)
                {
                    return;
                }
                kButtonSet.SetSelected();
                // tmpString[1] is the friend slot and tmpString[0] is the list index.
                selectedFriends.Add(Game.PlayerData.GetFriendPanel().m_pFriend[int.Parse(tmpString[1])].m_szName);
                friendList[int.Parse(tmpString[0])].m_bState = true;
            }
            else if (kButtonSet.isselected == 1)
            {
                kButtonSet.SetSelected();
                selectedFriends.Remove(Game.PlayerData.GetFriendPanel().m_pFriend[int.Parse(tmpString[1])].m_szName);
                friendList[int.Parse(tmpString[0])].m_bState = false;
            }
        }
        SelectedNumUpdate();
    }

    public void InviteClick()
    {
        // The panel closes right after the request is sent.
        Game.NetworkRequest.RequestInviteFriendHitEvil(selectedFriends);
        this.CloseClick();
    }

    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
}
