using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 助战好友("fight_comrade"): 开战前列出可邀请的好友(cs_fight_friend_panel), 每人一个DragCameraItem,
/// 点邀请即带着他开战(DragCameraItem.InviteFightClick); 好友列表更新时刷新
/// </summary>
public class FightComradePanel : GamePanel
{
    private const int OBJ_LIST_INTERVAL = 325;

    public UIViewport Viewport;
    public Transform ListRoot;

    private List<DragCameraItem> mItems = new List<DragCameraItem>();

    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.FightComradeUpdate, OnFightComradeUpdate);
        Viewport.sourceCamera = GameUI.UICamera;
        Viewport.enabled = true;
    }

    protected override void OnShowPanel()
    {
        OnFightComradeUpdate();
    }

    protected override void OnDestroyPanel()
    {
        ClearItems();
    }

    private void OnFightComradeUpdate()
    {
        cs_fight_friend_panel friends = Game.PlayerData.GetFightFriendPanel();
        if (mItems.Count != friends.i32Num)
        {
            ClearItems();
            Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "DragCameraItem");
            float viewSize = Viewport.bottomRight.localPosition.x - Viewport.topLeft.localPosition.x;
            for (int i = 0; i < friends.i32Num; i++)
            {
                GameObject obj = Instantiate(prefab) as GameObject;
                obj.name = "FightComrade" + i;
                obj.transform.parent = ListRoot;
                obj.transform.localPosition = new Vector3(i * OBJ_LIST_INTERVAL, 0);
                obj.transform.localScale = Vector3.one;
                obj.GetComponent<UIDragCamera>().draggableCamera = (friends.i32Num > viewSize / OBJ_LIST_INTERVAL) ? Viewport.GetComponent<UIDraggableCamera>() : null;
                DragCameraItem item = obj.GetComponent<DragCameraItem>();
                item.FightComradeInit(i);
                mItems.Add(item);
            }
        }
        else
        {
            for (int i = 0; i < mItems.Count; i++)
            {
                mItems[i].FightComradeUpdate(i);
            }
        }
    }

    private void ClearItems()
    {
        for (int i = 0; i < mItems.Count; i++)
        {
            mItems[i].Remove();
            GameUITool.Destroy(mItems[i].gameObject);
        }
        mItems.Clear();
    }

    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
}
