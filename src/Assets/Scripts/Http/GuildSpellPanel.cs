/*
 * Shows the player's guild contribution points and a horizontal row of guild spell items under
 * ListRoot. The row is refreshed whenever role attributes, guild info or spell levels change.
 * OnShowPanel pulls both attribute and guild data, and the guild handler chains into the spell
 * handler, so one call refreshes the whole view. Building the row also scrolls it toward the first
 * spell that can still be raised.
 */
using System;
using UnityEngine;

public class GuildSpellPanel : GamePanel
{
    public UILabel GuildSpellPoint;
    public Transform ListRoot;

    private float mViewSize;

    protected override void OnCreatePanel()
    {
        this.RegisterEvent(GameEvent.ROLE_ATTR, OnPlayerAttrUpdate);
        this.RegisterEvent(GameEvent.UNION_INFO,OnGuildInfoUpdate);
        this.RegisterEvent(GameEvent.GuildSpellUpdate, OnGuildSpellUpdate);
        // The scroll view's visible width is cached once so CreateSpellItem can work out how many
        // 268-wide cells fit and where scrolling must stop.
        this.mViewSize = ListRoot.parent.GetComponent<UIPanel>().width;
	}

    protected override void OnDestroyPanel()
    {
        GameUITool.DestroyChildren(ListRoot);
    }

    protected override void OnShowPanel()
    {
        OnPlayerAttrUpdate();
        OnGuildInfoUpdate();
    }

    private void OnPlayerAttrUpdate()
    {
        GuildSpellPoint.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.Guild_my_contribution, Game.PlayerData.m_i32GuildSpellPoint.ToString());
    }

    private void OnGuildInfoUpdate()
    {
        if(string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))//无公会
        {
            GameUI.CloseCurrent();
        }

        OnGuildSpellUpdate();
    }

    private void OnGuildSpellUpdate()
    {
        // Without level data there is nothing to build, so nothing is built or refreshed.
        if (Game.PlayerData.GuildSpellLevels == null)
        {
            return;
        }

        // Builds the row when it is empty and rebuilds it when the spell count no longer matches
        // the child count. Otherwise it refreshes each existing item in place.
        if (ListRoot.childCount == 0)
        {
            CreateSpellItem();
        }
        else if (ListRoot.childCount != Game.PlayerData.GuildSpellLevels.Length)
        {
            GameUITool.DestroyChildren(ListRoot);
            CreateSpellItem();
        }
        else
        {
            for (int i = 0; i < ListRoot.childCount; i++)
            {
                ListRoot.GetChild(i).GetComponent<GuildSpellItem>().GuildSpellItemUpdate();
            }
        }
    }

    private void CreateSpellItem()
    {
        int autoIndex = -1;//自动滚动到第一个建议公会技能

        int count = Game.PlayerData.GuildSpellLevels.Length;
        UnityEngine.Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Guild/", "GuildSpellItem");

        for (int i = 0; i < count; i++)
        {
            GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
            obj.transform.parent = ListRoot;
            obj.transform.localPosition = new Vector3(-328 + i * 268, 0);
            obj.transform.localScale = UnityEngine.Vector3.one;

            obj.GetComponent<UIDragScrollView>().scrollView = ListRoot.parent.GetComponent<UIScrollView>();

            GuildSpellItem item = obj.GetComponent<GuildSpellItem>();
            item.Init(i);

            // The first spell whose guild level requirement is met and whose level is below its
            // max becomes the scroll target.
            if (autoIndex == -1 && dbc.m_TableUnion.m_pSkills[i].m_i32NeedGuildLevel <= Game.PlayerData.m_UnionInfo.i32Level && Game.PlayerData.GuildSpellLevels[i] < dbc.m_TableUnion.m_pSkills[i].m_i32MaxLevel)
            {
                autoIndex = i;
            }
        }

        // Stepping back one keeps the previous spell visible at the left edge. A target of 0 or 1,
        // or none found (-1), ends at or below 0 and leaves the row unscrolled. Example: target 3
        // becomes 2; with an 804-wide view 3 cells fit, so with 8 spells 2 < 5 and ListRoot moves
        // to x = -536.
        autoIndex--;
        if (autoIndex > 0)
        {
            if (autoIndex < count - Mathf.FloorToInt(mViewSize / 268))
            {
                ListRoot.localPosition = new Vector3(-autoIndex * 268, 0);
            }
            else
            {
                // Near the end, the row is clamped so its last cell lines up with the view's right
                // edge instead of showing empty space.
                ListRoot.localPosition = new Vector3(-(count * 268 - mViewSize), 0);
            }
        }
    }

    public void GotoDonateClick()
    {
        GameUI.OpenPanel("guild_info");
    }
}
