using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 签到: 累计(或连续)登录天数活动的每日奖励, 一天一个SignInIconItem; 活动数据更新时刷新
/// </summary>
public class SignInPanel : GamePanel
{
    public UIScrollView ScrollView;
    public Transform ListRoot;

    private List<SignInIconItem> mItems = new List<SignInIconItem>();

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
        cs_osa_info_base_panel osaBase = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.activity_cumulative_login_days);
        if (osaBase == null)
        {
            osaBase = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.activity_continuous_login_days);
        }
        if (osaBase == null)
        {
            ClearItems();
            return;
        }

        int count = osaBase.OsaInfoBase.pReward.Length;
        if (mItems.Count != count)
        {
            ClearItems();
            Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Shop/", "SignInIconItem");
            for (int i = 0; i < count; i++)
            {
                GameObject obj = Instantiate(prefab) as GameObject;
                obj.name = "SignInIconItem" + i;
                obj.transform.parent = ListRoot;
                obj.transform.localPosition = new Vector3(i * 140, 0);
                obj.transform.localScale = Vector3.one;
                SignInIconItem item = obj.GetComponent<SignInIconItem>();
                item.Init(osaBase, i, ScrollView);
                mItems.Add(item);
            }
        }
        else
        {
            for (int i = 0; i < mItems.Count; i++)
            {
                mItems[i].ItemUpdate(osaBase);
            }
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
