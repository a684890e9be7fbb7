using UnityEngine;

/// <summary>
/// 角色头顶名字的界面层: 创建名字(PlayerName)/竞技场排名称号(ArenaRankTitle), 每帧按角色的屏幕位置摆放
/// </summary>
public class NameUI : MonoBehaviour
{
    const string TITLE_VIEW_PATH = "UI/Common/Element/";

    void Awake()
    {
        UI.NameUI = this;
    }

    void OnDestroy()
    {
        if (UI.NameUI == this)
        {
            UI.NameUI = null;
        }
    }

    public Transform CreatePlayerName(cs_player_name_info kPlayerName)
    {
        GameObject obj = CreateTitle("PlayerName");
        obj.GetComponent<PlayerName>().UpdateName(kPlayerName);
        return obj.transform;
    }

    public Transform CreateArenaRankTitle(cs_arena_role role)
    {
        GameObject obj = CreateTitle("ArenaRankTitle");
        obj.GetComponent<ArenaRankTitle>().Init(role);
        return obj.transform;
    }

    /// <summary>
    /// 把名字放到屏幕位置(角色头顶)上
    /// </summary>
    public void NamePositionUpdate(Transform name, Vector2 screenPos)
    {
        if (null == name)
        {
            return;
        }

        Camera uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        if (null == uiCamera)
        {
            return;
        }

        Vector3 pos = uiCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0f));
        pos.z = name.position.z;
        name.position = pos;
    }

    GameObject CreateTitle(string viewName)
    {
        GameObject obj = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, TITLE_VIEW_PATH, viewName)) as GameObject;
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        NGUITools.SetLayer(obj, gameObject.layer);
        return obj;
    }
}
