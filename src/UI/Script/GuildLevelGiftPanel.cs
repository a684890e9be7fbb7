/*
 * Lists the guild level gifts from the current guild level up to the table's gift count, as
 * GuildLevelGiftItem rows under ListRoot. OnShowPanel caches the received flag and guild level. It
 * then builds the rows, or clamps the scroll and rebuilds them when the row count changed, or
 * refreshes the existing rows in place. Attribute, result and guild info events re-run it only
 * when those cached values no longer match. The panel closes once the player has no guild name.
 */
using UnityEngine;

public class GuildLevelGiftPanel : GamePanel
{
    public Transform ListRoot;

    private int mReceivedFlag = -1;
    private int mGuildLevel = -1;

    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.ROLE_ATTR, OnPlayerAttrUpdate);
        RegisterEvent(GameEvent.ResultAnswer, OnResultAnswer);
        RegisterEvent(GameEvent.UNION_INFO, OnGuildInfoUpdate);
    }

    protected override void OnDestroyPanel()
    {
        GameUITool.DestroyChildren(ListRoot);
    }

    protected override void OnShowPanel()
    {
        mReceivedFlag = Game.PlayerData.m_i32GuildGiftReceivedFlag;
        mGuildLevel = Game.PlayerData.m_UnionInfo.i32Level;
        // This is the number of rows, covering levels mGuildLevel through m_i32Num. With 10 gifts
        // at guild level 4 it is 7, for indices 3 to 9.
        int _currCount = dbc.m_Table.m_csTableGuildDailyGift.m_i32Num - mGuildLevel + 1;
        if (ListRoot.childCount == 0)
        {
            CreateItems(_currCount);
        }
        else if (_currCount != ListRoot.childCount)
        {
            float h = ListRoot.parent.GetComponent<UIPanel>().height;
            int viewCount = Mathf.CeilToInt(h / ConstValue.NormalCellHigh);
            // Before rebuilding, the scroll goes back to the top when it sits above it or when all
            // rows fit in view. When it is scrolled past the end, it is pulled back so the last
            // row meets the panel bottom.
            if (ListRoot.parent.transform.localPosition.y < 0 || _currCount < viewCount)
            {
                ListRoot.parent.transform.localPosition = new Vector3(ListRoot.parent.transform.localPosition.x, 0, ListRoot.parent.transform.localPosition.z);
                ListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0f, 0f);
            }
            else if (ListRoot.parent.transform.localPosition.y > _currCount * ConstValue.NormalCellHigh - h)
            {
                ListRoot.parent.transform.localPosition = new Vector3(ListRoot.parent.transform.localPosition.x, _currCount * ConstValue.NormalCellHigh - h, ListRoot.parent.transform.localPosition.z);
                ListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(0f, h - _currCount * ConstValue.NormalCellHigh);
            }

            GameUITool.DestroyChildren(ListRoot);
            CreateItems(_currCount);
        }
        else
        {
            UIScrollView _scrollview = ListRoot.transform.parent.GetComponent<UIScrollView>();
            for (int _i = 0; _i < _currCount; ++_i)
            {
                ListRoot.GetChild(_i).GetComponent<GuildLevelGiftItem>().ItemUpdate(_scrollview);
            }
        }
    }

    private void OnPlayerAttrUpdate()
    {
        if (mReceivedFlag == Game.PlayerData.m_i32GuildGiftReceivedFlag) return;
        OnShowPanel();
    }

    private void OnResultAnswer()
    {
        // A nonzero error code re-runs OnShowPanel so the rows match the data again, for example
        // bringing back a claim button that ReceiveClick hid.
        if (Game.PlayerData.m_ResultAnswer.m_i32ErrorCode != 0)
            OnShowPanel();
    }

    private void OnGuildInfoUpdate()
    {
        if (string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
        {
            GameUI.CloseCurrent();
            return;
        }
        if (mGuildLevel == Game.PlayerData.m_UnionInfo.i32Level) return;
        OnShowPanel();
    }

    private void CreateItems(int count)
    {
        // Rows take the last count indices of the table, so row 0 gets m_i32Num - count, which is
        // the guild level minus 1.
        int _startIndex = dbc.m_Table.m_csTableGuildDailyGift.m_i32Num - count;
        UnityEngine.Object _obj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Guild/", "GuildLevelGiftItem");
        GameObject _instance;
        UIScrollView _scrollview = ListRoot.transform.parent.GetComponent<UIScrollView>();
        for (int _i = 0; _i < count; ++_i)
        {
            _instance = Instantiate(_obj) as GameObject;
            _instance.transform.parent = ListRoot;
            _instance.transform.localPosition = new Vector3(0, -ConstValue.NormalCellHigh * _i);
            _instance.transform.localScale = Vector3.one;
            _instance.GetComponent<GuildLevelGiftItem>().Init(_i + _startIndex, _scrollview);
        }
    }
}
