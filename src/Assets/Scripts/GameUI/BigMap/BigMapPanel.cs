using UnityEngine;

/// <summary>
/// 大地图(副本)面板: 城镇功能 "big_map" 及其页签 "big_map_normal" / "big_map_elite".
/// BigMapSystem 按关卡表和玩家进度摆出关卡点和路点, 点关卡名(LevelMsg)发 GameEvent.OpenStartFightPanel,
/// 在这里打开开始战斗面板(StartFightPanel); 扫荡的结果(GetRewardAnswer)在扫荡面板(InstanceMopUpPanel)里显示.
/// </summary>
public class BigMapPanel : GamePanel
{
    public int CampaignType;            //0 普通副本, 1 精英副本
    public BigMapSystem Map;
    public Transform ListRoot;          //关卡名字(LevelMsg)的父节点
    public Transform TopLeft;           //大地图可见范围的左上节点
    public Transform BottomRight;       //大地图可见范围的右下节点

    StartFightPanel mStartFightPanel;
    InstanceMopUpPanel mInstanceMopUp;
    int mMopUpTimes = 1;
    int mChapter = -1;                  //打开时要看的关卡, -1 不指定
    int mBarrier = -1;

    protected override void OnCreatePanel()
    {
        RegisterEvent<int, int>(GameEvent.OpenPanel, OnOpenPanel);
        RegisterEvent<int, int, int>(GameEvent.OpenStartFightPanel, OpenStartFightPanel);
        RegisterEvent<int>(GameEvent.SetMopUpTimes, OnSetMopUpTimes);
        RegisterEvent(GameEvent.GetRewardAnswer, OnGetRewardAnswer);
        RegisterEvent(GameEvent.NormalTimesUpdate, OnTimesUpdate);
        RegisterEvent(GameEvent.PurchaseAnswer, OnTimesUpdate);
    }

    protected override void OnShowPanel()
    {
        CreateMap();
    }

    protected override void OnHidePanel()
    {
        CloseStartFightPanel();
        CloseMopUpPanel();
        Map.Remove();
    }

    void OnOpenPanel(int chapter, int barrier)
    {
        mChapter = chapter;
        mBarrier = barrier;
    }

    void CreateMap()
    {
        Map.Create(CampaignType, ListRoot, TopLeft, BottomRight);
        if (mChapter >= 0 && mBarrier >= 0)
        {
            int index = Game.PlayerData.InstanceLevelIndex(CampaignType, mChapter, mBarrier);
            Map.MoveToLevel(CampaignType == 0 ? index - 1 : index);
            mChapter = -1;
            mBarrier = -1;
        }
    }

    // 页签: 普通副本 / 精英副本, 未开放时提示
    public void NormalClick()
    {
        SwitchTab(0, "big_map_normal");
    }

    public void EliteClick()
    {
        SwitchTab(1, "big_map_elite");
    }

    void SwitchTab(int campaignType, string tabName)
    {
        CitySheetFormTab tab = dbc.m_uiTable.GetSheetFormTab("big_map", tabName);
        if (tab != null && Game.PlayerData.m_i32MainTaskProgress < tab.OpenTaskProgress)
        {
            PublicTipPanel.ShowTipsInfo(string.IsNullOrEmpty(tab.MessageWhenNotOpen) ? Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_open) : tab.MessageWhenNotOpen);
            return;
        }
        if (campaignType == CampaignType)
        {
            return;
        }
        CloseStartFightPanel();
        CloseMopUpPanel();
        Map.Remove();
        CampaignType = campaignType;
        CreateMap();
    }

    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }

    // 关卡被点击: 开始战斗面板
    void OpenStartFightPanel(int chapter, int barrier, int instance)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        CloseStartFightPanel();
        GameObject startFightObj = Instantiate(
            csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/BigMap/", "StartFightPanel"))
            as GameObject;
        NGUITools.SetLayer(startFightObj, gameObject.layer);
        startFightObj.transform.parent = transform;
        startFightObj.transform.localPosition = Vector3.zero;
        startFightObj.transform.localScale = Vector3.one;
        mStartFightPanel = startFightObj.GetComponent<StartFightPanel>();
        mStartFightPanel.Init(chapter, barrier, instance, CloseStartFightPanel);
    }

    void CloseStartFightPanel()
    {
        if (null != mStartFightPanel)
        {
            GameUITool.Destroy(mStartFightPanel.gameObject);
            mStartFightPanel = null;
        }
    }

    void CloseMopUpPanel()
    {
        if (null != mInstanceMopUp)
        {
            GameUITool.Destroy(mInstanceMopUp.gameObject);
            mInstanceMopUp = null;
        }
    }

    // 扫荡次数(开始战斗面板的扫荡1次/5次)
    void OnSetMopUpTimes(int times)
    {
        mMopUpTimes = times;
    }

    // 扫荡结果
    void OnGetRewardAnswer()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        cs_get_reward_answer info = Game.PlayerData.m_GetRewardAnswer;
        if (info.m_i32ErrorCode != 0)
        {
            Debuger.LogWarning("BigMapPanel OnGetRewardAnswer error = " + info.m_i32ErrorCode);
            return;
        }
        if (!info.m_bMopUp)
        {
            return;
        }
        if (info.m_u32RewardType != ZM_GET_REWARD_TYPE.LEVEL_NORMAL && info.m_u32RewardType != ZM_GET_REWARD_TYPE.LEVEL_ELITE)
        {
            return;
        }

        // 扫荡后魔神降临
        if (Game.PlayerData.m_GodLevelPanel.m_blSelfGodLevel)
        {
            Game.PlayerData.State.IsDemonBefall = true;
        }
        if (null == mInstanceMopUp)
        {
            CloseStartFightPanel();

            GameObject mopUpObj = Instantiate(
                csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/BigMap/", "InstanceMopUpPanel"))
                as GameObject;
            NGUITools.SetLayer(mopUpObj, gameObject.layer);
            mopUpObj.transform.parent = transform;
            mopUpObj.transform.localPosition = Vector3.zero;
            mopUpObj.transform.localScale = Vector3.one;
            mInstanceMopUp = mopUpObj.GetComponent<InstanceMopUpPanel>();
            mInstanceMopUp.Init(mMopUpTimes, false, CloseMopUpPanel);
        }
        else
        {
            mInstanceMopUp.MopUpUpdate();
        }
    }

    // 挑战次数变了(重置/购买)
    void OnTimesUpdate()
    {
        if (null != mStartFightPanel)
        {
            mStartFightPanel.ResetTimesUpdate();
        }
        if (null != mInstanceMopUp)
        {
            mInstanceMopUp.ResetTimesUpdate();
        }
    }
}
