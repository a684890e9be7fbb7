/*
 * Drives the area-search screen: the player picks one of three area cards, spending a search
 * token, or pays ingots to refresh the cards. Picking a card locks the panel with isSearching and
 * sends the search request. The drop event then plays a rolling scroll whose callback,
 * FinishScroll, adds the result to the history list. The history list reports back through
 * FinishAddArea, which either shows a pending combo reward or unlocks and re-lays the cards. A
 * text summary of area combos, sorted by how many of their areas are lit, is rebuilt on each
 * search answer and after each finished roll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Games.GlobeDefine;
using TcpProto;

public class PanelAreaSearch : GamePanel
{
	public UILabel SearchToken;
    public UILabel areaComboLabel;
    public UILabel changeAreaCostLabel;

    public UILabel changeAreaLabel;
    public UIButton changeAreaButton;

    /// <summary>
    /// History list of searched areas; its completion delegate is wired to FinishAddArea in
    /// OnCreatePanel.
    /// </summary>
    public AreaSearched areasSearched;

    /// <summary>
    /// The three area card objects; ReloadArea and SearchArea index 0 to 2, so at least three are
    /// expected.
    /// </summary>
    public GameObject[] areas;

    private GameObject scroll;
    /// <summary>
    /// Card chosen in the last SearchArea call; FinishScroll uses it to shrink that card.
    /// </summary>
    private int areaIndex = -1;
    /// <summary>
    /// History slot passed to AddAreaSearched, clamped in SearchArea to the last slot of the
    /// history.
    /// </summary>
    private int areaSearchedIndex = -1;

    /// <summary>
    /// Set by a successful combo reward answer and consumed by the next FinishAddArea, which then
    /// shows the reward instead of unlocking the cards.
    /// </summary>
    private bool m_bComboReward = false;
    /// <summary>
    /// True from a started search until FinishAddArea runs without a pending combo reward;
    /// ReloadArea does nothing while it is set.
    /// </summary>
    private bool isSearching = false;

    protected override void  OnCreatePanel()
	{
        RegisterEvent(GameEvent.ROLE_ATTR, PlayerAttrUpdate);
        RegisterEvent(GameEvent.SEARCH_ANSWER, UpdateSearchAnswer);
        RegisterEvent(GameEvent.SEARCH_DROP, UpdateSearchDrop);
        RegisterEvent(GameEvent.GetRewardAnswer, OnGetRewardAnswer);

        PlayerAttrUpdate();

        ReloadAreaComboLabel();

        // Init runs before the delegate is assigned, so nothing in Init can reach FinishAddArea.
        areasSearched.Init();
        areasSearched.m_dAddAreaFinish = FinishAddArea;

        GameUITool.EnableButton(changeAreaButton, changeAreaLabel, true);

        foreach (GameObject item in areas)
        {
            ItemArea itemArea = item.GetComponent<ItemArea>();
            itemArea.callback = SearchArea;
            itemArea.ShowArea();
        }

        // Claims a reward the server flagged as pending when the panel opens; UpdateSearchAnswer
        // repeats this check after each answer.
        if (Game.PlayerData.m_csSearchData.m_i32EnableReward != 0)
        {
            Game.NetworkRequest.RequestTakeSearchBonus();
        }
    }


    protected override void OnDestroyPanel()
    {
        // Clears the flag that FinishAddArea reads, so a stale value does not carry into the next
        // opening of the panel.
        Game.PlayerData.State.IsDemonBefall = false;
        areasSearched.Remove();
    }

	private void PlayerAttrUpdate()
	{
        SearchToken.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.search_token, Game.PlayerData.m_i32SearchToken.ToString()) + "[-]  " + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ingot, ConvertString.FormatValueShort((uint)Game.PlayerData.m_i32RMB));
        changeAreaCostLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cost_ingot_this_times, Game.PlayerData.m_csSearchData.m_i32RefreshRmb.ToString());
	}

    /// <summary>
    /// Builds one entry per combo across all combo groups, sorts them and joins them with a colored
    /// divider line. Combos with lit areas get a negative key from GetComboSortIndex, and those
    /// with none get 0, 1, 2… in the order met. For example, combos with 2, 0, 1 and 0 lit areas
    /// get the keys -2, 0, -1 and 1, and appear in the order -2, -1, 0, 1.
    /// </summary>
    private void ReloadAreaComboLabel()
    {
        List<ComboSortObject> sortList = new List<ComboSortObject>();
        int index = 0;
        for (int i = 0; i < Game.PlayerData.m_csSearchData.m_pcsSearchComb.Length; i++)
        {
            cs_search_comb_base_data[] comboAreaDataArray = Game.PlayerData.m_csSearchData.m_pcsSearchComb[i].m_pcsCombBase;
            for (int j = 0; j < comboAreaDataArray.Length; j++)
            {
                ComboSortObject sort = new ComboSortObject();
                sort.sortIndex = GetComboSortIndex(Game.PlayerData.m_csSearchData.m_pcsSearchComb[i], comboAreaDataArray[j]);
                // A zero key means no lit area; it is replaced by a running counter so these
                // combos keep the order they were met in, after every combo with progress.
                if(sort.sortIndex == 0)
                {
                    sort.sortIndex = index;
                    index++;
                }
                sort.content = GetComboContent(Game.PlayerData.m_csSearchData.m_pcsSearchComb[i], comboAreaDataArray[j]);
                sortList.Add(sort);
            }
        }
        sortList = ComboSortObject.Sort(sortList);
        string content = string.Empty;
        for (int i = 0; i < sortList.Count; i++)
        {
            if(i == 0)
            {
                content += sortList[i].content;
            }
            else
            {
                content += ("\n[ffbb00]--------------------------------------------------\n" + sortList[i].content); 
            }
        }
        areaComboLabel.text = content;
        // Label height changes with the text, so the collider is resized and the enclosing scroll
        // view, two parents up, is reset to its top.
        areaComboLabel.ResizeCollider();
        areaComboLabel.transform.parent.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Returns minus the number of areas marked 1 among the first m_i32Num entries, so more lit
    /// areas sort earlier. Three lit areas give -3.
    /// </summary>
    private int GetComboSortIndex(cs_search_comb_data comboBonusData, cs_search_comb_base_data comboAreaData)
    {
        int sortIndex = 0;
        for (int i = 0; i < comboBonusData.m_i32Num; i++)
        {
            if (comboAreaData.m_pu32Enable[i] == 1)
            {
                sortIndex--;
            }
        }
        return sortIndex;
    }

    /// <summary>
    /// Produces the combo name line followed by its area names joined with '+'; lit areas use one
    /// color tag and the rest another.
    /// </summary>
    private string GetComboContent(cs_search_comb_data comboBonusData, cs_search_comb_base_data comboAreaData)
    {
        string t = string.Empty;
        t = "[ffbb00]" + comboAreaData.m_szCombName + "[ffbb00]=\n";
        string area = string.Empty;
        for (int i = 0; i < comboBonusData.m_i32Num; i++)
        {
            string color;
            if (comboAreaData.m_pu32Enable[i] == 1)
            {
                color = "[00FF00]";
            }
            else
            {
                color = "[D2C8B4]";
            }
            if (area == string.Empty)
                area = color + dbc.m_Table.GetSearchAreaName(comboAreaData.m_pu32CombArea[i]);
            else
                area = area + "[D2C8B4]+" + color + dbc.m_Table.GetSearchAreaName(comboAreaData.m_pu32CombArea[i]);
        }
        t += area;
        return t;
    }

    /// <summary>
    /// Puts the three cards back at x = 0, 160 and 320, shows them all and re-enables the refresh
    /// button. It is skipped while a search is running, so a refresh answer arriving mid-search
    /// leaves the layout alone.
    /// </summary>
    private void ReloadArea()
    {
        if (!isSearching)
        {
            UI.PlaySound("PageTurning");
            for (int i = 0; i < 3; i++)
            {
                areas[i].transform.localPosition = new Vector3(160 * i, 0, 0);
                areas[i].SetActive(true);
                areas[i].GetComponent<ItemArea>().ShowArea();
            }
            GameUITool.EnableButton(changeAreaButton, changeAreaLabel, true);
        }
    }

    /// <summary>
    /// Shared reward event: only combo-search rewards are handled here. A success only raises
    /// m_bComboReward; the reward is shown later, in FinishAddArea.
    /// </summary>
    private void OnGetRewardAnswer()
    {
        cs_get_reward_answer rewardAnswer = Game.PlayerData.m_GetRewardAnswer;
        if (rewardAnswer.m_u32RewardType != ZM_GET_REWARD_TYPE.SEARCH_COMB)
            return;
        if (rewardAnswer.m_i32ErrorCode != 0)
        {
            Debuger.LogWarning("PanelAreaSearch OnGetRewardAnswer error = " + rewardAnswer.m_i32ErrorCode);
            return;
        }
        m_bComboReward = true;
    }

    /// <summary>
    /// Handles the server's search answer. It updates the refresh cost, rebuilds the combo text and
    /// claims any pending reward. When the type field has bit 2 or bit 4 set, it re-lays the cards.
    /// </summary>
    public void UpdateSearchAnswer()
    {
        changeAreaCostLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cost_ingot_this_times, Game.PlayerData.m_csSearchData.m_i32RefreshRmb.ToString());
        ReloadAreaComboLabel();
        if (Game.PlayerData.m_csSearchData.m_i32EnableReward != 0)
        {
            Game.NetworkRequest.RequestTakeSearchBonus();
        }
        if ((Game.PlayerData.m_csSearchData.m_u32Type & 2u) > 0 ||
            (Game.PlayerData.m_csSearchData.m_u32Type & 4u) > 0)
        {
            ReloadArea();
        }
    }

    /// <summary>
    /// Starts the roll animation for a search drop. Any earlier scroll is destroyed first, so at
    /// most one exists. Dragging the history list is disabled while the new scroll rolls, and the
    /// scroll's callback is FinishScroll.
    /// </summary>
    public void UpdateSearchDrop()
    {
        if (scroll != null)
        {
            GameUITool.Destroy(scroll);
            scroll = null;
        }

        areasSearched.m_kListRoot.parent.GetComponent<UIScrollView>().enabled = false;
        scroll = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Adventure/", "SearchRandomScroll") as GameObject, transform.position, transform.rotation) as GameObject;
        scroll.transform.parent = transform;
        scroll.transform.localPosition = new Vector3(178f, -36f);
        scroll.transform.localScale = Vector3.one;
        scroll.GetComponent<AreaSearchScroll>().callback = FinishScroll;
        scroll.GetComponent<AreaSearchScroll>().StartRoll();
    }

    /// <summary>
    /// Called by the history list when an added entry finishes. A pending combo reward is shown
    /// first and leaves the panel locked. Otherwise isSearching is cleared before ReloadArea,
    /// because ReloadArea does nothing while it is set.
    /// </summary>
    public void FinishAddArea()
    {
        if (m_bComboReward)
        {
            m_bComboReward = false;
            areasSearched.ShowAreaComboReward();
        }
        else
        {
            isSearching = false;
            ReloadArea();
            if (Game.PlayerData.State.IsDemonBefall)
            {
                UI.PromptUI.DemonBefall();
            }
        }
    }

    /// <summary>
    /// Ends the roll: it removes the scroll, shrinks the chosen card, appends the result at
    /// areaSearchedIndex and rebuilds the combo text, then shows any level-up that is waiting.
    /// </summary>
    public void FinishScroll()
    {
        if (scroll != null)
        {
            GameUITool.Destroy(scroll);
            scroll = null;
        }

        areas[areaIndex].GetComponent<ItemArea>().Lessen();
        areasSearched.AddAreaSearched(areaSearchedIndex);
        ReloadAreaComboLabel();

        if (Game.PlayerData.State.IsLevelUpWaiting)
        {
            UI.PromptUI.ShowLevelUpPanel();
        }
    }

    // 更换区域
    public void ChangeArea()
    {
        // Checks that the player has enough ingots to pay the current refresh cost before sending
        // the request.
        if (Game.PlayerData.m_i32RMB < Game.PlayerData.m_csSearchData.m_i32RefreshRmb)
        {
            UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
        }
        else
        {
            // The button stays disabled until ReloadArea re-enables it after the answer.
            GameUITool.EnableButton(changeAreaButton, changeAreaLabel, false);
            Game.NetworkRequest.RequestRefreshSearchArea();
            // Reports spending the refresh cost, with the expected remaining balance computed
            // locally.
            DataEyeSDK.coinLost(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.change_search), Game.PlayerData.m_csSearchData.m_i32RefreshRmb, Game.PlayerData.m_i32RMB - Game.PlayerData.m_csSearchData.m_i32RefreshRmb, "rmb");
        }
    }

    public void SearchArea(int index)
    {
        // Stored before the isSearching check, so the value is replaced even when the click is
        // ignored.
        areaIndex = index;

        if (!isSearching)
        {
            if (Game.PlayerData.m_i32SearchToken < Game.PlayerData.m_csServerConfig.m_i32SearchCost)
            {
                UI.PromptUI.ShowPopupPanel(PopupType.SearchTokenLack);
            }
            else
            {
                GameUITool.EnableButton(changeAreaButton, changeAreaLabel, false);
                isSearching = true;
                // Centers the chosen card and hides the other two, which stay hidden until
                // ReloadArea.
                for (int i = 0; i < 3; i++)
                {
                    if (i == areaIndex)
                    {
                        areas[i].transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        areas[i].SetActive(false);
                    }
                }

                // Uses the count of areas searched so far, capped at the last history slot. For
                // example, with 5 history slots and 7 searched areas, it uses index 4.
                areaSearchedIndex = (int)Game.PlayerData.m_csSearchData.m_i32SearchedAreaNum;
                if (areaSearchedIndex > (UI.Data.AreaSearchHistoryCount - 1))
                    areaSearchedIndex = UI.Data.AreaSearchHistoryCount - 1;

                Game.NetworkRequest.RequestSearchArea(areaIndex);
            }
        }
    }

    // 鼠标点击帮助按钮
    public void HelpClick()
    {
        UI.PromptUI.ShowLittleElfPanel(HELP_LittleElfType.HELP_DETECT_DEITY_SEAL);
    }

    /// <summary>
    /// Pairs a sort key with its rendered combo text; sorting is ascending by key.
    /// </summary>
    private class ComboSortObject
    {
        public int sortIndex;
        public string content;

        public static List<ComboSortObject> Sort(List<ComboSortObject> sourceList)
        {
            SortCompare comparer = new SortCompare();
            // List.Sort is not stable, so entries with equal negative keys may come out in any
            // order.
            sourceList.Sort(comparer);
            return sourceList;
        }

        private class SortCompare : IComparer<ComboSortObject>
        {
            /// <summary>
            /// Nulls sort first, then entries by ascending sortIndex.
            /// </summary>
            public int Compare(ComboSortObject a, ComboSortObject b)
            {
                if (a == null)
                {
                    if (b == null)
                        return 0;
                    return -1;
                }
                else if (b == null)
                {
                    return 1;
                }
                else
                {
                    if (a.sortIndex > b.sortIndex)
                        return 1;
                    else if (a.sortIndex == b.sortIndex)
                        return 0;
                    else
                        return -1;
                }
            }
        }
    }

}
