/*
 * Shows a leaderboard of up to 30 entries for the ranking type in RankType. When the panel is
 * shown it sends a ranking request, and the reply comes back through the RANKING_UPDATE event.
 * InitRankParams copies the reply into rankList, picks a selected row and positions the scroll
 * view. It then builds the rows either all at once or through cs_common_cache, which Update
 * refreshes every frame as the list scrolls. Selecting a row fills the detail labels, builds the
 * 3D role and mount models, and sets the friend, view and drink buttons for that entry.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Games.GlobeDefine;

public class RankPanelControl : GamePanel
{
	/// <summary>
	/// Ranking list this panel asks for; END means no request is sent on show, and a reply is
	/// accepted only when its ranking ID equals this value.
	/// </summary>
	public ZM_RANKING_TYPE RankType = ZM_RANKING_TYPE.END;

	public Transform ModelRoot;
	public UIViewport ModelCamera;
	public GameObject btnAddFriend;
	public GameObject btnDrink;
	public GameObject btnLook;
	public UILabel myRankInfo;
	public UILabel textRank;
	public UILabel textRankInfo;
	public UILabel textRoleName;
	public Transform m_kListRoot;

	private UnityEngine.Object m_kPrefab = null;

	private cs_ranking_info_list ranklist_info;
	private cs_ranking_info_base rankbase;

	private GameObject roleModelObject = null;
	private GameObject horseModelObject = null;

	/// <summary>
	/// Up to 30 entries copied from the last reply, indexed by row position; rows, the detail
	/// labels and rankbase all read from here.
	/// </summary>
	private cs_ranking_info_base[] rankList = new cs_ranking_info_base[30];

	/// <summary>
	/// Row pitch in UI units, used both to place rows and to turn a row index into a scroll offset.
	/// </summary>
	private int cellHeight = 90;
	/// <summary>
	/// First row index the cache shows; set when the list is first positioned and passed by ref to
	/// the cache's Update.
	/// </summary>
	private int m_iStart = 0;
	/// <summary>
	/// Selected row index into rankList; -1 until LoadRankList picks the player's own row or the
	/// first row.
	/// </summary>
	private int m_iIndex = -1;
	private float panelHeight;
	private float m_fOffset;
	/// <summary>
	/// One entry per loaded row, in the same order as rankList, holding the row's position index
	/// and whether its toggle is on.
	/// </summary>
	private List<ListSortObject> m_kRankList = new List<ListSortObject>();
	
	private cs_common_cache m_kCommonCache = null;

	/// <summary>
	/// True until the first reply has positioned the scroll view; later replies keep the current
	/// scroll position.
	/// </summary>
	private bool bRequest = true;

	void Update()
	{
		// The cache exists only while the list is longer than two screens, so shorter lists skip
		// per-frame updates.
		if (m_kCommonCache != null)
		{
			m_kCommonCache.Update(true, m_kRankList.Count, m_kListRoot.parent.transform.localPosition.y, m_fOffset, cellHeight, panelHeight, ref m_iStart);
		}
	}

	protected override void OnCreatePanel()
	{
		RegisterEvent(GameEvent.FRIEND_UPDATE, FriendUpdate);
		RegisterEvent<cs_ranking_info_list>(GameEvent.RANKING_UPDATE, OnGetRequestData);

		ModelCamera.sourceCamera = GameUI.UICamera;
		ModelCamera.enabled = true;

		// Visible height of the clipping panel, used to work out how many rows fit on screen.
		panelHeight = m_kListRoot.parent.GetComponent<UIPanel>().height;

		m_kPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Rank/", "Rankbar");

		// Starting y of the scroll view, passed to the cache each frame together with the current
		// y.
		m_fOffset = m_kListRoot.parent.transform.localPosition.y;
	}

	protected override void OnDestroyPanel()
	{
		CommonCacheUnInit();
		ClearRankList();
	}

	protected override void OnHidePanel()
	{
		HideModel();
	}

	protected override void OnShowPanel()
  	{
		// Asks for ranks 1 to 30 of the chosen list; OnGetRequestData handles the reply.
		if (RankType != ZM_RANKING_TYPE.END)
		{
			Game.PlayerData.m_GetRanking.m_u32RankingType = RankType;
			Game.PlayerData.m_GetRanking.m_i32RankingStart = 1;
			Game.PlayerData.m_GetRanking.m_i32Num = 30;
			Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_GET_RANKING);
		}
	}

	void OnGetRequestData(cs_ranking_info_list tRankingInfo)
	{
		if ((uint)RankType == tRankingInfo.m_u32RankingID)
		{
			ranklist_info = tRankingInfo;
			InitRankParams();
		}
	}

	void FriendUpdate()
	{
		// When the selected player is now a friend, the add-friend button is swapped for the drink
		// button; otherwise only the drink button is hidden.
		if (Game.PlayerData.GetFriendPanel().FriendIndex(rankbase.m_szName) != -1)
		{
			btnAddFriend.SetActive(false);
			btnDrink.SetActive(true);
		}
		else
		{
			btnDrink.SetActive(false);
		}
	}

	void HideModel()
	{
		GameUITool.DestroyImmediate(roleModelObject);
		roleModelObject = null;
		GameUITool.DestroyImmediate(horseModelObject);
		horseModelObject = null;
	}

	void ShowModel()
	{
		ModelCamera.gameObject.SetActive(true);

		// Mount rankings show only the mount, combat-power rankings show the role and mount
		// together, and every other type shows only the role.
		switch (RankType)
		{
			case ZM_RANKING_TYPE.HORSE_COMBAT_POWER:
				ShowHorseModel(m_iIndex);
				break;
			case ZM_RANKING_TYPE.COMBAT_POWER:
				ShowRoleModel(m_iIndex);
				ShowHorseModel(m_iIndex);
				break;
			default:
				ShowRoleModel(m_iIndex);
				break;
		}
	}

	void ShowHorseModel(int nowId)
	{
		if (horseModelObject != null)
		{
			GameUITool.DestroyImmediate(horseModelObject);
		}
		// Reads the reply array at the selected index, which holds the same entries as rankList
		// for the first 30 rows; an entry with no horse dress name gets no mount model.
		cs_ranking_info_base tRankInfo = ranklist_info.m_pRankingInfo[nowId];
		if (string.IsNullOrEmpty(tRankInfo.m_szHorseDressName))
			return;

		horseModelObject = GameUITool.CreateMountModel(ModelRoot, tRankInfo.m_szHorseDressName);
		Animation anim = horseModelObject.GetComponent<Animation>();
		if (null != anim && null != anim.animation)
			anim.animation.wrapMode = WrapMode.Loop;
	}

	void ShowRoleModel(int nowId)
	{
		if (roleModelObject != null)
		{
			GameUITool.DestroyImmediate(roleModelObject);
		}
		cs_ranking_info_base tRankInfo = ranklist_info.m_pRankingInfo[nowId];
		roleModelObject = GameUITool.CreateRoleModel(ModelRoot, (uint)tRankInfo.m_i32Career, tRankInfo.m_szDressName,
					tRankInfo.m_szWeaponName, true, true, null);
		// Role models are scaled up slightly and loop their idle animation.
		roleModelObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		roleModelObject.animation.Play("dl-idle");
		roleModelObject.animation["dl-idle"].wrapMode = WrapMode.Loop;
	}


	void InitRankParams()
	{
		// Old rows and the cache are torn down before LoadRankList refills rankList and picks the
		// selected row.
		CommonCacheUnInit();
		ClearRankList();
		LoadRankList();

		// Rows that fit on screen, rounded up; a 400-high panel with 90-high rows gives ceil(4.44)
		// = 5.
		int iViewNum = Mathf.CeilToInt(panelHeight / cellHeight);

		if (bRequest)
		{
			bRequest = false;

			// Starts the view at the selected row. With 30 rows, 5 visible and row 27 selected, 27
			// >= 30-5-1 = 24 clamps the start to 25. The scroll view then moves to y = 90*25+13 =
			// 2263 and the clip offset to -2250.
			m_iStart = Mathf.Max(0, m_iIndex);
			if (m_iStart > 0 && m_kRankList.Count > iViewNum)
			{
				float offset = 0;
				if (m_iStart == m_kRankList.Count - 1)
				{
					// When the last row is selected, the position and the clip offset both move 40
					// units further.
					offset += 40;
				}

				if (m_iStart >= m_kRankList.Count - iViewNum - 1)
				{
					m_iStart = m_kRankList.Count - iViewNum;
				}

				m_kListRoot.parent.transform.localPosition = new Vector3(m_kListRoot.parent.transform.localPosition.x, cellHeight * m_iStart + 13 + offset, m_kListRoot.parent.transform.localPosition.z);
				m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, (-cellHeight * m_iStart) - offset);
			}
			else
			{
				// A selection at the top, or a list that fits on one screen, resets to the
				// unscrolled position: y = 13 and no clip offset.
				m_iStart = 0;
				m_kListRoot.parent.transform.localPosition = new Vector3(m_kListRoot.parent.transform.localPosition.x, 13, m_kListRoot.parent.transform.localPosition.z);
				m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0, 0);
			}
		}

		// Lists longer than two screens go through the cache, which is sized at twice the visible
		// count; shorter lists create every row at once. With 5 visible rows, a 30-row list uses
		// the cache and a 10-row list does not.
		if (m_kRankList.Count > iViewNum * 2)
		{
			CommonCacheInit(iViewNum);
		}
		else
		{
			CreateRankList(iViewNum);
		}
	}

	void LoadRankList()
	{
		// A new array each time, so entries from an earlier, longer reply do not remain.
		rankList = new cs_ranking_info_base[30];
		if (ranklist_info.m_pRankingInfo != null && ranklist_info.m_pRankingInfo.Length > 0)
		{
			int num = Mathf.Min(ranklist_info.m_pRankingInfo.Length, 30);
			for (int i=0;i<num;i++)
			{
				rankList[i] = ranklist_info.m_pRankingInfo[i];
				// Ranks are reassigned by position in the reply, 1 to 30.
				rankList[i].m_i32Rank = i+1;
			}

			for(int i=0; i<num; i++)
	        {
	            ListSortObject obj = new ListSortObject();
	            obj.positionIndex = i;
	            obj.m_bState = false;
	            m_kRankList.Add(obj);
	        }

			// An own rank of 0, or one beyond the 30 shown, displays the "nothing" text and
			// selects the first row; otherwise rank 7, for example, selects row 6.
			if (ranklist_info.m_i32SelfRanking == 0)
			{
				textRank.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ArenaPortalUI_my_ranking) + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.nothing);
				m_iIndex = ranklist_info.m_pRankingInfo[0].m_i32Rank - 1;
			}
			else if (ranklist_info.m_i32SelfRanking > 30)
			{
				textRank.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ArenaPortalUI_my_ranking) + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.nothing);
				m_iIndex = ranklist_info.m_pRankingInfo[0].m_i32Rank - 1;
			}
			else
			{
				textRank.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ArenaPortalUI_my_ranking) + ranklist_info.m_i32SelfRanking;
				m_iIndex = ranklist_info.m_i32SelfRanking - 1;
			}

			// Level rankings show the player's own level, arena rankings show nothing here, and
			// every other type shows the player's own value as power.
			switch (RankType)
			{
				case ZM_RANKING_TYPE.ROLE_LEVEL:
					myRankInfo.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RankPanelControl_my_level, ranklist_info.m_i32SelfValue.ToString());
					break;
				case ZM_RANKING_TYPE.ROLE_ARENA:
					myRankInfo.text = string.Empty;
					break;
				default:
					myRankInfo.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RankPanelControl_my_power, ranklist_info.m_i32SelfValue.ToString());
					break;
			}

			// Selection state is set here, before InitRankParams creates the rows, because each
			// row reads m_bState to set its toggle.
			SelectedStateUpdate();
			SelectChange();
		}
		else
		{
			// Empty reply: the detail area is cleared and all three action buttons are hidden.
			textRank.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ArenaPortalUI_my_ranking) + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.nothing);
			textRoleName.text = string.Empty;
			textRankInfo.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.nothing);
			btnAddFriend.SetActive(false);
			btnLook.SetActive(false);
			btnDrink.SetActive(false);
		}
	}

	void ClearRankList()
	{
		m_kRankList.Clear();
		// Removes the row objects; the cache itself is torn down separately by CommonCacheUnInit.
		GameUITool.DestroyChildren(m_kListRoot);
	}

	private void CommonCacheInit(int iViewNum)
    {
        if (m_kCommonCache == null)
        {
            m_kCommonCache = new cs_common_cache();
        }
        // The callbacks let the cache create rows on demand and destroy them again; the first fill
        // starts at m_iStart.
        m_kCommonCache.Init(iViewNum*2, null, CreateItem, DestroyItem);
        m_kCommonCache.Get(m_iStart, iViewNum*2);
    }

    private void CommonCacheUnInit()
    {
        if(m_kCommonCache != null)
        {
            m_kCommonCache.UnInit();
            m_kCommonCache = null;
        }
    }

    private object CreateItem(object kObject, int iIndex)
    {
        // An index past the loaded rows yields no item.
        if (iIndex < m_kRankList.Count)
        {
            GameObject itemObj = CreateListItem(iIndex);
			itemObj.GetComponent<UIToggle>().value = m_kRankList[iIndex].m_bState;
			return itemObj;
        }
        return null;
    }

    private void DestroyItem(object kObject, object kItem)
    {
        if (kItem != null)
        {
            GameUITool.Destroy(kItem as GameObject);
            kItem = null;
        }
    }

	private void CreateRankList(int iViewNum)
	{
		for(int i=0;i< m_kRankList.Count; ++i)
		{
			CreateListItem(i);
		}
	}

	private GameObject CreateListItem(int iIndex)
	{
		GameObject itemObj = UnityEngine.Object.Instantiate(m_kPrefab) as GameObject;
		itemObj.name = m_kRankList[iIndex].positionIndex.ToString();
		itemObj.transform.parent = m_kListRoot;
		// Rows stack downward from y = 23; row 2 sits at -90*2+23 = -157.
		itemObj.transform.localPosition = new Vector3(0, -cellHeight * iIndex + 23, 0);
		itemObj.transform.localScale = Vector3.one;
		itemObj.GetComponent<UIDragScrollView>().scrollView = m_kListRoot.parent.GetComponent<UIScrollView>();
		// The bar receives SelectBar as its click callback.
		itemObj.GetComponent<RankBar>().Create(RankType, rankList[m_kRankList[iIndex].positionIndex], SelectBar);
		itemObj.GetComponent<UIToggle>().value = m_kRankList[iIndex].m_bState;
		return itemObj;
	}

	public void SelectBar(string szIndex)
	{
		// The string is parsed as a row index into rankList; int.Parse throws on non-numeric text.
		m_iIndex = int.Parse(szIndex);
		SelectedStateUpdate();
		SelectChange();
	}

	void SelectChange()
	{
		// Stores the selected entry in rankbase, which AddFriend, Look, Drink and FriendUpdate all
		// act on.
		rankbase = rankList[m_iIndex];
		switch (RankType)
		{
			case ZM_RANKING_TYPE.ROLE_LEVEL:
				textRankInfo.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level, "[ffff00]" + rankbase.m_i32Value);
				textRoleName.text = "[ffbb00]" + rankbase.m_szName;
				break;
			case ZM_RANKING_TYPE.HORSE_COMBAT_POWER:
				textRankInfo.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, "[ffff00]" + rankbase.m_i32Value);
				textRoleName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RankPanelControl_whose_something, rankbase.m_szName, rankbase.m_szHorseName);
				break;
			case ZM_RANKING_TYPE.ROLE_ARENA:
				textRankInfo.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RankPanelControl_arena_rank, "[ffff00]" + rankbase.m_i32Rank);
				textRoleName.text = "[ffbb00]" + rankbase.m_szName;
				break;
			default:
				textRankInfo.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, "[ffff00]" + rankbase.m_i32Value);
				textRoleName.text = "[ffbb00]" + rankbase.m_szName;
				break;
		}
		ShowModel();
		// The player's own entry gets no action buttons. For anyone else the view button shows,
		// and add-friend or drink shows depending on whether they are already a friend.
		if (rankbase.m_szName == Game.PlayerData.m_szRoleName)
		{
			btnAddFriend.SetActive(false);
			btnLook.SetActive(false);
			btnDrink.SetActive(false);
		}
		else
		{
			btnLook.SetActive(true);
			if (Game.PlayerData.GetFriendPanel().FriendIndex(rankbase.m_szName) != -1)
			{
				btnAddFriend.SetActive(false);
				btnDrink.SetActive(true);
			}
			else
			{
				btnAddFriend.SetActive(true);
				btnDrink.SetActive(false);
			}
		}
	}

    private void SelectedStateUpdate()
    {
        for (int i = 0; i < m_kRankList.Count; ++i)
        {
            m_kRankList[i].m_bState = (i == m_iIndex);
        }
    }
	
	public void AddFriend()
	{		
        Game.NetworkRequest.RequestAddFriendByName(rankbase.m_szName);
	}
	
    public void Look()
    {
		// Removes the 3D models before the detail request is sent.
		HideModel();
		
		Game.NetworkRequest.RequestPlayerDetailInfo(rankbase.m_szName);
    }

	public void Drink()
	{
		// When m_i32FriendPointRmb is below 1 the request is sent directly; otherwise a purchase
		// popup opens with the selected name as its argument.
		if (Game.PlayerData.GetPurchasePanel().m_i32FriendPointRmb < 1)
		{
			Game.NetworkRequest.RequestBuyFriendJiu(rankbase.m_szName);
		}
		else
		{
			ArrayList arrRoleName = new ArrayList();
			arrRoleName.Add(rankbase.m_szName);
			UI.PromptUI.ShowPopupPanel(PopupType.PURCHASE_FRIEND_POINT, arrRoleName);
		}
	}
}
