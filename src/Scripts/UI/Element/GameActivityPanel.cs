using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 活动面板: 面板名即活动的BigOsaID名(如"activity_cumulative_online_7_days"), 每个奖励一条GameActivityItem,
/// 各条的描述对齐到最靠左的一条; 活动数据更新时刷新
/// </summary>
public class GameActivityPanel : GamePanel
{
    public UIScrollView ScrollView;
    public Transform ListRoot;

    private List<GameActivityItem> mItems = new List<GameActivityItem>();

    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.OsaInfoUpdate, OnOsaInfoUpdate);
    }

    protected override void OnShowPanel()
    {
        OnOsaInfoUpdate();
    }

    protected override void OnDestroyPanel()
    {
        ClearItems();
    }

    private void OnOsaInfoUpdate()
    {
        BigOsaID osaID = (BigOsaID)System.Enum.Parse(typeof(BigOsaID), PanelName, true);
        cs_osa_info_base_panel osaBase = Game.PlayerData.GetFirstEnabledOsa(osaID);
        if (osaBase == null)
        {
            ClearItems();
            return;
        }

        cs_osa_info_base osaInfo = osaBase.OsaInfoBase;
        if (mItems.Count != osaInfo.pReward.Length)
        {
            ClearItems();
            Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Activity/", "GameActivityItem");
            for (int i = 0; i < osaInfo.pReward.Length; i++)
            {
                GameObject obj = Instantiate(prefab) as GameObject;
                obj.name = "GameActivityItem" + i;
                obj.transform.parent = ListRoot;
                obj.transform.localPosition = new Vector3(0, -110 * i);
                obj.transform.localScale = Vector3.one;
                GameActivityItem item = obj.GetComponent<GameActivityItem>();
                item.OsaItemInit(osaInfo, i, ScrollView);
                mItems.Add(item);
            }
        }
        else
        {
            for (int i = 0; i < mItems.Count; i++)
            {
                mItems[i].OsaItemUpdate(osaInfo, i, ScrollView);
            }
        }

        float descCoordX = float.MaxValue;
        for (int i = 0; i < mItems.Count; i++)
        {
            descCoordX = Mathf.Min(descCoordX, mItems[i].DescCoordX);
        }
        for (int i = 0; i < mItems.Count; i++)
        {
            mItems[i].ResetItemPos(descCoordX);
        }
    }

    private void ClearItems()
    {
        for (int i = 0; i < mItems.Count; i++)
        {
            GameUITool.Destroy(mItems[i].gameObject);
        }
        mItems.Clear();
    }

    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
}
