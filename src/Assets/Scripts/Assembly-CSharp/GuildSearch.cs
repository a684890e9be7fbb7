/// <summary>
/// Lets the player search guilds by name and shows the results as GuildListBar rows under
/// m_kSearchListRoot. FindUnion sends the search, and OnGuildOperateAnswer reacts to union-operate
/// answers: it rebuilds the search rows when results arrive, and after answers that change a
/// guild's m_blJion flag it re-inits that guild's bar or switches panels. Bars report the guild and
/// GameObject being acted on through SetjoinOrApplyGuild, and the answer handler updates those two
/// fields. The search results live in Game.PlayerData and are emptied when the panel is destroyed.
/// </summary>
public class GuildSearch : GamePanel
{
	public UILabel m_kSearchBtnName;

	public UnityEngine.GameObject findUnion;

	public UILabel textUnionName;

	public UnityEngine.Transform m_kSearchListRoot;

	/// <summary>
	/// Row prefab, loaded on the first UpdateGuildList; CreateListItem needs it loaded first.
	/// </summary>
	private UnityEngine.Object m_kPrefab;

	/// <summary>
	/// Guild and bar last reported through SetjoinOrApplyGuild; the answers for commands 4 and 5
	/// update them.
	/// </summary>
	private cs_union_list_base joinOrApplyGuild;

	private UnityEngine.GameObject unionListbarItem;

	/// <summary>
	/// One entry per guild in PlayerData.m_UnionList; the answer handler compares only its Count.
	/// </summary>
	private System.Collections.Generic.List<ListSortObject> m_kGuildList = new System.Collections.Generic.List<ListSortObject>();

	protected override void OnCreatePanel()
	{
		RegisterEvent(GameEvent.UNION_OPERATE_ANSWER, OnGuildOperateAnswer);
		// Starts with the hint text, which FindUnion treats as empty input.
		textUnionName.text = Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.input_guild_name);
		UpdateGuildList();
	}

	protected override void OnDestroyPanel()
	{
		ClearSearchList();
		// With the shared results emptied and nulled, a later answer rebuilds rows only once new
		// results are stored.
		if (Game.PlayerData.m_kSearchGuildList != null)
		{
			for (int i = 0; i < Game.PlayerData.m_kSearchGuildList.Count; i++)
			{
				Game.PlayerData.m_kSearchGuildList[i] = null;
			}
			Game.PlayerData.m_kSearchGuildList.Clear();
			Game.PlayerData.m_kSearchGuildList = null;
		}
	}

	private void OnGuildOperateAnswer()
	{
		// A non-zero error code shows a tip and does nothing else.
		if (Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode == 0)
		{
			switch (Game.PlayerData.m_CUnionOperateAnswer.u32CommandID)
			{
			case 30:
				// Reloads only when the guild count differs from the one loaded last.
				if (Game.PlayerData.m_UnionList != null && m_kGuildList.Count != Game.PlayerData.m_UnionList.m_kGuildList.Count)
				{
					UpdateGuildList();
				}
				break;
			case 20:
				// Old rows are destroyed and new ones built only when the search returned at least
				// one guild, and then the result area is shown.
				if (Game.PlayerData.m_kSearchGuildList != null && Game.PlayerData.m_kSearchGuildList.Count > 0)
				{
					ClearSearchList();
					CreateSearchList();
					m_kSearchListRoot.parent.gameObject.SetActive(true);
				}
				break;
			case 4:
				if (Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode == 0)
				{
					// Marks the reported guild and re-inits its bar so the row reflects the new
					// flag.
					joinOrApplyGuild.m_blJion = true;
					unionListbarItem.GetComponent<GuildListBar>().Init(joinOrApplyGuild);
					// With AutoValidate the guild name is stored as the player's union and every
					// panel is replaced by the guild panel.
					if (Game.PlayerData.m_CUnionOperateAnswer.AutoValidate)
					{
						Game.PlayerData.m_csUnionName = joinOrApplyGuild.m_szUnionName;
						GameUI.CloseAll();
						GameUI.OpenPanel("guild");
					}
					else
					{
						UpdateGuildList();
					}
				}
				else
				{
					PublicTipPanel.GuildErrorCodeTip(Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode);
				}
				break;
			case 5:
				if (Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode == 0)
				{
					joinOrApplyGuild.m_blJion = false;
					unionListbarItem.GetComponent<GuildListBar>().Init(joinOrApplyGuild);
				}
				else
				{
					GameUI.CloseAll();
					GameUI.OpenPanel("guild_list");
				}
				break;
			}
		}
		else
		{
			PublicTipPanel.GuildErrorCodeTip(Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode);
		}
	}

	private void LoadGuildList()
	{
		m_kGuildList.Clear();
		// Missing list data leaves m_kGuildList empty.
		if (Game.PlayerData.m_UnionList == null || Game.PlayerData.m_UnionList.m_kGuildList == null)
		{
			return;
		}
		for (int i = 0; i < Game.PlayerData.m_UnionList.m_kGuildList.Count; i++)
		{
			ListSortObject listSortObject = new ListSortObject();
			listSortObject.positionIndex = i;
			m_kGuildList.Add(listSortObject);
		}
	}

	private void UpdateGuildList()
	{
		LoadGuildList();
		if (null == m_kPrefab)
		{
			m_kPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Guild/", "GuildListBar");
		}
	}

	private void DestroyItem(object kObject, object kItem)
	{
		if (kItem != null)
		{
			UnityEngine.GameObject obj = kItem as UnityEngine.GameObject;
			GameUITool.Destroy(obj);
			kItem = null;
		}
	}

	private UnityEngine.GameObject CreateListItem(int iIndex, int iPos, System.Collections.Generic.List<cs_union_list_base> kGuildList, UnityEngine.Transform kParent)
	{
		UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate(m_kPrefab) as UnityEngine.GameObject;
		// Row names carry the index into the given list.
		gameObject.name = "UnionListBar" + iIndex;
		gameObject.transform.parent = kParent;
		gameObject.transform.localPosition = new UnityEngine.Vector3(0f, -1 * ConstValue.NormalCellHigh * iPos, 0f);
		gameObject.transform.localScale = UnityEngine.Vector3.one;
		// kParent's parent must hold the UIScrollView so that dragging a row scrolls the list.
		gameObject.GetComponent<UIDragScrollView>().scrollView = kParent.parent.GetComponent<UIScrollView>();
		gameObject.GetComponent<GuildListBar>().Init(kGuildList[iIndex]);
		// Each bar reports back through this callback, which fills the fields OnGuildOperateAnswer
		// uses.
		gameObject.GetComponent<GuildListBar>().CallBackToSetItem = SetjoinOrApplyGuild;
		return gameObject;
	}

	private void SetjoinOrApplyGuild(cs_union_list_base tUnion, UnityEngine.GameObject itemObj)
	{
		joinOrApplyGuild = tUnion;
		unionListbarItem = itemObj;
	}

	private void CreateSearchList()
	{
		for (int i = 0; i < Game.PlayerData.m_kSearchGuildList.Count; i++)
		{
			// The display position equals the result index.
			CreateListItem(i, i, Game.PlayerData.m_kSearchGuildList, m_kSearchListRoot);
		}
	}

	private void ClearSearchList()
	{
		for (int i = 0; i < m_kSearchListRoot.childCount; i++)
		{
			// Destroy is deferred, so the loop visits every child.
			UnityEngine.Object.Destroy(m_kSearchListRoot.GetChild(i).gameObject);
		}
	}

	public void FindUnion()
	{
		// Empty input or the untouched hint text only shows the hint as a tip.
		if (textUnionName.text == string.Empty || textUnionName.text == Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.input_guild_name))
		{
			PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.input_guild_name));
		}
		else
		{
			Game.NetworkRequest.RequestGuildSearch(textUnionName.text);
		}
	}
}
