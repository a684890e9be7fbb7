/*
 * Lists every reward of the arena score redeem event with the player's current score, ordered
 * claimed first, then claimable, then locked. It rebuilds on show and on OsaInfoUpdate. Each
 * refresh re-sorts the rewards, then creates rows, recreates them if the count changed, or
 * re-initializes the existing rows in place with the new order. receivedCount is set while sorting
 * and read by CreateItems to scroll the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TcpProto;

public class ArenaScoreRedeemPanel : GamePanel 
{
    public Transform ListRoot;

    public UILabel ArenaScore;

    UnityEngine.Object itemPrefab;

    /// <summary>
    /// Number of claimed rewards minus two, used as the scroll target counted in rows.
    /// </summary>
    int receivedCount;

    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.OsaInfoUpdate, OnOsaInfoUpdate);

        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Arena/", "ArenaScoreRedeemItem");
    }

    protected override void OnDestroyPanel()
    {
        GameUITool.DestroyChildren(ListRoot, "Remove");
        itemPrefab = null;
    }

    protected override void OnShowPanel()
    {
        OnOsaInfoUpdate();
    }

    void OnOsaInfoUpdate()
    {
        cs_osa_info_base_panel osaData = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.arena_score_redeem);
        if (osaData == null)
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.osa_closed));
            GameUI.CloseCurrent();
            return;
        }

        GameUITool.SetLabel(ArenaScore, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ArenaPortalUI_arena_score , osaData.GetOsaValue().ToString()));

        List<ListSortObject> scoreRedeemIndexs = LoadScoreRedeemIndexs(osaData);
        if (ListRoot.childCount == 0)
        {
            CreateItems(scoreRedeemIndexs);
        }
        else if (ListRoot.childCount != scoreRedeemIndexs.Count)
        {
            GameUITool.DestroyChildren(ListRoot, "Remove");
            CreateItems(scoreRedeemIndexs);
        }
        else
        {
            for (int i = 0; i < scoreRedeemIndexs.Count; i++)
            {
                // Rows are matched by child position, so after re-sorting a row may show a
                // different reward index.
                ListRoot.GetChild(i).GetComponent<ArenaScoreRedeemItem>().Init(scoreRedeemIndexs[i].positionIndex);
            }
        }
    }

    List<ListSortObject> LoadScoreRedeemIndexs(cs_osa_info_base_panel osaData)
    {
        List<ListSortObject> ReceivedIndexs = new List<ListSortObject>();
        List<ListSortObject> CanReceiveIndexs = new List<ListSortObject>();
        List<ListSortObject> OtherIndexs = new List<ListSortObject>();

        // Each reward goes into one group according to its bits in ReceivedFlag and
        // CanReceiveFlag, keyed by m_i32Param1 for sorting within the group.
        for (int i = 0; i < osaData.OsaInfoBase.pReward.Length; i++)
        {
            ListSortObject temp = new ListSortObject();
            temp.positionIndex = i;
            temp.sortFirst = osaData.OsaInfoBase.pReward[i].m_i32Param1;
            temp.sortSecond = 0;
            if ((1 << i & osaData.OsaInfoBase.ReceivedFlag) != 0)
            {
                ReceivedIndexs.Add(temp);
            }
            else if ((1 << i & osaData.OsaInfoBase.CanReceiveFlag) != 0)
            {
                CanReceiveIndexs.Add(temp);
            }
            else
            {
                OtherIndexs.Add(temp);
            }
        }

        receivedCount = ReceivedIndexs.Count - 2;
        CanReceiveIndexs = ListSortObject.Sort(CanReceiveIndexs);
        OtherIndexs = ListSortObject.Sort(OtherIndexs);
        ReceivedIndexs = ListSortObject.Sort(ReceivedIndexs);

        // The claimed list is reused as the result, giving the order claimed, claimable, then
        // locked.
        ReceivedIndexs.AddRange(CanReceiveIndexs);
        ReceivedIndexs.AddRange(OtherIndexs);

        return ReceivedIndexs;
    }

    void CreateItems(List<ListSortObject> scoreRedeemIndexs)
    {
        for (int i = 0; i < scoreRedeemIndexs.Count; i++)
        {
            GameObject scoreRedeemItem = UnityEngine.Object.Instantiate(itemPrefab) as GameObject;
            scoreRedeemItem.transform.parent = ListRoot;                
            // Rows stack downwards one NormalCellHigh apart, and each is wired to the parent
            // scroll view for dragging.
            scoreRedeemItem.transform.localPosition = new Vector3(0, -ConstValue.NormalCellHigh * i);
            scoreRedeemItem.transform.localScale = Vector3.one;
            scoreRedeemItem.GetComponent<UIDragScrollView>().scrollView = ListRoot.transform.parent.GetComponent<UIScrollView>();
            scoreRedeemItem.GetComponent<ArenaScoreRedeemItem>().Init(scoreRedeemIndexs[i].positionIndex);
        }

        // Scrolls so that two claimed rows stay above the view, capped so that the last four rows
        // fill it and floored at zero. With 10 rewards and 5 claimed this gives 3 cells. With 9
        // claimed, 7 exceeds 6 and is capped to 6. With 1 claimed, -1 becomes 0.
        float offSetY = ConstValue.NormalCellHigh * receivedCount;

        if (receivedCount > scoreRedeemIndexs.Count - 4)
            offSetY = ConstValue.NormalCellHigh * (scoreRedeemIndexs.Count - 4);

        offSetY = (float)Math.Max(0, offSetY);
        // The panel is moved and its clip is offset by the opposite amount, which keeps the
        // visible window aligned with the scrolled content.
        ListRoot.transform.parent.localPosition = new Vector3(0, offSetY, 0);
        ListRoot.transform.parent.GetComponent<UIPanel>().clipOffset = new Vector2(0, -offSetY);
    }

    public void HelpClick()
    {
        UI.PromptUI.ShowLittleElfPanel(HELP_LittleElfType.Help_AreanScoreRedeen);
    }
}
