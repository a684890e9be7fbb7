/// <summary>
/// Shows the player's guild roster as a scrolling list of member bars and tracks which member is
/// selected for the add-friend and private-chat buttons. PreInit rebuilds everything: it reads the
/// roster from Game.PlayerData into m_kMemberList in display order, clamps the scroll position, and
/// then either creates a bar for every member or, for long lists, hands bar creation to a
/// cs_common_cache that Update feeds with the scroll position each frame. Each bar is named after
/// its roster index and placed by its sort position, so clicks and refreshes map a bar back to
/// roster data through its name. Union-info and union-operate events trigger the rebuilds, and
/// showing the panel requests fresh union info.
/// </summary>
public class GuildMember : GamePanel
{
	public UnityEngine.GameObject m_kBtnAddFriend;

	public UnityEngine.GameObject m_kBtnPrivateChat;

	public UnityEngine.Transform m_kListRoot;

	/// <summary>
	/// Roster index (into pPackageGuildMemberInfo) of the selected member, parsed from the clicked
	/// bar's name; the chat and friend actions read it.
	/// </summary>
	private int m_iIndex;

	/// <summary>
	/// Display-ordered entries: positionIndex points into the roster, and m_bState remembers the
	/// selection so a bar recreated later gets the right background.
	/// </summary>
	private System.Collections.Generic.List<ListSortObject> m_kMemberList = new System.Collections.Generic.List<ListSortObject>();

	/// <summary>
	/// First display row handed to the cache; it is passed by ref to the cache's Update, which may
	/// move it.
	/// </summary>
	private int m_iStart;

	private float panelHeight;

	/// <summary>
	/// Local y of the scroll panel at creation, treated as the top scroll position in every clamp
	/// and row calculation.
	/// </summary>
	private float m_fOffset;

	/// <summary>
	/// Set only while the list is longer than twice the visible row count; null otherwise.
	/// </summary>
	private cs_common_cache m_kCommonCache;

	private void Update()
	{
		if (m_kCommonCache != null)
		{
			// Each frame the cache gets the member count, current scroll y, top offset, row height
			// and panel height.
			m_kCommonCache.Update(true, m_kMemberList.Count, m_kListRoot.parent.transform.localPosition.y, m_fOffset, ConstValue.NormalCellHigh, panelHeight, ref m_iStart);
		}
	}

	protected override void OnCreatePanel()
	{
		RegisterEvent(GameEvent.UNION_OPERATE_ANSWER, GuildMemberUpdate);
		RegisterEvent(GameEvent.UNION_INFO, PreInit);
		// Must be read before PreInit, which compares the current y against it.
		m_fOffset = m_kListRoot.parent.transform.localPosition.y;
		panelHeight = m_kListRoot.parent.GetComponent<UIPanel>().height;
		PreInit();
	}

	protected override void OnDestroyPanel()
	{
		CommonCacheUnInit();
		ClearMemberList();
	}

	protected override void OnShowPanel()
	{
		// The answer arrives as UNION_INFO, which runs PreInit.
		Game.NetworkRequest.RequestUnionInfo(Game.PlayerData.m_csUnionName);
	}

	private void GuildMemberUpdate()
	{
		switch (Game.PlayerData.m_CUnionOperateAnswer.u32CommandID)
		{
		case 10:
		case 11:
		case 12:
			// For these commands a success rebuilds the whole list through PreInit, and a failure
			// only shows the error tip.
			if (Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode == 0)
			{
				PreInit();
			}
			else
			{
				PublicTipPanel.GuildErrorCodeTip(Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode);
			}
			break;
		case 9:
		{
			if (Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode != 0)
			{
				PublicTipPanel.GuildErrorCodeTip(Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode);
				break;
			}
			// Here the existing bars are kept: the ordering is reloaded and each live bar is
			// re-initialised from the roster entry named by its GameObject name.
			m_kMemberList.Clear();
			LoadMemberList();
			for (int num = 0; num < m_kListRoot.childCount; num++)
			{
				UnityEngine.GameObject gameObject = m_kListRoot.GetChild(num).gameObject;
				gameObject.GetComponent<GuildMemberBar>().Init(Game.PlayerData.m_UnionInfo.pPackageGuildMemberInfo[int.Parse(gameObject.name)]);
			}
			break;
		}
		}
	}

	private void PreInit()
	{
		CommonCacheUnInit();
		ClearMemberList();
		LoadMemberList();
		// Visible rows, rounded up: panelHeight 400 with row height 100 gives 4.
		int num = UnityEngine.Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);
		// Scrolled above the top, or too few members to fill the view: snap back to the top offset
		// and reset the clip offset.
		if (m_kListRoot.parent.transform.localPosition.y < m_fOffset || m_kMemberList.Count < num)
		{
			m_kListRoot.parent.transform.localPosition = new UnityEngine.Vector3(m_kListRoot.parent.transform.localPosition.x, m_fOffset, m_kListRoot.parent.transform.localPosition.z);
			m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new UnityEngine.Vector2(0f, 0f);
		}
		else if (m_kListRoot.parent.transform.localPosition.y > (float)m_kMemberList.Count * ConstValue.NormalCellHigh - panelHeight + m_fOffset)
		{
			// Scrolled past the end: clamp so the last row sits at the bottom; 10 rows of 100 in a
			// 400-high panel give offset + 600.
			m_kListRoot.parent.transform.localPosition = new UnityEngine.Vector3(m_kListRoot.parent.transform.localPosition.x, (float)m_kMemberList.Count * ConstValue.NormalCellHigh - panelHeight + m_fOffset, m_kListRoot.parent.transform.localPosition.z);
			m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new UnityEngine.Vector2(0f, panelHeight - (float)m_kMemberList.Count * ConstValue.NormalCellHigh);
		}
		// Only lists longer than twice the visible rows use the cache; with 4 visible rows that
		// means 9 or more members.
		if (m_kMemberList.Count > num * 2)
		{
			// Starts half a view above the first visible row: 350 below the top with 4 visible
			// rows gives floor(3.5 - 2) = 1, and negative results become 0.
			m_iStart = UnityEngine.Mathf.FloorToInt((m_kListRoot.parent.transform.localPosition.y - m_fOffset) / ConstValue.NormalCellHigh - (float)num / 2f);
			m_iStart = ((m_iStart >= 0) ? m_iStart : 0);
			CommonCacheInit(num);
		}
		else
		{
			m_iStart = 0;
			CreateMemberList(num);
		}
		// The new entries start unselected, so both member actions stay hidden until a bar is
		// clicked.
		m_kBtnAddFriend.SetActive(false);
		m_kBtnPrivateChat.SetActive(false);
	}

	private void CommonCacheInit(int iViewNum)
	{
		if (m_kCommonCache == null)
		{
			m_kCommonCache = new cs_common_cache();
		}
		// The cache holds two views' worth of rows and builds and removes them through CreateItem
		// and DestroyItem.
		m_kCommonCache.Init(iViewNum * 2, null, CreateItem, DestroyItem);
		m_kCommonCache.Get(m_iStart, iViewNum * 2);
	}

	private void CommonCacheUnInit()
	{
		if (m_kCommonCache != null)
		{
			m_kCommonCache.UnInit();
			m_kCommonCache = null;
		}
	}

	private object CreateItem(object kObject, int iIndex)
	{
		// iIndex is a display position; past the end of the list no bar is made.
		if (iIndex < m_kMemberList.Count)
		{
			return CreateListItem(m_kMemberList[iIndex].positionIndex, iIndex, m_kMemberList[iIndex].m_bState);
		}
		return null;
	}

	private void DestroyItem(object kObject, object kItem)
	{
		// Passed to the cache as its destroy callback; the item is a GameObject made by
		// CreateItem.
		if (kItem != null)
		{
			UnityEngine.GameObject obj = kItem as UnityEngine.GameObject;
			GameUITool.Destroy(obj);
			kItem = null;
		}
	}

	private void LoadMemberList()
	{
		// Roster index of the position-0 member, which is listed first; stays -1 when none is
		// found.
		int num = -1;
		// collection takes position-2 members and collection2 every position other than 0, 1 and
		// 2.
		System.Collections.Generic.List<ListSortObject> collection = new System.Collections.Generic.List<ListSortObject>();
		System.Collections.Generic.List<ListSortObject> collection2 = new System.Collections.Generic.List<ListSortObject>();
		for (int i = 0; i < Game.PlayerData.m_UnionInfo.i32MemberNum; i++)
		{
			if (Game.PlayerData.m_UnionInfo.pPackageGuildMemberInfo[i].i32Position == 0)
			{
				num = i;
			}
			else
			{
				ListSortObject listSortObject = new ListSortObject();
				// Keys are negated, so a larger contribution, then a higher role level, gives a
				// smaller key.
				listSortObject.sortFirst = -Game.PlayerData.m_UnionInfo.pPackageGuildMemberInfo[i].i32TotalContribution;
				listSortObject.sortSecond = -Game.PlayerData.m_UnionInfo.pPackageGuildMemberInfo[i].i32RoleLevel;
				listSortObject.positionIndex = i;
				listSortObject.m_bState = false;
				if (Game.PlayerData.m_UnionInfo.pPackageGuildMemberInfo[i].i32Position == 1)
				{
					// Position-1 entries go straight into m_kMemberList; this method only appends,
					// so callers clear the list first.
					m_kMemberList.Add(listSortObject);
				}
				else if (Game.PlayerData.m_UnionInfo.pPackageGuildMemberInfo[i].i32Position == 2)
				{
					collection.Add(listSortObject);
				}
				else
				{
					collection2.Add(listSortObject);
				}
			}
		}
		if (m_kMemberList.Count > 0)
		{
			m_kMemberList = ListSortObject.Sort(m_kMemberList);
		}
		if (num > -1)
		{
			ListSortObject listSortObject2 = new ListSortObject();
			listSortObject2.positionIndex = num;
			listSortObject2.m_bState = false;
			// The position-0 entry has no sort keys and is placed ahead of the sorted position-1
			// group.
			m_kMemberList.Insert(0, listSortObject2);
		}
		// Final order: position 0, then sorted position 1, then sorted position 2, then everyone
		// else sorted.
		collection = ListSortObject.Sort(collection);
		m_kMemberList.AddRange(collection);
		collection2 = ListSortObject.Sort(collection2);
		m_kMemberList.AddRange(collection2);
	}

	private void CreateMemberList(int iViewNum)
	{
		// Short lists get one bar per entry, all created at once; iViewNum is not read.
		for (int i = 0; i < m_kMemberList.Count; i++)
		{
			CreateListItem(m_kMemberList[i].positionIndex, i, m_kMemberList[i].m_bState);
		}
	}

	private UnityEngine.GameObject CreateListItem(int iIndex, int iPos, bool bState)
	{
		UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Guild/", "GuildMemberBar")) as UnityEngine.GameObject;
		// The name carries the roster index, which ClickBar and GuildMemberUpdate parse back.
		gameObject.name = iIndex.ToString();
		gameObject.transform.parent = m_kListRoot;
		// Rows go downward by row height from the display position: position 3 with height 100
		// sits at y = -300.
		gameObject.transform.localPosition = new UnityEngine.Vector3(0f, -1 * ConstValue.NormalCellHigh * iPos, 0f);
		gameObject.transform.localScale = UnityEngine.Vector3.one;
		UIEventListener.Get(gameObject).onClick = OnClickBar;
		// Background 2 marks the selected bar and 1 the rest, matching ClickBar.
		gameObject.transform.transform.GetComponent<BtnSelect>().SetBg(bState ? 2 : 1);
		gameObject.GetComponent<UIDragScrollView>().scrollView = m_kListRoot.parent.GetComponent<UIScrollView>();
		gameObject.GetComponent<GuildMemberBar>().Init(Game.PlayerData.m_UnionInfo.pPackageGuildMemberInfo[iIndex]);
		return gameObject;
	}

	public void GuildPrivateChat()
	{
		GameUI.CloseAll();
		GameUI.OpenPanel("chat_private", Game.PlayerData.m_UnionInfo.pPackageGuildMemberInfo[m_iIndex].szName);
	}

	public void AddFriend()
	{
		// The buttons are refreshed once the friend list reports an update.
		RegisterEvent(GameEvent.FRIEND_UPDATE, friendUpdate);
		Game.NetworkRequest.RequestAddFriendByName(Game.PlayerData.m_UnionInfo.pPackageGuildMemberInfo[m_iIndex].szName);
	}

	private void friendUpdate()
	{
		// Re-running the click logic for the same member re-checks whether the add-friend button
		// should still show.
		ClickBar(m_iIndex.ToString());
	}

	private void OnClickBar(UnityEngine.GameObject objButton)
	{
		ClickBar(objButton.name);
	}

	private void ClickBar(string szBtnName)
	{
		// Bar names are roster indices, so this is the roster index, not the display position.
		m_iIndex = int.Parse(szBtnName);
		for (int i = 0; i < m_kListRoot.childCount; i++)
		{
			UnityEngine.GameObject gameObject = m_kListRoot.GetChild(i).gameObject;
			gameObject.transform.transform.GetComponent<BtnSelect>().SetBg(gameObject.name == szBtnName ? 2 : 1);
		}
		for (int j = 0; j < m_kMemberList.Count; j++)
		{
			// The stored flags keep the selection for bars the cache creates later.
			m_kMemberList[j].m_bState = (m_iIndex == m_kMemberList[j].positionIndex);
		}
		// No actions are offered on the player's own entry.
		if (Game.PlayerData.m_UnionInfo.pPackageGuildMemberInfo[m_iIndex].szName == Game.PlayerData.m_szRoleName)
		{
			m_kBtnAddFriend.SetActive(false);
			m_kBtnPrivateChat.SetActive(false);
		}
		else
		{
			m_kBtnPrivateChat.SetActive(true);
			// Add friend shows only when FriendIndex finds no friend with this name, that is,
			// returns -1.
			m_kBtnAddFriend.SetActive(Game.PlayerData.GetFriendPanel().FriendIndex(Game.PlayerData.m_UnionInfo.pPackageGuildMemberInfo[m_iIndex].szName) == -1);
		}
	}

	private void ClearMemberList()
	{
		m_kMemberList.Clear();
		for (int i = 0; i < m_kListRoot.childCount; i++)
		{
			// Unity's Destroy is deferred to the end of the frame, so childCount does not shrink
			// during the loop.
			UnityEngine.Object.Destroy(m_kListRoot.GetChild(i).gameObject);
		}
	}
}
