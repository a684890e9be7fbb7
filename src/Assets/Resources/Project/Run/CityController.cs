/*
 * Runs the main city scene: it lays out the city's button bars, turns channel-specific invite
 * buttons on or off, and replays pending UI (jump lists, maps, defeat guides, login popups,
 * activity notices) when the city is entered. When a main-quest progress change unlocks a
 * function, it shows an unlock panel; clicking it may first expand the bottom-right bars, then
 * flies the function's icon toward its bar, retargeting the tween every frame while the bar moves.
 * The function is then added to the bar, or a small function's icon shrinks away. The file also
 * routes city button clicks to panels, scene loads or network requests, and keeps the zero-revenue
 * countdown and the newbie guide running through OnStart, OnUpdate and OnQuit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using TcpProto;

public class CityController : SceneController
{
	/// <summary>
	/// Duration of the small-function icon's flight in SmallFunctionOpen; FunctionOpen sets its own
	/// duration of 1.1 seconds.
	/// </summary>
	public const float FunctionMoveTime = 0.8f;
    public const float FunctionBarMoveTime = 0.3f;
	
	public Camera UICamera;
	public Transform PanelRoot;
	
	/// <summary>
	/// Bars the city buttons live in. OnStart fills them, changeSwitch shows or hides the bottom
	/// ones, and their barId values are matched against a function's layoutId to choose where a new
	/// icon flies and lands.
	/// </summary>
	public CityBottomLeftH bottomLeftH;
	public CityBottomRightH bottomRightH;
	public CityBottomRightV bottomRightV;
	public CityTopLeftV topLeftV;
	public CityTopRightH topRightH;
	public CityTopRightV topRightV;
	
	public UISprite bottomRightBtn;
	
	/// <summary>
	/// Scene-assigned objects; the invite and membership buttons are toggled by channel in OnStart,
	/// and m_kBtnPanel's TweenPosition is played forward or in reverse by changeSwitch.
	/// </summary>
	public GameObject _channelMenuPanel;
	public GameObject m_kBtnPanel;
    public GameObject InviteQQFriendBtn;
    public UISprite InviteBtnIcon;
    public UILabel InviteTpyeLable;
    public GameObject BtnQQMemPrerogative;
    public GameObject PayBtn;
    /// <summary>
    /// Label showing the zero-revenue time left; its parent object is what gets shown or hidden.
    /// </summary>
    public UILabel ZeroRevenueCountdown;
    public UISprite AlertTip;
	
	//role
    public Transform     mModelRoot;
	//ui
	public GameObject     mCityMainUIPanel;
	
	/// <summary>
	/// Icon instantiated by FunctionOpen; OpenNewFunction later hands it over to the target bar.
	/// </summary>
	private GameObject      m_kFunctionObj;
    private GameObject      m_kSmallFunctionObj;
	/// <summary>
	/// Non-null only while a new icon flies toward a bottom-right bar; OnUpdate resets its target
	/// every frame because that bar is still animating as it expands.
	/// </summary>
	private TweenPosition   mFunTweenPos;
    private TweenPosition   mSubFunTweenPos;
	/// <summary>
	/// Set before changeSwitch(true) to delay FunctionOpen or SmallFunctionOpen until the switch
	/// tween ends; BtnSwitcherTweenFinish consumes and clears them.
	/// </summary>
	private bool            m_bOpenFunBtn;
    private bool            m_bOpenSmallFunBtn;
	/// <summary>
	/// Function unlocked by the latest main-quest progress, set in OnQuestUpdate and read by the
	/// open, move and add steps.
	/// </summary>
	private cs_city_function_base       m_kNewFunction;
    private cs_city_function_base       m_kNewSmallFunction;
    private cs_city_small_function_base m_kSmallFunctionBase;

    #region 免费领取  #zero revenue#

    /// <summary>
    /// Popup opened by ZeroRevenueClick; OnUpdate rewrites its text each frame, and it is set back
    /// to null when the popup closes or is removed.
    /// </summary>
    PopupPanel ZeroRevenuePopupPanel;
    /// <summary>
    /// Seconds-style value left before the zero-revenue expiry, never below 0; computed in OnUpdate
    /// and also used for the popup's first text.
    /// </summary>
    int Countdown;

#endregion

    #region 新手指引 #new handbook#

    NewbieGuide mNewbieGuide;

#endregion
	
	protected override void OnAwake()
	{
        // Publishes the scene's model root and main UI panel through LevelData; OnPanelCoverCity
        // and OnReturn2City toggle the panel through LevelData rather than the field.
        LevelData.CityModelRoot    = mModelRoot;
		LevelData.CityMainUIPanel = mCityMainUIPanel;

        Game.CSStart.m_csPlayer.SetDefaultReconnectHandler(null);

        #region 新手指引 // 1更新 #new handbook#
        UI.CreatePromptUIRoot();
        #endregion
	}

    /// <summary>
    /// Picks the value passed to GameUI.Init from the device memory level: level 1 gives 92160,
    /// level 2 gives 143360, level 3 gives 189440, and any other level gives 0.
    /// </summary>
    private int GetMemoryUseThreshold()
    {
        switch (cs_start.m_deviceBaseInfo.memoryLevel)
        {
            case 1:
                return 90 * 1024;
            case 2:
                return 140 * 1024;
            case 3:
                return 185 * 1024;
            default:
                break;
        }
        return 0;
    }
	
    protected override void OnStart()
    {
        // GameUI must be set up before anything below opens panels.
        GameUI.Init(UICamera, PanelRoot, GetMemoryUseThreshold());
        Game.CSStart.loginStep = LOGIN_STEP.IN_GAME;

        // Handlers registered here are driven by game events; the city hides its main UI while a
        // full panel covers it and restores it when that panel closes.
        RegisterEvent<string>(GameEvent.CoverSceneWhenOpenPanel, OnPanelCoverCity);
        RegisterEvent<string>(GameEvent.Return2SceneWhenClosePanel, OnReturn2City);
        RegisterEvent(GameEvent.OperateGuideTip, OnOperateGuideTipUpdate);
        RegisterEvent(GameEvent.OTHER_ROLE_INFO, OnShowPlayerDetail);

        RegisterEvent<int>(GameEvent.GET_NEW_FASHION, GetNewFashion);
        RegisterEvent<cs_city_function_base>(GameEvent.MAIN_CITY_CLICK_EVENT, ClickEvent);
        RegisterEvent<ZM_TASK_TYPE>(GameEvent.TaskUpdate, OnQuestUpdate);
        RegisterEvent(GameEvent.ZeroRevenueNotify, OnZeroRevenueUpdate);
        RegisterEvent(GameEvent.BattleDemonGodStart, OnDemonGodStart);
        RegisterEvent(GameEvent.ROLE_COMBATPOWER_CHANGE, OnCombatPowerUpdate);
        RegisterEvent(GameEvent.OsaNoticeUpdate, OnCheckOsaNotice);

        bottomLeftH.ButtonsUpdate();
        bottomRightH.ButtonsUpdate();
        bottomRightV.ButtonsUpdate();

        topLeftV.Create();
        topRightH.OnButtonsUpdate();
        topRightV.ButtonsUpdate();

        // The city always starts with the bottom-right bars collapsed, whatever state was stored
        // before.
        changeSwitch(false);
        
        PlatformManager.OnLevelStart(this);

        #region 免费领取   #zero revenue#

        // The countdown is shown only when zero-revenue info exists with a nonzero expiry;
        // OnZeroRevenueUpdate keeps this in step later.
        ZeroRevenueCountdown.transform.parent.gameObject.SetActive(Game.PlayerData.ZeroRevenueInfo != null && Game.PlayerData.ZeroRevenueInfo.ExpireTime != 0);

        #endregion

        // Review builds hide both social buttons. Otherwise the channel and, for msdk, the device
        // and login type decide: msdk on a non-Android device hides both, a QQ login shows both, a
        // WX login shows only the invite button, and other logins hide both.
        if (config.examine_version)
        {
            InviteQQFriendBtn.SetActive(false);
            BtnQQMemPrerogative.SetActive(false);
        }
        else
        {
            switch (config.channel)
            {
                case CHANNEL_TYPES.msdk:
                    if (config.device != DEVICE_TYPES.android)
                    {
                        InviteQQFriendBtn.SetActive(false);
                        BtnQQMemPrerogative.SetActive(false);
                        break;
                    }

                    if (Game.CSStart.MsdkLoginType == MSDK_LOGIN_TYPE.QQ)
                    {
                        InviteTpyeLable.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CityController_invite_QQ_friend);
                        InviteBtnIcon.spriteName = "module_menu_qq";
                        InviteQQFriendBtn.SetActive(true);
                        BtnQQMemPrerogative.SetActive(true);
                    }
                    else if (Game.CSStart.MsdkLoginType == MSDK_LOGIN_TYPE.WX)
                    {
                        InviteTpyeLable.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CityController_invite_wx_friend);
                        InviteBtnIcon.spriteName = "module_menu_wx";
                        InviteQQFriendBtn.SetActive(true);
                        BtnQQMemPrerogative.SetActive(false);
                    }
                    else
                    {
                        InviteQQFriendBtn.SetActive(false);
                        BtnQQMemPrerogative.SetActive(false);
                    }
                    break;
                case CHANNEL_TYPES.zalmevia:
                    InviteTpyeLable.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CityController_invite_wx_friend);
                    InviteBtnIcon.spriteName = "module_menu_wx";
                    InviteQQFriendBtn.SetActive(true);
                    BtnQQMemPrerogative.SetActive(false);
                    break;
                case CHANNEL_TYPES.taiwan:
                    InviteTpyeLable.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CityController_invite_wx_friend);
                    InviteBtnIcon.spriteName = "module_menu_wx";
                    InviteQQFriendBtn.SetActive(true);
                    BtnQQMemPrerogative.SetActive(false);
                    break;
                default:
                    InviteQQFriendBtn.SetActive(false);
                    BtnQQMemPrerogative.SetActive(false);
                    break;
            }
        }

        #region 新手指引 // 2 绘制创建 #new handbook#
        // The guide attaches to the prompt UI object when there is one and otherwise to the object
        // found at "PromptUIRoot/PromptCamera"; Start, Update and End are called from OnStart,
        // OnUpdate and OnQuit.
        if (UI.PromptUI == null)
        {
            mNewbieGuide = new NewbieGuide(UICamera, GameObject.Find("PromptUIRoot/PromptCamera"));
        }
        else
        {
            mNewbieGuide = new NewbieGuide(UICamera, UI.PromptUI.gameObject);
        }
        mNewbieGuide.Start();
        #endregion

        PublicTipPanel.power = Game.PlayerData.GetRoleCombatPower();
        PublicTipPanel.nowMoney = (int)Game.PlayerData.m_u32Money;

        // When a saved panel stack is being restored, the pending map is dropped so CheckEnterCity
        // does not open a map over the restored panels; this must run before CheckEnterCity.
        if (OpenFunctionJumplist())
        {
            Game.PlayerData.State.OpenMap = null;
        }

        CheckEnterCity();
        OnOperateGuideTipUpdate();

        // Only the ngame channel queries its store inventory when the city starts, keyed by server
        // id, uid and current role id.
        switch (config.channel)
        {
            case CHANNEL_TYPES.ngame:
                NGameSDKProxy.NGameQueryInventory(
                    Game.CSStart.m_serverId.ToString(),
                    Game.CSStart.m_uid,
                    Game.CSStart.m_currentRoleId.ToString()
                );
            break;
        }

    }
	
    protected override void OnUpdate()
    {
        // Keeps in-flight icon tweens aimed at the moving bottom-right bars; the references are
        // cleared before the function data they read is released.
        if (mFunTweenPos != null)
        {
            mFunTweenPos.to = FunctionMoveDest();
        }
        if (mSubFunTweenPos != null)
        {
            mSubFunTweenPos.to = SmallFunctionMoveDest();
        }

        #region 免费领取    #zero revenue#

        if (Game.PlayerData == null)
        {
            Debuger.LogError("City::OnUpdate, player data is null");
        }
        // Countdown is expiry minus server time, clamped at 0: with an expiry of 1000 and a server
        // time of 940 it is 60; with a server time of 1100 it gives -100, which becomes 0.
        if (Game.PlayerData.ZeroRevenueInfo != null && Game.PlayerData.ZeroRevenueInfo.ExpireTime > 0)
        {
            Countdown = (int)(Game.PlayerData.ZeroRevenueInfo.ExpireTime - Game.PlayerData.GetServerUtc());
            Countdown = Mathf.Max(0, Countdown);

            if (ZeroRevenuePopupPanel != null)
            {
                ZeroRevenuePopupPanel.m_kContent.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.CityController_zero_earnings, ConvertString.TotalTimeString(Countdown));
            }
            ZeroRevenueCountdown.text = ConvertString.TotalTimeString(Countdown);
        }
        #endregion

        #region 新手指引 // 3 更新 #new handbook#
        mNewbieGuide.Update();
        #endregion
    }
    
    protected override void OnQuit()
    {
        #region 新手指引 // 4 退出 #new handbook#

        // Ends the guide, clears the reconnect handler, ends the platform level, then releases
        // this scene's temporary icons and popup through Remove.
        mNewbieGuide.End();

        #endregion

        Game.CSStart.m_csPlayer.m_ReconnecHandler = null;
        PlatformManager.OnLevelEnd();
        Remove();
    }

    #region  魔神开始处理 #demongod# 
    private void OnDemonGodStart()
    {
        //请求魔神信息
        Game.NetworkRequest.RequestBattleEvil();
    }
    #endregion

    private void OnPanelCoverCity(string panelOpened)
    {
        LevelData.CityMainUIPanel.SetActive(false);
    }

    /// <summary>
    /// Returning to the city also collapses the bottom-right bars; if the closed panel was the jump
    /// list's target, the saved panel stack is reopened.
    /// </summary>
    private void OnReturn2City(string panelClosed)
    {
        LevelData.CityMainUIPanel.SetActive(true);
        UnexpandSwitchBtn();
        if (UI.Data.JumplistTargetPanel == panelClosed)
        {
            OpenFunctionJumplist();
        }
    }
	
    #region 指引提示 // 说明 #guide tip#
    void OnOperateGuideTipUpdate()
    {
        // The alert tip on the expand button is hidden while the bars are expanded; otherwise
        // OperateGuideTip decides.
        if (Game.PlayerData.m_CityData.BottomRightOpen) //// 已展开，就去掉指引 #guide tip#
        {
            GameUITool.SetActive(AlertTip, false);
        }
        else
        {
            bool show = OperateGuideTip.ExpandBtnTip();
            GameUITool.SetActive(AlertTip, show);            
        }
    }
    #endregion

    void OnShowPlayerDetail()
    {
        GameUI.OpenPanel("player_detail");
    }

    /// <summary>
    /// Runs once from OnStart after the stored state is read. For normal and elite battles it
    /// reopens the saved map with -1, -1 and clears it. If no defeat guide opened and a fight
    /// comrade who is not yet a friend (index below 0) is named, it offers to add them. The comrade
    /// name is cleared in every normal or elite case.
    /// </summary>
    void CheckEnterCity()
    {
        switch (Game.Battle.type)
        {
            case ZM_FIGHT_DATA_TYPE.NORMAL:
            case ZM_FIGHT_DATA_TYPE.ELITE:

                string openMap = Game.PlayerData.State.OpenMap;
                if (!string.IsNullOrEmpty(openMap))
                {
                    GameUI.OpenPanel<int, int>(openMap, -1, -1);
                    Game.PlayerData.State.OpenMap = null;
                }

                // ShowDefeatedGuide is evaluated first, so it runs and consumes its state whether
                // or not a comrade name is set.
                if (!ShowDefeatedGuide() && !string.IsNullOrEmpty(BattleDataInfo.FightComradeName))
                {
                    if (Game.PlayerData.GetFriendPanel().FriendIndex(BattleDataInfo.FightComradeName) < 0)
                    {
                        UI.PromptUI.ShowPopup(RewardPopupType.AddFightComrade, BattleDataInfo.FightComradeName);
                    }
                }
                BattleDataInfo.FightComradeName = null;
                break;
            default:
                ShowDefeatedGuide();
                break;
        }

        if (Game.PlayerData.State.IsDemonInviteFriend)
        {
            Game.PlayerData.State.IsDemonInviteFriend = false;
            GameUI.OpenPanel("demon_invite_friend");
        }

        // Login notices take priority; the daily reward popup shows only when there are no
        // notices. Activity notices are checked in either case.
        if (Game.PlayerData.m_kLoginNotices != null && Game.PlayerData.m_kLoginNotices.Length > 0)
        {
            UI.PromptUI.ShowPopupPanel(PopupType.LOGIN_NOTIFY);
        }
        else if (Game.PlayerData.m_iDailyLoginReward > 0)
        {
            UI.PromptUI.ShowPopupPanel(PopupType.LOGIN_DAILY_RMB);
        }
        OnCheckOsaNotice();
    }

    /// <summary>
    /// DefeatedGuideType.TOTAL means no pending guide. The stored value is reset to TOTAL before
    /// its panel opens, so each guide shows once. It returns true only when the index is within
    /// DefeatedGuidePanelNames and that entry is non-empty, which opens the panel.
    /// </summary>
    bool ShowDefeatedGuide()
    {
        if (Game.PlayerData.State.DefeatedGuide != DefeatedGuideType.TOTAL)
        {
            int guideType = (int)Game.PlayerData.State.DefeatedGuide;
            Game.PlayerData.State.DefeatedGuide = DefeatedGuideType.TOTAL;

            if (guideType < GameUITool.DefeatedGuidePanelNames.Length)
            {
                if (!string.IsNullOrEmpty(GameUITool.DefeatedGuidePanelNames[guideType]))
                {
                    GameUI.OpenPanel(GameUITool.DefeatedGuidePanelNames[guideType]);
                    return true;
                }
            }
        }

        return false;
    }
	
    void GetNewFashion(int index)
    {
        // All panels are closed first so the fashion panel opens alone, with the new item's index
        // and true.
        GameUI.CloseAll();
        GameUI.OpenPanel<int, bool>("fashion", index, true);
    }

    void OnQuestUpdate(ZM_TASK_TYPE questType)
    {
        if (questType != ZM_TASK_TYPE.MAIN)
        {
            return;
        }

        // Acts only when main-quest progress differs from the last value seen, so repeated updates
        // at the same progress do nothing. A full function unlocked at this progress wins; a small
        // function is looked up only when there is none. Either way the same unlock panel prefab
        // is spawned with the matching click callback.
        if (Game.PlayerData.m_CityData.lastMainTaskProgress != Game.PlayerData.m_i32MainTaskProgress)
        {
            Game.PlayerData.m_CityData.lastMainTaskProgress = Game.PlayerData.m_i32MainTaskProgress;

            m_kNewFunction = dbc.m_CityTabel.GetFunctionByProgress(Game.PlayerData.m_i32MainTaskProgress);
            if (m_kNewFunction != null)
            {
                GameObject pPrefab = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/UIPrefabs/CityUI/Anchors/", "OpenNewFunctionPanel")) as GameObject;
                pPrefab.transform.parent = GameUI.PanelRoot;
                pPrefab.transform.localScale = Vector3.one;
                pPrefab.transform.localPosition = Vector3.zero;
                pPrefab.GetComponent<NewFunctionOpenPanel>().Create(m_kNewFunction, OpenNewFunctionClick);
            }
            else
            {
                m_kSmallFunctionBase = dbc.m_CityTabel.GetSmallFunctionByProgress(Game.PlayerData.m_i32MainTaskProgress);
                if (m_kSmallFunctionBase != null)
                {
                    GameObject pPrefab = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/UIPrefabs/CityUI/Anchors/", "OpenNewFunctionPanel")) as GameObject;
                    pPrefab.transform.parent = GameUI.PanelRoot;
                    pPrefab.transform.localScale = Vector3.one;
                    pPrefab.transform.localPosition = Vector3.zero;
                    pPrefab.GetComponent<NewFunctionOpenPanel>().Create(m_kSmallFunctionBase, OpenSmallFunctionClick);
                }
            }
        }
    }

    #region #zero revenue#
    void OnZeroRevenueUpdate()
    {
        // A null info or a zero expiry means the offer is over: any open popup is removed and the
        // countdown is hidden.
        if (Game.PlayerData.ZeroRevenueInfo == null || Game.PlayerData.ZeroRevenueInfo.ExpireTime == 0)
        {
            if (ZeroRevenuePopupPanel != null)
            {
                UI.PromptUI.RemovePopupPanel(ZeroRevenuePopupPanel);
                ZeroRevenuePopupPanel = null;
            }
            ZeroRevenueCountdown.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            ZeroRevenueCountdown.transform.parent.gameObject.SetActive(true);
        }
    }
    #endregion

    void OnCombatPowerUpdate()
    {
        PublicTipPanel.tipPowerChange();
    }

    /// <summary>
    /// Walks activity ids from activity_first_top_up up to, but not including, end. It skips
    /// activity_first_top_up itself and the two listed ranges. The first enabled entry that still
    /// needs a notice and has a notice image starts a download, and the method returns, so at most
    /// one notice is fetched per call.
    /// </summary>
    void OnCheckOsaNotice()
    {
        int type = (int)BigOsaID.activity_first_top_up;
        for (; type < (int)BigOsaID.end; type++)
        {
            if (type == (int)BigOsaID.activity_first_top_up
                || (type >= (int)BigOsaID.activity_god_bless && type <= (int)BigOsaID.activity_sit_lottery)
                || (type >= (int)BigOsaID.activity_item_progress_down && type <= (int)BigOsaID.activity_item_progress_right_now))
            {
                continue;
            }

            List<cs_osa_info_base_panel> bases;
            if (Game.PlayerData.GameOsaInfos.TryGetValue((uint)type, out bases))
            {
                for (int i = 0; i < bases.Count; i++)
                {
                    if (bases[i] == null || !bases[i].OsaEnabled() || !bases[i].IsNeedNotice)
                        continue;

                    string imagePath = dbc.m_Table.GetWeekOsaNoticeImage(bases[i].OsaInfoBase.MainActivity);
                    if (string.IsNullOrEmpty(imagePath))
                    {
                        continue;
                    }

                    uint osaID = bases[i].OsaInfoBase.m_u32OsaID;

                    if (osaID == (uint)BigOsaID.activity_seven_day_login_reward)
                    {
                        // The cast applies before the division, so this counts whole days left:
                        // with 3.5 days left, (int) gives 302400, divided by 86400 is 3, and the
                        // reward image is day 4. The result is clamped to 1–7.
                        int CurReward = 7 - (int)(bases[i].OsaInfoBase.m_u32TimeEnd - Game.PlayerData.GetServerUtc()) / 86400;

                        if (CurReward < 1)
                            CurReward = 1;
                        else if (CurReward > 7)
                            CurReward = 7;

                        imagePath += CurReward + ".jpg";
                    }
                    
                    // The relative image path goes under "/files/", below either the asset bundle
                    // path or the streaming assets path, with the URL header that
                    // VersionVerifyConfig gives for that root.
                    imagePath = "/files/" + imagePath;

                    if (config.use_asset_bundle)
                    {
                        imagePath = VersionVerifyConfig.GetURLHeader(config.asset_bundle_path) + config.asset_bundle_path + imagePath;
                    }
                    else
                    {
                        imagePath = VersionVerifyConfig.GetURLHeader(Application.streamingAssetsPath) + Application.streamingAssetsPath + imagePath;
                    }

                    StartCoroutine(DownloadImage(bases[i], imagePath));
                    return;
                }
            }
        }
    }

    /// <summary>
    /// On success the downloaded texture is shown in the "activity_notice" panel. On failure the
    /// entry's IsNeedNotice is cleared and the scan is run again, so the next candidate is tried
    /// and the failed one is not retried.
    /// </summary>
    IEnumerator DownloadImage(cs_osa_info_base_panel osaBase, string filePath)
    {
        WWW www = new WWW(filePath);
        yield return www;
        if (www.error == null)
        {
            GameUI.OpenPanel<cs_osa_info_base_panel, Texture2D>("activity_notice", osaBase, www.texture);
        }
        else
        {
            Debuger.LogWarning(www.error);
            osaBase.IsNeedNotice = false;
            OnCheckOsaNotice();
        }
    }

    /// <summary>
    /// Callback of the unlock panel for a small function. If the bottom-right bars are collapsed
    /// and the function belongs to one of them, the bars are expanded first and SmallFunctionOpen
    /// is left to BtnSwitcherTweenFinish; otherwise the icon opens right away.
    /// </summary>
    void OpenSmallFunctionClick()
    {
        if (m_kSmallFunctionBase == null)
        {
            return;
        }

        m_kNewSmallFunction = dbc.m_CityTabel.GetFunctionByFunctionId((int)m_kSmallFunctionBase.flowFunctionId);

        if (!Game.PlayerData.m_CityData.BottomRightOpen)
        {
            if (m_kNewSmallFunction.layoutId == bottomRightH.barId || m_kNewSmallFunction.layoutId == bottomRightV.barId)//展开下排功能按钮
            {
                m_bOpenSmallFunBtn = true;
                changeSwitch(true);
                return;
            }
        }

        SmallFunctionOpen();
    }

    //tween结束直接调用
    public void BtnSwitcherTweenFinish()
    {
        // Each flag is cleared before its open runs, so a later switch tween does not replay the
        // animation.
        if (m_bOpenSmallFunBtn)
        {
            m_bOpenSmallFunBtn = false;
            SmallFunctionOpen();
        }
        if (m_bOpenFunBtn)
        {
            m_bOpenFunBtn = false;
            FunctionOpen();
        }
    }

    /// <summary>
    /// Flies a generic function button from the controller's origin to its bar, then shrinks and
    /// destroys it in SubFunctionTweenPosFinish; unlike FunctionOpen, the icon is not added to any
    /// bar. Any previous small icon is destroyed first.
    /// </summary>
    void SmallFunctionOpen()
    {
        GameUITool.Destroy(m_kSmallFunctionObj);

        m_kSmallFunctionObj = Instantiate(csCommon.LoadObject(
            cs_asset_bundle.m_UiBundle, "UI/UIPrefabs/CityUI/Functions/", "NormalFunctionBtn")
            ) as GameObject;
        m_kSmallFunctionObj.name = m_kNewSmallFunction.prefabName + m_kNewSmallFunction.functionId;
        // The flying copy gets no ButtonCallBack, and its own UIPanel at depth 2 sets where it
        // draws.
        Destroy(m_kSmallFunctionObj.GetComponent<ButtonCallBack>());
        UIPanel pUIPanel = m_kSmallFunctionObj.AddComponent<UIPanel>();
        pUIPanel.depth = 2;
        TweenPosition tweenPos = m_kSmallFunctionObj.GetComponent<TweenPosition>();
        tweenPos.ResetToBeginning();
        
        m_kSmallFunctionObj.transform.parent = this.transform;
        m_kSmallFunctionObj.transform.localPosition = Vector3.zero;
        m_kSmallFunctionObj.transform.localScale = Vector3.one;

        m_kSmallFunctionObj.GetComponent<FunctionBar>().Create(m_kSmallFunctionBase);

        tweenPos.from = m_kSmallFunctionObj.transform.localPosition;
        tweenPos.to = SmallFunctionMoveTo();
        tweenPos.duration = FunctionMoveTime;

        // The true argument registers the finish callback as one-shot, so a reused tween does not
        // fire it again.
        EventDelegate.Add(tweenPos.onFinished, new EventDelegate(SubFunctionTweenPosFinish), true);
        tweenPos.PlayForward();

        // Only bottom-right bars get per-frame retargeting; other bars keep the target computed
        // once by SmallFunctionMoveTo.
        if (m_kNewSmallFunction.layoutId == bottomRightH.barId || m_kNewSmallFunction.layoutId == bottomRightV.barId)
        {
            mSubFunTweenPos = tweenPos;
        }
    }
    void SubFunctionTweenPosFinish()
    {
        if (m_kSmallFunctionObj != null)
        {
            // After a 0.1 delay the icon scales to zero over 0.2 with ease-in, and then all
            // small-function state is released.
            TweenScale tweenScale = TweenScale.Begin(m_kSmallFunctionObj, 0.2f, Vector3.zero);
            tweenScale.method = UITweener.Method.EaseIn;
            tweenScale.delay = 0.1f;
            tweenScale.AddOnFinished(new EventDelegate(SmallFunctionOpenFinish));
        }
    }
    void SmallFunctionOpenFinish()
    {
        // The tween reference is cleared first so OnUpdate stops calling SmallFunctionMoveDest
        // before m_kNewSmallFunction becomes null.
        mSubFunTweenPos = null;
        GameUITool.Destroy(m_kSmallFunctionObj);
        m_kSmallFunctionObj = null;
        m_kNewSmallFunction = null;
        m_kSmallFunctionBase = null;
    }


    //这里初始化函数 区分是第几排的位置
    Vector3 SmallFunctionMoveDest()
    {
        // The layoutId is matched against each right-side bar's barId; a layout that matches none,
        // including the left bars, gives Vector3.zero.
        int index = (int)m_kNewSmallFunction.layoutId;
        if (index == bottomRightH.barId)
        {
            return bottomRightH.SubFunctionMoveDest();
        }
        if (index == bottomRightV.barId)
        {
            return bottomRightV.SubFunctionMoveDest();
        }
        if (index == topRightH.barId)
        {
            return topRightH.SubFunctionMoveDest();
        }
        if (index == topRightV.barId)
        {
            return topRightV.SubFunctionMoveDest();
        }

        return Vector3.zero;
    }

    //这里调用函数 区分是第几排的位置
    Vector3 SmallFunctionMoveTo()
    {
        // Gives the initial tween target; SmallFunctionMoveDest supplies the per-frame target
        // while a bottom-right bar is moving.
        int index = (int)m_kNewSmallFunction.layoutId;
        if (index == bottomRightH.barId)
        {
            return bottomRightH.SubFunctionMoveTo(m_kNewSmallFunction);
        }
        if (index == bottomRightV.barId)
        {
            return bottomRightV.SubFunctionMoveTo(m_kNewSmallFunction);
        }
        if (index == topRightH.barId)
        {
            return topRightH.SubFunctionMoveTo(m_kNewSmallFunction);
        }
        if (index == topRightV.barId)
        {
            return topRightV.SubFunctionMoveTo(m_kNewSmallFunction);
        }

        return Vector3.zero;
    }
    //判断 启动的顺序
    void OpenNewFunctionClick()
    {
        // Same ordering as OpenSmallFunctionClick: collapsed bars that hold this function are
        // expanded first, and FunctionOpen then runs from BtnSwitcherTweenFinish.
        if (m_kNewFunction == null)
        {
            return;
        }
        if (!Game.PlayerData.m_CityData.BottomRightOpen)
        {
            if (m_kNewFunction.layoutId == bottomRightH.barId || m_kNewFunction.layoutId == bottomRightV.barId)
            {
                m_bOpenFunBtn = true;
                changeSwitch(true);
                return;
            }
        }

        FunctionOpen();
    }

    /// <summary>
    /// Loads the function's own prefab, starts it at the local origin and tweens it over 1.1 toward
    /// its bar; OpenNewFunction runs once on finish. Any earlier icon still held in m_kFunctionObj
    /// is destroyed first.
    /// </summary>
    void FunctionOpen()
    {
        GameUITool.Destroy(m_kFunctionObj);

        m_kFunctionObj =
            Instantiate(
            csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/UIPrefabs/CityUI/Functions/", m_kNewFunction.prefabName)
            ) as GameObject;
        m_kFunctionObj.name = m_kNewFunction.prefabName + m_kNewFunction.functionId;

        TweenPosition tweenPos = m_kFunctionObj.GetComponent<TweenPosition>();
        tweenPos.ResetToBeginning();
        tweenPos.from = Vector3.zero;
        tweenPos.to = FunctionMoveTo();
        tweenPos.duration = 1.1f;

        m_kFunctionObj.transform.parent = this.transform;
        m_kFunctionObj.transform.localPosition = tweenPos.from;
        m_kFunctionObj.transform.localScale = Vector3.one;

        m_kFunctionObj.GetComponent<FunctionBar>().Create(m_kNewFunction);
        EventDelegate.Add(tweenPos.onFinished, new EventDelegate(OpenNewFunction), true);
        tweenPos.PlayForward();

        if (m_kNewFunction.layoutId == bottomRightH.barId || m_kNewFunction.layoutId == bottomRightV.barId)//仅右下按钮需要动态调位置,其他位置直接在下面调用OpenNewFunction
        {
            mFunTweenPos = tweenPos;
        }
    }
    /// <summary>
    /// Hands the icon to the bar whose barId matches the layoutId and records the function in the
    /// player's city data; the record is made even when no bar matches.
    /// </summary>
    void OpenNewFunction()
    {
        // Cleared first so OnUpdate no longer retargets a tween that has finished.
        mFunTweenPos = null;

        int index = (int)m_kNewFunction.layoutId;
        if (index == bottomRightH.barId)
        {
            bottomRightH.AddFunction(m_kFunctionObj);
        }
        else if (index == bottomRightV.barId)
        {
            bottomRightV.AddFunction(m_kFunctionObj);
        }
        else if (index == topRightH.barId)
        {
            topRightH.AddFunction(m_kFunctionObj);
        }
        else if (index == topRightV.barId)
        {
            topRightV.AddFunction(m_kFunctionObj);
        }

        Game.PlayerData.m_CityData.AddFunction(m_kNewFunction.layoutId, m_kNewFunction);
    }

    //这里初始化函数 区分是第几排的位置
    Vector3 FunctionMoveDest()
    {
        int index = (int)m_kNewFunction.layoutId;
        if (index == bottomRightH.barId)
        {
            return bottomRightH.FunctionMoveDest();
        }
        if (index == bottomRightV.barId)
        {
            return bottomRightV.FunctionMoveDest();
        }
        if (index == topRightH.barId)
        {
            return topRightH.FunctionMoveDest();
        }
        if (index == topRightV.barId)
        {
            return topRightV.FunctionMoveDest();
        }

        return Vector3.zero;
    }

    //这里调用函数 区分是第几排的位置
    Vector3 FunctionMoveTo()
    {
        int index = (int)m_kNewFunction.layoutId;
        if (index == bottomRightH.barId)
        {
            return bottomRightH.FunctionMoveTo(m_kNewFunction);
        }
        if (index == bottomRightV.barId)
        {
            return bottomRightV.FunctionMoveTo(m_kNewFunction);
        }
        if (index == topRightH.barId)
        {
            return topRightH.FunctionMoveTo(m_kNewFunction);
        }
        if (index == topRightV.barId)
        {
            return topRightV.FunctionMoveTo(m_kNewFunction);
        }

        return Vector3.zero;
    }


	/// <summary>
	/// Handles a city function button. A panel configured for the function id in the UI table wins
	/// and ends the call, so the cases below run only for ids with no configured panel. Ids not
	/// listed do nothing.
	/// </summary>
	void ClickEvent(cs_city_function_base cs)
	{
		//根据UI配置表打开相应面板
		string panelName = dbc.m_uiTable.GetPanelNameByFunction_ForDev(cs.functionId);
		if (!string.IsNullOrEmpty(panelName))
		{
			GameUI.OpenPanel(panelName);
			return;
		}

        int progress = -1;  // 为 -1表示未开启

        switch (cs.functionId)
        {
            case 4:     //竞技场
                // The function is locked when its quest progress is -1 (not opened) or above the
                // player's; only then is a tip shown instead of loading the arena scene.
                progress = dbc.m_CityTabel.GetFunctionQuestProgress(4);
                if (progress == -1 || Game.PlayerData.m_i32MainTaskProgress < progress)
                {
                    PublicTipPanel.ShowTipsInfo(Game.CSStart.GetTipsInfo(ZM_TIPS_INFO.ZMT_GNKF_jingjichang));
                    break;
                }
                Game.Battle.type = ZM_FIGHT_DATA_TYPE.ARENA_PORTAL;
                GlobalScene.StartLoad("level_PK");
                break;
            case 15:    //工会
                if (string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
                {
                    GameUI.OpenPanel("guild_list");
                }
                else 
                {
                    GameUI.OpenPanel("guild_info");
                }
                break;
            case 23:    //工会远征
                if (System.String.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
                {
                    UI.PromptUI.ShowPopupPanel(PopupType.JoinGuildGuide);
                }
                else 
                {
                    GameUI.OpenPanel("activity_guild");
                }
                break;
            case 10:    //营销活动
                // panelName is empty here because a configured panel would already have returned.
                // The first tab that qualifies opens its panel and ends the loop.
                CitySheetFormRelation pOsaRelation = dbc.m_uiTable.GetSheetFormRelation("activity_marketing");
                if (pOsaRelation != null)
                {
                    for (int i = 0; i < pOsaRelation.TabList.Count; i++)
                    {
                        switch (pOsaRelation.TabList[i].PanelName)
                        {
                            case "activity_one_top_up":
                            case "activity_consume_compensate":
                            case "activity_cumulative_online_7_days":
                            case "activity_unite_battle":
                            case "activity_glory_arena":
                            case "activity_first_week_friend_share":
                            case "activity_buy_exp_potion_compensate":
                            case "activity_vigor_compensate":
                            case "activity_promot_share":
                            case "activity_luck_material_compensate":
                            case "activity_luck_num_compensate":
                            case "activity_add_snack_times":
                            case "activity_change_area_times":
                            case "activity_rmb_donate_times":
                            case "activity_reset_elite_times":
                            case "activity_challenge_arena_times":
                            case "activity_reset_party_times":
                            case "activity_gain_specified_fashion":
                            case "activity_rob_caravan_times":
                            case "activity_assist_caravan_times":
                            case "activity_escort_caravan_times":
                            case "activity_escort_royal_caravan_times":
                            case "activity_demongod_killed_amount":
                            case "activity_purple_storm":
                            case "activity_fashion_week":
                            case "activity_exp_potion_issue":
                            case "activity_god_bless":
                            case "activity_inlay_specified_stone_amount":
                                // The tab name is parsed case-insensitively into a BigOsaID;
                                // Enum.Parse throws ArgumentException for a name with no matching
                                // member. The tab opens only if an enabled activity of that id
                                // exists.
                                if (Game.PlayerData.GetFirstEnabledOsa((BigOsaID)System.Enum.Parse(typeof(BigOsaID), pOsaRelation.TabList[i].PanelName, true)) != null)
                                {
                                    panelName = pOsaRelation.TabList[i].PanelName;
                                }
                                break;

                            case "activity_marketing_lottery":
                                progress = dbc.m_uiTable.GetTabOpenProgress("activity_marketing", "activity_marketing_lottery");
                                // The lottery tab opens once its open progress is at or below the
                                // player's main-quest progress.
                                if (progress <= Game.PlayerData.m_i32MainTaskProgress)
                                {
                                    panelName = pOsaRelation.TabList[i].PanelName;
                                }
                                break;
                        }//end of switch
                        if (!string.IsNullOrEmpty(panelName))
                        {
                            GameUI.OpenPanel(panelName);
                            break;
                        }
                    }//end of for
                }
                break;
            case 103://登场
                Game.NetworkRequest.RequestServerActivity(0, 0);
                break;
          
            //特殊功能放最下面
            case 107:   //公会战
                // An available guild-fight bonus is claimed directly; otherwise the first reward
                // of the first enabled guild-fight score activity is requested, and nothing
                // happens when it reports -1.
                if (Game.PlayerData.m_kGVGInfo.m_bBonusEnabled)
                {
                    Game.NetworkRequest.RequestGetReward(ZM_GET_REWARD_COMMAND.GUILD_FIGHT);
                }
                else
                {
                    cs_osa_info_base_panel osaBase = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.activity_guild_fight_score);
                    if (osaBase != null)
                    {
                        int firstReward = osaBase.GetFirstReward();
                        if (firstReward > -1)
                        {
                            Game.NetworkRequest.RequestServerActivity(osaBase.OsaID,
                                firstReward);
                        }
                    }
                }
                break;

            case 114:   //精力溢出
                UI.PromptUI.ShowPopup(RewardPopupType.VigorOverflowGetback);
                break;

            case 112:   //护送结算
                Game.NetworkRequest.RequestCaravanOperate(CaravanOperateCommand.ESCORT_REWARD);
                break;

            case 113:   //协助护送奖励
                Game.NetworkRequest.RequestCaravanOperate(CaravanOperateCommand.ReceiveAssistCaravanReward);
                break;

            case 110:   //月卡 
                Game.NetworkRequest.RequestGetReward(ZM_GET_REWARD_COMMAND.MONTH_CARD);
                break;

            case 111:   //返利 
                Game.NetworkRequest.RequestGetReward(ZM_GET_REWARD_COMMAND.CHARGE_BACK); 
                break;

            case 19:
                // Only members holding one of the three listed guild positions can send the join
                // request; other members get a warning, and players with no guild get nothing.
                if (!string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
                {
                    if (Game.PlayerData.m_i16UnionPosition == (short)ZM_PERMISSION_TYPE.ZMPM_GUILD_SAVEGUARD ||
                        Game.PlayerData.m_i16UnionPosition == (short)ZM_PERMISSION_TYPE.ZMPM_GUILD_LEADER ||
                        Game.PlayerData.m_i16UnionPosition == (short)ZM_PERMISSION_TYPE.ZMPM_GUILD_DEPUTY)
                    {
                        Game.NetworkRequest.RequestGVGInfoOperate(GVG_CHECK_INFO_COMMAND.GVG_JOIN);
                    }
                    else
                    {
                        UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.gvg_join_condition));
                    }
                }
                break;

            case 35:    //护送传送点
                // Caravan state, the scene record point and the last caravan detail are cleared
                // before the caravan level loads with the portal battle type.
                Game.PlayerData.ClearCaravanInfos();
                Game.PlayerData.SceneRecordPoint = null;
                Game.PlayerData.m_kCaravanOperateAnswer.m_kCaravanDetail = null;
                Game.Battle.type = ZM_FIGHT_DATA_TYPE.CARAVAN_PORTAL;
                GlobalScene.StartLoad(Game.PlayerData.m_csServerConfig.m_szCaravanLevelName);
                break;
        }
    }

    /// <summary>
    /// Stores the expanded state in the player's city data, then plays the switch button's
    /// rotation, shows or hides the bars and moves the button panel in the matching direction.
    /// Expanding shows both bottom-right bars and hides the bottom-left one; collapsing does the
    /// reverse.
    /// </summary>
    void changeSwitch(bool bOpen)
    {
        Game.PlayerData.m_CityData.BottomRightOpen = bOpen;

        if (Game.PlayerData.m_CityData.BottomRightOpen)
        {
            bottomRightBtn.GetComponent<TweenRotation>().PlayReverse();
            bottomRightH.Show();
            bottomRightV.Show();
            bottomLeftH.Hide();
            m_kBtnPanel.GetComponent<TweenPosition>().PlayForward();
        }
        else
        {
             bottomRightBtn.GetComponent<TweenRotation>().PlayForward();
             bottomRightH.Hide();
            bottomRightV.Hide();
            bottomLeftH.Show();
            m_kBtnPanel.GetComponent<TweenPosition>().PlayReverse();
        }
    }
	
    /// <summary>
    /// Collapses only when expanded, so no reverse tweens play on bars that are already collapsed.
    /// </summary>
    void UnexpandSwitchBtn()
    {
        if (Game.PlayerData.m_CityData.BottomRightOpen)
        {
            changeSwitch(false);
        }
    }

    public void ClickSwitchBtn()
    {
        // Clicks before player data exists are ignored.
        if (Game.PlayerData != null)
        {
            changeSwitch(!Game.PlayerData.m_CityData.BottomRightOpen);
        }
    }
	
    public void SystemConfig()
    {
        GameUI.OpenPanel("system_setting");
    }

	public void VIPPrerogative()
	{
        GameUI.OpenPanel("recharge");
	}

    #region QQ分享
    /// <summary>
    /// 点击微信分享回调
    /// 
    /// MSDK接口需要
    /// </summary>
    public void OnInviteBtnClick()
    {
        // The thumbnail URL is the server config's share root, a slash, then the thumbnail path;
        // the Zalmevia and NGame share calls and the MSDK share all use it.
        string image_thumb_url = Game.PlayerData.m_csServerConfig.RelationLinkImageShareRootUrl + "/" + Game.PlayerData.m_csServerConfig.RelationLinkThumbShareUrl;
        switch (config.channel)
        {
            case CHANNEL_TYPES.zalmevia:
            ZalmeviaSDKProxy.ZalmeviaFBShare(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CityController_invite_wx_friend)
                    , Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CityController_1), Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CityController_1),
                    "https://www.facebook.com/examplegame", image_thumb_url);
                break;
            case CHANNEL_TYPES.ngame:
                
                NGameSDKProxy.NGameShare(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CityController_invite_wx_friend)
                   , Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CityController_1), Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CityController_1),
                    "https://www.facebook.com/examplegame", image_thumb_url);
                break;
            case CHANNEL_TYPES.taiwan:
                    TaiwanSDKProxy.FBInviteFriend();
                break;
            // msdk and any unlisted channel use the MSDK thumbnail share; only this path reports
            // success to the server, through SendSuccessToSrv.
            case CHANNEL_TYPES.msdk:
            default:
                string title = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CityController_invite_wx_friend);
                string desc = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CityController_1);

                MSDKProxy.ThumbShare(this, true, title, desc, image_thumb_url, SendSuccessToSrv);
                break;
         }
    }

    /// <summary>
    /// 微信或者qq分享后 发送成功计数到服务器
    /// </summary>
    /// <param name="result"></param>
    void SendSuccessToSrv(MSDKDefines.ShareResult result)
    {
        // Only a Success result is reported; other results send nothing.
        if (result == MSDKDefines.ShareResult.Success)
        {
            Game.NetworkRequest.RequestQQShareOperate(ZM_QQ_SHARE_OPERATE.ZM_QQ_SHARE_OPERATE_INVITE);
        }
    }

    public void QQMemPrerogativeClick()
    {
        GameUI.OpenPanel("qq_membership_prerogative");
    }
    #endregion

    #region 免费领取 //#zero revenue#
    public void ZeroRevenueClick()
    {
        // Opens at most one popup at a time; the close callback resets the field so a later click
        // can open it again, and OnUpdate keeps its countdown text current meanwhile.
        if (ZeroRevenuePopupPanel == null)
        {
            ZeroRevenuePopupPanel = UI.PromptUI.ShowPopupPanel(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.CityController_zero_earnings_title)
                            , Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.CityController_zero_earnings, ConvertString.TotalTimeString(Countdown))
                            , delegate() { ZeroRevenuePopupPanel = null; });
        }
    }
    #endregion

    /// <summary>
    /// Releases scene-owned temporaries: clears tween references and small-function state, destroys
    /// any flying small icon and removes the zero-revenue popup. OnQuit calls it.
    /// </summary>
    public void Remove()
    {
        mFunTweenPos = null;
        mSubFunTweenPos = null;
        m_kNewSmallFunction = null;
        m_kSmallFunctionBase = null;

        if (m_kSmallFunctionObj != null)
        {
            GameUITool.Destroy(m_kSmallFunctionObj);
            m_kSmallFunctionObj = null;
        }
        if(ZeroRevenuePopupPanel != null)
        {
            UI.PromptUI.RemovePopupPanel(ZeroRevenuePopupPanel);
            ZeroRevenuePopupPanel = null;
        }
    }

    #region 投放系统小精灵 //#target system#
    public void OnTargetSystemBtnClick()
    {
        UI.PromptUI.ShowLittleElfPanel(HELP_LittleElfType.TAGERT_SYSTEM);
    }
    #endregion

    /// <summary>
    /// Returns false when no jump list is active. Otherwise the saved stack is taken and cleared
    /// before it reopens, so OnReturn2City or a later call does not open the same stack twice.
    /// </summary>
    private bool OpenFunctionJumplist()
    {
        if (!UI.Data.IsInJumplist)
        {
            return false;
        }

        List<GameUICache.NodeData> list = UI.Data.FunctionJumplist;
        UI.Data.ClearFunctionJumplist();
        GameUI.OpenPanelStacks(list);

        return true;
    }
}
