/*
 * Shows the guild list and the create-guild dialog. The list data is in
 * Game.PlayerData.m_UnionList, filled by server answers. UpdateGuildList rebuilds m_kGuildList as
 * indices into it and clamps the scroll. It then builds every GuildListBar row, or for long lists
 * lets a cs_common_cache create rows, driven by Update from the scroll position. Rows report the
 * guild acted on through SetjoinOrApplyGuild so operate answers can redraw that row. Closing the
 * panel empties and drops the shared list data.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildList : GamePanel
{
	public UILabel m_kCreateBtnName;
	public GameObject createUnion;
	public UIInput CreateName;
	public UILabel textCreateUnionCost;

	public Transform m_kListRoot;
	public GameObject FilterMask;

	/// <summary>
	/// The row prefab is loaded on the first UpdateGuildList and reused after that.
	/// </summary>
	private Object m_kPrefab;
	/// <summary>
	/// First list index the cache covers. UpdateGuildList sets it, and the cache updates it by ref
	/// each frame.
	/// </summary>
	private int m_iStart;
	private float panelHeight;
	/// <summary>
	/// Resting y of the scroll view, taken at creation; scroll clamping is measured from it.
	/// </summary>
	private float m_fOffset;

	private cs_common_cache m_kCommonCache;
	/// <summary>
	/// Entry i holds positionIndex i into m_UnionList.m_kGuildList.
	/// </summary>
	private List<ListSortObject> m_kGuildList = new List<ListSortObject>();
    /// <summary>
    /// Set by a row's Add or Apply, and read when the matching operate answer arrives.
    /// </summary>
    private cs_union_list_base joinOrApplyGuild;
    private GameObject unionListbarItem;
    bool m_bIsFilter;
    /// <summary>
    /// Forces the next list answer to rebuild the rows even when the count is unchanged.
    /// </summary>
    bool m_bFilterChanged;
	
	void Update()
	{
		// Runs only while a cache exists, which happens only for lists longer than twice the
		// visible row count.
		if(null != m_kCommonCache && m_kListRoot.parent.gameObject.activeInHierarchy)
		{
			m_kCommonCache.Update(true, m_kGuildList.Count, m_kListRoot.parent.transform.localPosition.y, m_fOffset, 
			                      ConstValue.NormalCellHigh, panelHeight, ref m_iStart);
		}
	}
	
	protected override void OnCreatePanel()
	{
		RegisterEvent(GameEvent.UNION_OPERATE_ANSWER, OnGuildOperateAnswer);

		// Uses the same arguments FilterGuildList sends when turning the filter off. The rows
		// appear when the UPDATEUNIONLIST answer arrives.
		Game.NetworkRequest.RequestUnionList(0, 0);
		panelHeight = m_kListRoot.parent.GetComponent<UIPanel>().height;

		m_kCreateBtnName.text = string.IsNullOrEmpty(Game.PlayerData.m_csUnionName) ? 
			Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildList_create_guild) : Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildList_my_guild);
		
		CreateName.defaultText = Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.input_guild_name);

		// Only the ngame channel caps the name input at 20 characters.
		switch (config.channel)
        {
            case CHANNEL_TYPES.ngame:
			{
				CreateName.characterLimit = 20;
			}
			break;
        }

        m_fOffset = m_kListRoot.parent.transform.localPosition.y;
		UpdateGuildList(m_bIsFilter);
	}

	protected override void OnDestroyPanel()
	{
		CommonCacheUnInit();
		ClearGuildList();
		if(null != Game.PlayerData.m_UnionList)
		{
			Game.PlayerData.m_UnionList.ClearGuildList();
			Game.PlayerData.m_UnionList = null;
		}
		if(null != Game.PlayerData.m_UnionListTmp)
		{
			Game.PlayerData.m_UnionListTmp.ClearGuildList();
			Game.PlayerData.m_UnionListTmp = null;
		}
		if(null != Game.PlayerData.m_kSearchGuildList)
		{
			for(int i=0; i<Game.PlayerData.m_kSearchGuildList.Count; i++)
			{
				Game.PlayerData.m_kSearchGuildList[i] = null;
			}
			
			Game.PlayerData.m_kSearchGuildList.Clear();
			Game.PlayerData.m_kSearchGuildList = null;
		}
	}
    private void OnGuildOperateAnswer()
    {
		// Any nonzero error code only shows a tip, and commands not listed below do nothing.
		if(Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode == (int)ZM_ERROR_CODE.ZERR_NONE)
		{
	        switch(Game.PlayerData.m_CUnionOperateAnswer.u32CommandID)
	        {
	            case (uint)NET_ASK_COMMAND_GUILD.ZAC_GUILD_COMMAND_CREATE:
	            {
	                Game.PlayerData.m_i16UnionPosition = (int)ZM_UNION_OCCUPATION.ZM_UNION_OCCUPATION_DEEMON;
                    DataEyeSDK.itemConsume(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.dataeye_coin), Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.dataeye_coin), Game.PlayerData.m_csServerConfig.m_i32CreateUnionCost,
                    Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildList_create_guild));
	                GameUI.CloseAll();
	                GameUI.OpenPanel("guild");
	            }
	            break;
	            case (uint)NET_ASK_COMMAND_GUILD.ZAC_GUILD_COMMAND_UPDATEUNIONLIST:
	            {
                    // Rebuilds only after a filter toggle or when the count changed, for example
                    // after CreateItem fetched the next page.
                    if (Game.PlayerData.m_UnionList == null) break;
					if(m_bFilterChanged || m_kGuildList.Count != Game.PlayerData.m_UnionList.m_kGuildList.Count)
	                {
                        m_bFilterChanged = false;
                        UpdateGuildList(m_bIsFilter);
	                }
	            }
	            break;
	            case (uint)NET_ASK_COMMAND_GUILD.ZAC_GUILD_COMMAND_GETNOTEXIT:
	            {
	            }
	            break;
	            case (uint)NET_ASK_COMMAND_GUILD.ZAC_GUILD_COMMAND_EXIT:
	            {
					if(Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode == (int)ZM_ERROR_CODE.ZERR_NONE)
					{
                        // This needs joinOrApplyGuild and unionListbarItem already set by a row
                        // button. The remembered guild is marked and its row redrawn. With
                        // AutoValidate the player takes the guild's name and the guild panel
                        // opens; otherwise the list is rebuilt.
                        joinOrApplyGuild.m_blJion = true;
                        unionListbarItem.GetComponent<GuildListBar>().Init(joinOrApplyGuild);
						
                        if (Game.PlayerData.m_CUnionOperateAnswer.AutoValidate)
						{
							Game.PlayerData.m_csUnionName = joinOrApplyGuild.m_szUnionName;
							GameUI.CloseAll();
							GameUI.OpenPanel("guild");
						}
						else
						{
                            UpdateGuildList(m_bIsFilter);
						}
					}
					else
					{
					    PublicTipPanel.GuildErrorCodeTip(Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode);
					}
	            }
	            break;
	            case (uint)NET_ASK_COMMAND_GUILD.ZAC_GUILD_COMMAND_REMOVEPLAYER:
	            {
					if(Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode == (int)ZM_ERROR_CODE.ZERR_NONE)
					{
                        // Clears the mark on the remembered guild so its row shows the join
                        // buttons again.
                        joinOrApplyGuild.m_blJion = false;
                        unionListbarItem.GetComponent<GuildListBar>().Init(joinOrApplyGuild);
					}
					else
					{
						GameUI.CloseAll();
						GameUI.OpenPanel("guild_list");
					}
	            }
	            break;
	        }
		}
		else
		{
			PublicTipPanel.GuildErrorCodeTip(Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode);
		}
		
    }

    #region |# 处理瓦片事件 #|
	
	/// <summary>
	/// For example, a panelHeight of 500 with a cell height of 100 gives viewCount 5. Then 12
	/// guilds (more than 10) go through the cache, while 8 guilds are all built at once.
	/// </summary>
	private void UpdateGuildList(bool isFilter)
	{
		CommonCacheUnInit();
		
		ClearGuildList();
        FilterMask.SetActive(isFilter);
        
		LoadGuildList();
		
		int viewCount = Mathf.CeilToInt(panelHeight / ConstValue.NormalCellHigh);
		// The scroll resets to m_fOffset when above it or when all rows fit. When past the end, it
		// is clamped so the last row ends at the panel bottom.
		if(m_kListRoot.parent.transform.localPosition.y < m_fOffset || m_kGuildList.Count < viewCount)
        {
			m_kListRoot.parent.transform.localPosition = new Vector3(m_kListRoot.parent.transform.localPosition.x, m_fOffset, m_kListRoot.parent.transform.localPosition.z);
			m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0f, 0f);
		}
		else if(m_kListRoot.parent.transform.localPosition.y > m_kGuildList.Count * ConstValue.NormalCellHigh - panelHeight + m_fOffset)
		{
			m_kListRoot.parent.transform.localPosition = new Vector3(m_kListRoot.parent.transform.localPosition.x, m_kGuildList.Count * ConstValue.NormalCellHigh - panelHeight + m_fOffset, m_kListRoot.parent.transform.localPosition.z);
			m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0f, panelHeight - m_kGuildList.Count * ConstValue.NormalCellHigh);
		}
        
		if(null == m_kPrefab)
		{
			m_kPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Guild/", "GuildListBar");
		}
		
		if(m_kGuildList.Count > viewCount * 2)
		{
			// The cache window starts half a view above the top visible row, with a floor of 0.
			// Scrolled 350 past the offset with 100-high cells and viewCount 5, this gives
			// floor(3.5 - 2.5) = 1.
			m_iStart = Mathf.FloorToInt((m_kListRoot.parent.transform.localPosition.y - m_fOffset) / ConstValue.NormalCellHigh - viewCount / 2f);
			m_iStart = m_iStart < 0 ? 0 : m_iStart;
			CommonCacheInit(viewCount);
		}
		else
		{
			m_iStart = 0;
			CreateGuildList(viewCount);
		}
	}

	#endregion
	
	#region |# 通用瓦片数据缓存器 #|
	
	private void CommonCacheInit(int iViewNum)
	{
		m_kCommonCache = new cs_common_cache();
		// The cache is sized for two views of rows and uses CreateItem and DestroyItem as its
		// callbacks. Get fills it from m_iStart.
		m_kCommonCache.Init(iViewNum * 2,null,CreateItem,DestroyItem);
		
		m_kCommonCache.Get(m_iStart, iViewNum * 2);
	}
	
	private void CommonCacheUnInit()
	{
		if(null != m_kCommonCache)
		{
			m_kCommonCache.UnInit();
			m_kCommonCache = null;
		}
	}
	
	private object CreateItem(object kObject, int iIndex)
	{
		// Indices past the list give null. Creating the last loaded entry while the server total
		// is larger requests the next page from Count + 1, with the current filter flag.
		if(iIndex < m_kGuildList.Count)
		{
			if(Game.PlayerData.m_UnionList.m_i32UnionTotalNum != m_kGuildList.Count)
			{
                if (iIndex == m_kGuildList.Count - 1)
                {
                    if (m_bIsFilter)
                    {
                        Game.NetworkRequest.RequestUnionList(m_kGuildList.Count + 1, 1);
                    }
                    else
                    {
                        Game.NetworkRequest.RequestUnionList(m_kGuildList.Count + 1, 0);
                    }
				}
			}
            
			return CreateListItem(m_kGuildList[iIndex].positionIndex,iIndex,Game.PlayerData.m_UnionList.m_kGuildList,m_kListRoot);
		}
		
		return null;
	}
	
	private void DestroyItem(object kObject,object kItem)
	{
		if(null != kItem)
		{
			GameObject uiItem = kItem as GameObject;
			GameUITool.Destroy(uiItem);
			
			kItem = null;
		}
	}
	
	#endregion
	
	#region |# 排序 #|
	
	private void LoadGuildList()
	{
		// An absent list leaves this empty, so no rows are built.
		m_kGuildList.Clear();
        
		if(null != Game.PlayerData.m_UnionList && null != Game.PlayerData.m_UnionList.m_kGuildList)
		{
            for (int i = 0; i < Game.PlayerData.m_UnionList.m_kGuildList.Count; i++)
            {
				ListSortObject mInfo = new ListSortObject();
				mInfo.positionIndex = i;
				m_kGuildList.Add(mInfo);
			}
		}
	}
	
	private void CreateGuildList(int iViewNum)
	{
		for(int i=0; i<m_kGuildList.Count; i++)
		{
            CreateListItem(m_kGuildList[i].positionIndex, i, Game.PlayerData.m_UnionList.m_kGuildList, m_kListRoot);
		}
	}
	
	#endregion

    private GameObject CreateListItem(int iIndex, int iPos, List<cs_union_list_base> kGuildList, Transform kParent)
    {
        GameObject kItem = Instantiate(m_kPrefab) as GameObject;

        kItem.name = "UnionListBar" + iIndex;
        kItem.transform.parent = kParent;
        kItem.transform.localPosition = new Vector3(0, -1 * ConstValue.NormalCellHigh * iPos, 0);
        kItem.transform.localScale = Vector3.one;
        kItem.GetComponent<UIDragScrollView>().scrollView = kParent.parent.GetComponent<UIScrollView>();
        kItem.GetComponent<GuildListBar>().Init(kGuildList[iIndex]);
        kItem.GetComponent<GuildListBar>().CallBackToSetItem = SetjoinOrApplyGuild;
        return kItem;
    }

    private void SetjoinOrApplyGuild(cs_union_list_base tUnion, GameObject itemObj)
    {
        joinOrApplyGuild = tUnion;
        unionListbarItem = itemObj;
    }

	private void ClearGuildList()
	{
        for (int i = 0; i < m_kListRoot.childCount; i++)
        {
            // Destroy takes effect after the frame, so the child count stays steady during this
            // loop.
            Destroy(m_kListRoot.GetChild(i).gameObject);
        }
	}

	public void CreateUnion()
	{
		string szName = CreateName.value;

		// A value equal to the placeholder text counts as empty.
		if(string.IsNullOrEmpty(szName) || szName == Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.input_guild_name))
		{
			PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.guild_name_null));
		}
		else if(szName.IndexOf(' ') > -1 || szName.IndexOf('|') > -1
		        || szName.IndexOf('　') > -1 || szName.IndexOf('｜') > -1)
		{
			UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.guild_name_illegal));
		}
		else
		{
            CreateName.label.MakePixelPerfect();
            if (CreateName.label.ambigiousFont != null)
            {
                CreateName.label.ProcessText();
            }

            int _len = szName.Length;
			int asciiCode = 0;
			// Every character must exist in the label's font with a nonzero width; otherwise the
			// name is refused before any request is sent.
			for (int i = 0; i < _len; i++)
			{
				asciiCode = (int)szName[i];
				CharacterInfo _result;
				bool _state = CreateName.label.trueTypeFont.GetCharacterInfo((char)asciiCode, out _result, NGUIText.finalSize, NGUIText.fontStyle);
				if (!_state)
				{
					PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.guild_name_illegal));
					return;
				}
				if (_result.width == 0)
				{
					PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.guild_name_illegal));
					return;
				}
			}
            
			Game.NetworkRequest.RequestCreateUnion(CreateName.value);
		}
	}

	public void CreateUnionPanel()
	{
		int _operateFlag = 0;
		// The button text picks the action. Any text other than the two known ones falls to case
		// 0.
		if(m_kCreateBtnName.text == Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildList_create_guild))
		{
			_operateFlag = 1;
		}
		else if(m_kCreateBtnName.text == Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildList_my_guild))
		{
			_operateFlag = 0;
		}
		
		switch(_operateFlag)
		{
		    case 0:
		    {
				if(!string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
				{
					GameUI.CloseAll();
					GameUI.OpenPanel("guild_info");
				}
			}
			break;
		    case 1:
		    {
				// A negative CreateGuildOpenLevel for the current VIP level blocks creation, and
				// so does a cost above m_i32RMB.
				if(Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.CreateGuildOpenLevel] < 0)
				{
					UI.PromptUI.ShowPopupPanel(PopupType.CreateGuildVipLack);
					return;
				}
				
				if(Game.PlayerData.m_csServerConfig.m_i32CreateUnionCost > Game.PlayerData.m_i32RMB)
				{
					UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
					return;
				}
		
				textCreateUnionCost.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.create_guild_cost,
				                                                                                 Game.PlayerData.m_csServerConfig.m_i32CreateUnionCost.ToString());
				CreateName.value = string.Empty;
                CreateName.isSelected = false;
				createUnion.SetActive(true);
			}
			break;

        default:
            break;
		}
	}

	public void CloseUnionPanel()
	{
		createUnion.SetActive(false);
	}

    public void FilterGuildList()
    {
        // The scroll reset and cache removal happen before the request. m_bFilterChanged makes the
        // next UPDATEUNIONLIST answer rebuild the rows.
        m_kListRoot.parent.transform.localPosition = new Vector3(m_kListRoot.parent.transform.localPosition.x, 0, m_kListRoot.parent.transform.localPosition.z);
        m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0f, 0f);
        m_kListRoot.parent.GetComponent<UIScrollView>().DisableSpring();
        m_bFilterChanged = true;
        CommonCacheUnInit();
                
        if (m_bIsFilter)
        {
            m_bIsFilter = false;
            Game.NetworkRequest.RequestUnionList(0, 0);
        }
        else
        {
            m_bIsFilter = true;
            Game.NetworkRequest.RequestUnionList(0, 1);
        }
           
    }
    
}
