using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 组队副本("party_instance", 主城功能24; 组队副本邀请115也打开它; UIMain.FunctionMultiCampaign带着副本序号打开):
/// 每个组队副本一个DragScrollItem(建队/入队), 所在队伍的每个成员一个DragCameraItem(离队/请离),
/// 公会里的队长可以邀请会员(ZM_TEAM_COMMAND_TEAM_CALL_IN_GUILD: 会员的主城出现组队副本邀请115),
/// 队长在人数够时开始战斗(ZM_TEAM_COMMAND_START); 队伍列表、副本次数、队伍成员和队伍操作的回应到来时刷新
/// </summary>
public class PartyInstancePanel : GamePanel
{
    private const int INSTANCE_LIST_INTERVAL = 220;
    private const int COMRADE_LIST_INTERVAL = 325;

    public UIScrollView InstanceList;
    public Transform InstanceRoot;
    public UIViewport Viewport;
    public Transform ComradeRoot;
    public UIButton BtnStart;
    public UILabel BtnStartName;
    public UIButton BtnInvite;
    public UILabel BtnInviteName;

    private List<DragScrollItem> mInstances = new List<DragScrollItem>();
    private List<DragCameraItem> mComrades = new List<DragCameraItem>();

    protected override void OnCreatePanel()
    {
        RegisterEvent<int>(GameEvent.OpenPanel, OnOpenPanel);
        RegisterEvent(GameEvent.TEAM_LIST_INFO, OnInstancesUpdate);
        RegisterEvent(GameEvent.TEAM_CAMPAIGN_INFO, OnInstancesUpdate);
        RegisterEvent(GameEvent.TEAM_MEMBER_INFO, OnTeamMemberUpdate);
        RegisterEvent(GameEvent.TEAM_OPERATE, OnTeamOperate);
        Viewport.sourceCamera = GameUI.UICamera;
        Viewport.enabled = true;

        Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Adventure/", "DragScrollItem");
        //组队副本表的行数比表头的数量少一(cs_table_list按 m_i32Num - 1 读)
        for (int i = 0; i < dbc.m_Table.m_csTableLevelParty.m_i32Num - 1; i++)
        {
            GameObject obj = Instantiate(prefab) as GameObject;
            obj.name = "PartyInstance" + i;
            obj.transform.parent = InstanceRoot;
            obj.transform.localPosition = new Vector3(0, -i * INSTANCE_LIST_INTERVAL);
            obj.transform.localScale = Vector3.one;
            DragScrollItem item = obj.GetComponent<DragScrollItem>();
            item.PartyInstanceItemInit(i, DisenableInstanceButtons);
            mInstances.Add(item);
        }
    }

    protected override void OnShowPanel()
    {
        OnInstancesUpdate();
        OnTeamMemberUpdate();
    }

    protected override void OnDestroyPanel()
    {
        ClearComrades();
    }

    //带着副本序号打开: 列表移到这个副本
    private void OnOpenPanel(int index)
    {
        InstanceList.ResetPosition();
        InstanceList.MoveRelative(new Vector3(0, index * INSTANCE_LIST_INTERVAL));
    }

    //一个副本建队/入队时, 等回应前所有副本的按钮都不能点
    private void DisenableInstanceButtons()
    {
        for (int i = 0; i < mInstances.Count; i++)
        {
            mInstances[i].DisenableItemButton();
        }
    }

    private void OnInstancesUpdate()
    {
        for (int i = 0; i < mInstances.Count; i++)
        {
            mInstances[i].PartyInstanceItemUpdate();
        }
    }

    private void OnTeamOperate()
    {
        //已离开主城(Game.LoadScene → UI.Reset), 面板随场景销毁前不再处理队伍操作的回应
        if (UI.PromptUI == null) return;
        PublicTipPanel.PartyErrorCodeTip(Game.PlayerData.m_TeamOperateAnswer.m_i32Error);
        OnInstancesUpdate();
        OnTeamMemberUpdate();
    }

    private void OnTeamMemberUpdate()
    {
        cs_team_member_list team = Game.PlayerData.m_TeamMemberList;
        int count = team == null ? 0 : team.m_i32MemberCount;
        if (mComrades.Count != count)
        {
            ClearComrades();
            Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "DragCameraItem");
            for (int i = 0; i < count; i++)
            {
                GameObject obj = Instantiate(prefab) as GameObject;
                obj.name = "PartyComrade" + i;
                obj.transform.parent = ComradeRoot;
                obj.transform.localPosition = new Vector3(i * COMRADE_LIST_INTERVAL, 0);
                obj.transform.localScale = Vector3.one;
                DragCameraItem item = obj.GetComponent<DragCameraItem>();
                item.PartyComradeInit(i);
                mComrades.Add(item);
            }
        }
        else
        {
            for (int i = 0; i < mComrades.Count; i++)
            {
                mComrades[i].PartyComradeUpdate();
            }
        }

        //队长才能开始, 人数不够时按钮不能点
        bool leader = count > 0 && team.m_pMemberList[0].m_szName == Game.PlayerData.m_szRoleName;
        GameUITool.SetActive(BtnStart, leader);
        GameUITool.EnableButton(BtnStart, BtnStartName, leader && count >= team.m_i32MinCount);
        GameUITool.SetActive(BtnInvite, leader && !string.IsNullOrEmpty(Game.PlayerData.m_csUnionName));
        GameUITool.EnableButton(BtnInvite, BtnInviteName, leader && count < team.m_i32MaxCount);
    }

    private void ClearComrades()
    {
        for (int i = 0; i < mComrades.Count; i++)
        {
            mComrades[i].Remove();
            GameUITool.Destroy(mComrades[i].gameObject);
        }
        mComrades.Clear();
    }

    public void StartClick()
    {
        GameUITool.EnableButton(BtnStart, BtnStartName, false);
        Game.PlayerData.m_TeamOperate.m_i32CommandID = (int)ZM_TEAM_COMMAND.ZM_TEAM_COMMAND_START;
        Game.NetworkRequest.RequestTeamOperate();
    }

    public void InviteClick()
    {
        GameUITool.EnableButton(BtnInvite, BtnInviteName, false);
        Game.PlayerData.m_TeamOperate.m_i32CommandID = (int)ZM_TEAM_COMMAND.ZM_TEAM_COMMAND_TEAM_CALL_IN_GUILD;
        Game.NetworkRequest.RequestTeamOperate();
    }

    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
}
