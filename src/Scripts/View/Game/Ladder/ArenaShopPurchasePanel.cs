/*
 * Shows the arena coin shop as a horizontally dragged list of items, together with the player's
 * arena coin balance. Rows come from the arena shop table, filtered and ordered by each entry's
 * m_u16Sort. They are rebuilt on show, on server role level-up, and when the server-local day
 * changes, which FixedUpdate polls for. Purchase results arrive through ArenaShopResult and are
 * reported as a tip.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ArenaShopPurchasePanel : GamePanel
{
    public UILabel ArenaCoin;

    public UIViewport Viewport;
    public Transform ListRoot;

    UnityEngine.Object itemPrefab;
    /// <summary>
    /// Day of month last seen in server-local time; 0 means it has not been recorded yet.
    /// </summary>
    int mDate = 0;

    List<ListSortObject> emallItemIndexs = new List<ListSortObject>();

    void FixedUpdate()
    {
        // Server UTC seconds plus the configured time-zone offset, counted from the Unix epoch,
        // give the server-local date.
        DateTime dateTime = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(Game.PlayerData.GetServerUtc() + Game.PlayerData.m_csServerConfig.m_iTimeZoneOff);
        if (mDate == 0)
        {
            // The first tick only records the day. Later ticks refresh the shop once the day of
            // month differs.
            mDate = dateTime.Day;
        }
        else if (mDate != dateTime.Day)
        {
            mDate = dateTime.Day;
            OnArenaShopUpdate();
        }
    }

    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.ROLE_ATTR, OnPlayerAttrUpdate);
        RegisterEvent(GameEvent.ArenaShopResult, OnArenaShopResult);
        RegisterEvent(GameEvent.SERVER_ROLE_LEVELUP, OnArenaShopUpdate);

        Viewport.sourceCamera = GameUI.UICamera;
        Viewport.enabled = true;

        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "DragCameraItem");
    }

    protected override void OnDestroyPanel()
    {
        GameUITool.DestroyChildren(ListRoot , "Remove");
        itemPrefab = null;
    }

    protected override void OnShowPanel()
    {
        OnArenaShopUpdate();
        OnPlayerAttrUpdate();
    }

    void OnPlayerAttrUpdate()
    {
        GameUITool.SetLabel(ArenaCoin, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ArenaPortalUI_arena_coin , Game.PlayerData.m_i32ArenaCoin.ToString()));
    }

    void OnArenaShopResult()
    {
        cs_purchase_answer purchaseAnswer = Game.PlayerData.m_PruchaseAnswer;
        if (purchaseAnswer.m_i32ErrorCode == 0)
        {
            uint[] arenaShopResidueBuyCounts = Game.PlayerData.GetLevelupPanel().ArenaShopBuyCounts;
            // An index past the end of the buy-count array reports 0 in the tip instead of reading
            // out of range.
            if (purchaseAnswer.m_i32Index < arenaShopResidueBuyCounts.Length)
            {
                PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.you_buy_some, arenaShopResidueBuyCounts[purchaseAnswer.m_i32Index].ToString(), dbc.m_Table.GetArenaShopItemName((uint)purchaseAnswer.m_i32Index)));
            }
            else
            {
                PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.you_buy_some, "0", dbc.m_Table.GetArenaShopItemName((uint)purchaseAnswer.m_i32Index)));
            }
        }
        else
        {
            // A nonzero error code only produces a log warning; the player gets no message.
            Debuger.LogWarning("OnArenaShopResult : error = " + purchaseAnswer.m_i32ErrorCode);
        }
    }


    void OnArenaShopUpdate()
    {
        LoadItemIndexs();

        if (ListRoot.childCount == 0)
        {
            CreateItems();
            return;
        }

        // If the number of listed entries differs from the number of existing rows, all rows are
        // destroyed and rebuilt. Otherwise the existing rows are updated in place by position.
        if (ListRoot.childCount != emallItemIndexs.Count)
        {
            LoadItemIndexs();
            GameUITool.DestroyChildren(ListRoot, "Remove");
            CreateItems();
            return;
        }

        for (int i = 0; i < ListRoot.childCount; i++)
        {
            ListRoot.GetChild(i).GetComponent<DragCameraItem>().ArenaShopItemUpdate(emallItemIndexs[i].positionIndex);
        }
    }

    void LoadItemIndexs()
    {
        emallItemIndexs.Clear();

        int arenaShopResidueBuyCountsLength = Game.PlayerData.GetLevelupPanel().ArenaShopBuyCounts.Length;

        cs_table_list table = dbc.m_Table.m_csTableArenaShop;
        // Only entries present in both the table and the buy-count array are considered. Entries
        // with m_u16Sort 0 are left out of the shop.
        for (int i = 0; i < table.m_i32Num && i < arenaShopResidueBuyCountsLength; i++)
        {
            if (table.m_csTableBase[i].m_u16Sort == 0)
            {
                continue;
            }

            ListSortObject item = new ListSortObject();
            item.sortFirst = table.m_csTableBase[i].m_u16Sort;
            item.sortSecond = 0;
            item.positionIndex = i;
            emallItemIndexs.Add(item);
        }

        emallItemIndexs = ListSortObject.Sort(emallItemIndexs);
    }

    void CreateItems()
    {
        for (int i = 0; i < emallItemIndexs.Count; i++)
        {
            GameObject dragCamera = UnityEngine.Object.Instantiate(itemPrefab) as GameObject;
            dragCamera.transform.parent = ListRoot;

            // Items are laid out 325 units apart and share the viewport's draggable camera, so
            // dragging scrolls the whole row.
            dragCamera.transform.localPosition = new Vector3(i * 325, 0);
            dragCamera.transform.localScale = Vector3.one;

            dragCamera.GetComponent<UIDragCamera>().draggableCamera = Viewport.GetComponent<UIDraggableCamera>();
            dragCamera.GetComponent<DragCameraItem>().ArenaShopItemInit(emallItemIndexs[i].positionIndex);
        }
    }
}
