/*
 * Runs a battle scene as a chain of procedures that the BattleController switches between:
 * fighting, fight-complete handling, waiting for revive, leaving after a win, and the final exit
 * to the city. The abstract base owns story playback. While a Story is set, Update feeds mouse
 * gestures, lets a double-click skip a skippable story, and advances the story through StoryUpdate
 * instead of calling the subclass's OnUpdate. Subclasses start stories for configured
 * battle-trigger types through BuildStory and SetStory. Their OnStoryStart and OnStoryEnd hooks
 * pause the battle and switch cameras around the story. Start must run first so that _delegates
 * and the story triggers are ready, and End runs OnEnd before UnregisterAllEvent.
 */
using System.Collections;
using UnityEngine;

public abstract class BattleProcedure : SceneProcedure
{
    protected BattleController _controller;
    protected BattleControllerDelegates _delegates;
    protected StoryEnv _storyEnv;
    protected StoryBattleTriggerMgr _storyTriggerMgr;
    protected StoryFactory _storyFactory;

    private Story _story;
    /// <summary>
    /// Set when a BOSS_DEAD story starts. StoryUpdate reads it when a story completes and then
    /// makes the delegates force-destroy the boss.
    /// </summary>
    private bool _forceDestroyBoss = false;
    /// <summary>
    /// Mask over the UI that exists only while EnableAllCamera(false) is in effect; the next
    /// EnableAllCamera call destroys it.
    /// </summary>
    private GameObject _uiMask;
    /// <summary>
    /// Gesture recognizer fed with the left mouse button state on each frame while a story plays; a
    /// DOUBLECLICK result skips the story.
    /// </summary>
    private cs_succinct_gestures m_kGestures = new cs_succinct_gestures();

    public BattleProcedure(BattleController controller, StoryEnv storyEnv, StoryBattleTriggerMgr storyTriggerMgr, StoryFactory storyFactory)
    {
        _controller = controller;
        _storyEnv = storyEnv;
        _storyTriggerMgr = storyTriggerMgr;
        _storyFactory = storyFactory;
    }

    /// <summary>
    /// Clears the story environment, then calls StoryUpdate at once. The new story has not started,
    /// so that first call only switches input to story mode, runs OnStoryStart and starts the
    /// story.
    /// </summary>
    public void SetStory(Story newStory)
    {
        _storyEnv.Clear();
        _story = newStory;
        StoryUpdate();
    }

    public void Start()
    {
        // The delegates are fetched here, before InitStoryTrigger and OnStart, because subclasses
        // such as the battle procedure use them in OnStart.
        _delegates = Game.battleControllerData.battleSceneDelegates;
        InitStoryTrigger();
        OnStart();
    }

    public void Update()
    {
        // While a story is set, the subclass OnUpdate is skipped. Procedure logic, including a
        // procedure switch made in OnUpdate, waits until the story completes or is stopped.
        if (_story != null)
        {
            // Down, held and up are checked in that order, so each frame reports at most one
            // gesture phase.
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                m_kGestures.Began();
            }
            else if (UnityEngine.Input.GetMouseButton(0))
            {
                m_kGestures.Moved();
            }
            else if (UnityEngine.Input.GetMouseButtonUp(0))
            {
                m_kGestures.Ended();
            }

            //任务已开始且可以被跳过, 且双击, 就跳过剧情
            if(_story.IsStart() && _story.CanSkip && m_kGestures.m_eGesture == GESTURES_TYPE.DOUBLECLICK)
            {
                _storyEnv.FinishStory();
            }
            StoryUpdate();
            return;
        }
        OnUpdate();
    }

    public void End()
    {
        OnEnd();
        UnregisterAllEvent();
    }

    protected Story BuildStory(STORY_BATTLE_TRIGGER_TYPES type)
    {
        // Returns null when no trigger is registered for this type or the task progress does not
        // match, so callers check for null before SetStory.
        story_battle_trigger_info info = _storyTriggerMgr.RetrieveTrigger(type);
        if (info == null)
            return null;

        // 确认战斗任务进度和剧情触发器设置的任务进度感觉
        if(info.attachTaskProcess && BattleDataInfo.battledata.m_i32NeedTaskProgress != Game.PlayerData.m_i32MainTaskProgress)
            return null;

        StoryBuilder builder = new StoryBuilder(_storyFactory, _storyEnv);
        // The trigger row's stat point and skip flag travel with the story: StoryUpdate sends the
        // stat point on completion, and Update reads CanSkip.
        return builder.Build(info.storyId, info.DataStatSetPoint, info.m_bCanSkip);
    }

    protected void EnableAllCamera(bool enable)
    {
        // On the main camera, the camera, its listener, every AudioSource on it and the audio
        // config are toggled together, so the scene goes silent during a story.
        var obj = GameObject.FindGameObjectWithTag("MainCamera");
        if (obj != null)
        {
            obj.GetComponent<Camera>().enabled = enable;
            var audioListener = obj.GetComponent<AudioListener>();
            if (audioListener != null)
            {
                audioListener.enabled = enable;
            }
			var audioSources = obj.GetComponents<AudioSource>();
			for (int i = 0; i < audioSources.Length; ++i)
			{
				audioSources[i].enabled = enable;
			}
            js_audio_config audioConfig = obj.GetComponent<js_audio_config>();
            if (null != audioConfig)
            {
                if (enable)
                {
                    audioConfig.OpenAudio();
                }
                else
                {
                    audioConfig.CloseAudio();
                }
            }
        }

        var uiCamera = GameObject.FindGameObjectWithTag("ui_camera");
        if (uiCamera != null)
        {
            // Any earlier mask is destroyed on every call, so enabling removes it and disabling
            // twice still leaves only one mask.
            if (null != _uiMask)
                Object.Destroy(_uiMask);

            if (!enable)
            {
                // The mask is placed beside the UI camera under the same parent, with zero local
                // position and unit scale.
                GameObject uiMaskPrefab = csCommon.LoadObject(cs_asset_bundle.m_StoryBundle, "prefabs/char/fight/story/", "story_ui_mask") as GameObject;
                _uiMask = Object.Instantiate(uiMaskPrefab) as GameObject;
                _uiMask.transform.parent = uiCamera.transform.parent;
                _uiMask.transform.localPosition = Vector3.zero;
                _uiMask.transform.localScale = Vector3.one;
            }

            uiCamera.GetComponent<Camera>().enabled = enable;
            var audioListener = uiCamera.GetComponent<AudioListener>();
            if (audioListener != null)
            {
                audioListener.enabled = enable;
            }
        }
    }

    protected void SetForceDestroyBoss()
    {
        _forceDestroyBoss = true;
    }

    protected void StopStory()
    {
        // Ends a story early. Unlike completion in StoryUpdate, it sends no stat point, does not
        // force-destroy the boss and does not set the input mode. It still destroys the story
        // objects and runs OnStoryEnd.
        if (_story == null)
            return;
        _story.Clear();
        _story = null;
        DestroyStoryObjects();
        OnStoryEnd();
    }

    protected abstract void OnStart();
    protected abstract void OnUpdate();
    protected abstract void OnEnd();
    protected abstract void OnStoryStart();
    protected abstract void OnStoryEnd();

    private void InitStoryTrigger()
    {
        // No trigger group is loaded when there is no battle data or its trigger id is 0.
        if (BattleDataInfo.battledata == null || BattleDataInfo.battledata.m_i32StoryTiggerID == 0)
            return;
        var group = dbc.m_storyBattleTriggerTable.GetTriggerGroup((uint)BattleDataInfo.battledata.m_i32StoryTiggerID);
        for (int i = 0; i < group.GetCount(); ++i)
        {
            var info = group.GetTriggerInfo(i);
            // 确认战斗任务和配表的剧情触发器任务是否一致
            if (info.attachTaskProcess && BattleDataInfo.battledata.m_i32NeedTaskProgress != Game.PlayerData.m_i32MainTaskProgress)
                continue;
            // A row tied to task progress is added only when the battle's required progress equals
            // the player's main task progress; any other row is always added.
            _storyTriggerMgr.AddTrigger(info);
        }
    }

    private void StoryUpdate()
    {
        // Each call does one of three things. A story that has not started is started and the call
        // returns. A running story advances one frame. A completed story runs the end sequence
        // once and clears _story.
        if(!_story.IsStart())
        {
            _delegates.SetAcceptInputMode(AcceptInputMode.Story);
            OnStoryStart();
            _story.Start();
            return;
        }

        _story.OnFrame();

        if (!_story.IsCompleted)
        {
            // While the story runs, the blank-screen objects queued for removal are destroyed each
            // frame and the list is emptied.
            DestroyStoryBlankScreen();
            return;
        }

        // 剧本完成，触发任务打点设置
        uint dataStatSetPoint = _story.DataStatSetPoint;
        if (dataStatSetPoint != 0)
        {
            Game.PlayerData.m_u32DataStatSetPoint = dataStatSetPoint;
            Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_SET_POINT);     // 发送给服务器打点
        }

        // Objects are destroyed before OnStoryEnd, which in the battle procedure turns the cameras
        // back on and resumes the battle.
        DestroyStoryObjects();
        OnStoryEnd();

        if (_forceDestroyBoss)
        {
            _delegates.ForceDestroyBoss();
        }

        // Input returns to normal and _story is cleared last, so Update calls OnUpdate again from
        // the next frame.
        _delegates.SetAcceptInputMode(AcceptInputMode.Normal);
        _story = null;
    }

    private void DestroyStoryObjects()
    {
        // Every object the story environment holds is destroyed, along with any blank screens
        // still queued, and then the environment is cleared.
        ArrayList objList = _storyEnv.RemoveAllObject();
        for (int i = 0; i < objList.Count; ++i)
        {
            GameObject go = objList[i] as GameObject;
            Object.Destroy(go);
        }

        foreach (GameObject go in _storyEnv.blankScreenRemoveList)
        {
            Object.Destroy(go);
        }

        _storyEnv.Clear();
    }

    private void DestroyStoryBlankScreen()
    {
        foreach (GameObject go in _storyEnv.blankScreenRemoveList)
        {
            Object.Destroy(go);
        }
        _storyEnv.blankScreenRemoveList.Clear();
    }
}

//战斗过程
public class BattleProcedureBattle : BattleProcedure
{
    /// <summary>
    /// Ordered tutorial units for this battle; BuildBattleGuide takes the next unit each time a
    /// guide completes.
    /// </summary>
    private BattleGuideGroup _battleGuideGroup = new BattleGuideGroup();
    private BattleGuideBuilder _battleGuideBuilder;
    private BattleGuide _battleGuide;
    /// <summary>
    /// Phase seen at the last BattleGuideUpdate. It is used to detect phase changes and to block
    /// story triggers once the guide reaches WAIT_TRIGGER_END.
    /// </summary>
    private BattleGuide.PHASES _battleGuidePhase;
    
    public BattleProcedureBattle(BattleController controller, StoryEnv storyEnv, StoryBattleTriggerMgr storyTriggerMgr, StoryFactory storyFactory)
        : base(controller, storyEnv, storyTriggerMgr, storyFactory)
    {

    }

    protected override void OnStart()
    {
        RegisterEvent(GameEvent.BattleStart, OnEventBattleStart);
        RegisterEvent(GameEvent.BattleBeforeBossCreated, OnEventBattleBeforeBossCreate);
        RegisterEvent(GameEvent.BattleBossDead, OnEventBattleBossDead);
        RegisterEvent(GameEvent.BattleBossPhase2, OnEventBattleBossPhase2);
        RegisterEvent(GameEvent.BattleBossPhase3, OnEventBattleBossPhase3);
        RegisterEvent(GameEvent.BattleEnd, OnEventBattleEnd);
        RegisterEvent(GameEvent.BattleButtonClickQuit, OnClickQuitBattle);
        // Multiplayer fights get a reconnect handler. Its second callback ends the session through
        // cCommon.End and loads the reconnect scene, with City as the level to return to. Its
        // third callback quits the game.
        if (0 != Game.PlayerData.m_csFightData.m_blMultiPlayer)
        {
            UI.Data.ReconnectLevelName = "City";
            Game.CSStart.m_csPlayer.m_ReconnecHandler = new cs_reconnect_handler(()=> { return true; }, () =>
            {
                cCommon.End();
                Game.LoadScene("reconnect");
            },
                () =>
                {
                    Utils.GameQuit();
                }, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1),
                Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2),
                Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_3),
                 Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_4),
                  Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_5),
                   Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_6));
        }

        // The builder needs _delegates, which the base Start sets before it calls OnStart.
        _battleGuideBuilder = new BattleGuideBuilder(_delegates);

        // 新手战斗引导
        bool retSucc = InitBattleGuide();
        // Runs whatever InitBattleGuide returns; _battleGuide is set only if the group yields a
        // next unit.
        BuildBattleGuide();
    }

    protected override void OnUpdate()
    {
        // Guide updates happen only while no story plays, because the base Update returns before
        // OnUpdate during a story.
        if (_battleGuide != null)
        {
            BattleGuideUpdate();
        }
    }

    protected override void OnEnd()
    {

    }

    #region story

    protected override void OnStoryStart()
    {
        // Battle stories hide the scene and UI cameras and pause the battle; OnStoryEnd reverses
        // both.
        EnableAllCamera(false);
        _delegates.Pause();
    }

    protected override void OnStoryEnd()
    {
        EnableAllCamera(true);
        _delegates.Resume();
    }

    #endregion

    #region event handlers

    private void OnClickQuitBattle()
    {
        // Quitting skips the fight-complete step and goes straight to the end procedure.
        _controller.SwitchProcedure(new BattleProcedureEnd(_controller, _storyEnv, _storyTriggerMgr, _storyFactory));
    }

    private void OnEventBattleStart()
    {
        TryTriggerStory(STORY_BATTLE_TRIGGER_TYPES.BATTLE_START);
    }

    private void OnEventBattleBeforeBossCreate()
    {
        TryTriggerStory(STORY_BATTLE_TRIGGER_TYPES.BOSS_CREATE);
    }

    private void OnEventBattleBossDead()
    {
        TryTriggerStory(STORY_BATTLE_TRIGGER_TYPES.BOSS_DEAD);
    }

    private void OnEventBattleBossPhase2()
    {
        TryTriggerStory(STORY_BATTLE_TRIGGER_TYPES.BOSS_PHASE_2);
    }

    private void OnEventBattleBossPhase3()
    {
        TryTriggerStory(STORY_BATTLE_TRIGGER_TYPES.BOSS_PHASE_3);
    }

    private void OnEventBattleEnd()
    {
        // Any running story is stopped first, so its objects are destroyed and the cameras and the
        // battle are restored before the switch.
        StopStory();
        _controller.SwitchProcedure(new BattleProcedureFightComplete(_controller, _storyEnv, _storyTriggerMgr, _storyFactory));
    }

    private void TryTriggerStory(STORY_BATTLE_TRIGGER_TYPES triggerType)
    {
        // No story starts while an active guide is at or past WAIT_TRIGGER_END in phase order.
        if(_battleGuide != null && _battleGuidePhase >= BattleGuide.PHASES.WAIT_TRIGGER_END)
        {
            return;
        }
        
        Story story = BuildStory(triggerType);
        if (story != null)
        {
            SetStory(story);
            // The flag is set only when a BOSS_DEAD story was actually built, and it takes effect
            // when that story completes.
            if(triggerType == STORY_BATTLE_TRIGGER_TYPES.BOSS_DEAD)
                SetForceDestroyBoss();
        }
    }

    bool InitBattleGuide()
    {
        // A guide runs only in NORMAL fights with a nonzero guide id, and only if the guide's task
        // progress equals the player's main task progress. For example, guide progress 5 with the
        // player at 6 returns false.
        if (BattleDataInfo.battledata == null || BattleDataInfo.battledata.m_i32BattleGuideID == 0 || Game.Battle.type != ZM_FIGHT_DATA_TYPE.NORMAL)
            return false;

        cs_battle_guide guide = dbc.m_battleGuide.GetByGuideId(BattleDataInfo.battledata.m_i32BattleGuideID);
        
        if(guide.taskProgress != Game.PlayerData.m_i32MainTaskProgress)
            return false;

        _battleGuideGroup.Create(BattleDataInfo.battledata.m_i32BattleGuideID);

        return true;
    }

    void BuildBattleGuide()
    {
        // The phase resets to NONE, so entering WAIT_FOR_DISPLAY on the next unit counts as a new
        // change.
        _battleGuidePhase = BattleGuide.PHASES.NONE;
        //new tutorial
        if(_battleGuideGroup.Next())
        {
            cs_battle_guide_unit unit = _battleGuideGroup.GetCurrentUnit();
            // If Next returns false, _battleGuide keeps its value, which is null on every call
            // here, and guide updates stop.
            _battleGuide = _battleGuideBuilder.Build(unit);
        }
    }

    void BattleGuideUpdate()
    {
        //点击开始的第一帧不继续运行
        if (_battleGuide.GetPhase == BattleGuide.PHASES.START)
        {
            _battleGuide.Start();
            return;
        }

        _battleGuide.Update();
        // The previous phase is kept so that the pause below happens once, on entering
        // WAIT_FOR_DISPLAY, and not on every frame the guide stays there.
        BattleGuide.PHASES tempPhase = _battleGuidePhase;
        _battleGuidePhase = _battleGuide.GetPhase;
        
        if(_battleGuidePhase == BattleGuide.PHASES.WAIT_FOR_DISPLAY && tempPhase != _battleGuidePhase)
        {
            _delegates.Pause();
            _delegates.SetAcceptInputMode(AcceptInputMode.Tutorial);
            // A timeScale of 0 freezes scaled game time during the tutorial step; the COMPLETED
            // branch sets it back to 1.
            UnityEngine.Time.timeScale = 0.0f;
        }
        else if(_battleGuidePhase == BattleGuide.PHASES.COMPLETED)
        {
            // 剧本完成，触发任务打点设置
            uint dataStatSetPoint = _battleGuide.UnitData.DataStatSetPoint;
            if (dataStatSetPoint != 0)
            {
                Game.PlayerData.m_u32DataStatSetPoint = dataStatSetPoint;
                Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_SET_POINT);     // 发送给服务器打点
            }

            // The guide is cleared before BuildBattleGuide, so updates stop if no further unit
            // exists.
            _battleGuide = null;

            _delegates.Resume();
            _delegates.SetAcceptInputMode(AcceptInputMode.Normal);
            UnityEngine.Time.timeScale = 1.0f;
            BuildBattleGuide();
        }
    }

    #endregion
}

//战斗结束
public class BattleProcedureEnd : BattleProcedure
{
    public BattleProcedureEnd(BattleController controller, StoryEnv storyEnv, StoryBattleTriggerMgr storyTriggerMgr, StoryFactory storyFactory)
        : base(controller, storyEnv, storyTriggerMgr, storyFactory)
    {

    }

    protected override void OnStart()
    {
        // Defaults to "0" when the battle data is already gone, so the analytics call still gets a
        // level name.
        string levelName = "0";
        if (null != BattleDataInfo.battledata)
        {
            levelName = BattleDataInfo.battledata.m_i32LevelProgress.ToString();
        }

        // A fight result of 1 is reported as a completed level; any other result is reported as a
        // failure with an empty second argument.
        if (1 == Game.PlayerData.m_csFightResult.m_i32FightResult.Get())
        {
            DataEyeSDK.levelsComplete(levelName);
        }
        else
        {
            DataEyeSDK.levelsFail(levelName, string.Empty);
        }

        // With battle data cleared, InitStoryTrigger and InitBattleGuide treat any later start as
        // having nothing to set up.
        BattleDataInfo.battledata = null;

        GlobalScene.StartLoad("City");
    }

    protected override void OnUpdate()
    {

    }

    protected override void OnEnd()
    {

    }

    protected override void OnStoryStart()
    {

    }

    protected override void OnStoryEnd()
    {

    }
}

//战斗完成后的处理
public class BattleProcedureFightComplete : BattleProcedure
{
    /// <summary>
    /// Set by the demon god event so that the next ENTER_MAIN_UI returns to the city instead of
    /// dispatching the fight result again.
    /// </summary>
    private bool mDemonGodStart = false;

    public BattleProcedureFightComplete(BattleController controller, StoryEnv storyEnv, StoryBattleTriggerMgr storyTriggerMgr, StoryFactory storyFactory)
        : base(controller, storyEnv, storyTriggerMgr, storyFactory)
    {

    }

    protected override void OnStart()
    {
        RegisterEvent(GameEvent.AuthSessionSucc, OnAuthSessionSuccess);
        RegisterEvent(GameEvent.ENTER_MAIN_UI, OnEnterMainUI);
        RegisterEvent(GameEvent.BattleReturn2City, OnReturn2City);
        RegisterEvent(GameEvent.BattleDemonGodStart, OnDemonGodStart);

        // 关闭场景音效和背景音乐
        var sceneCamera = GameObject.FindGameObjectWithTag("MainCamera");
        // Only the scene audio is closed; the main camera itself stays enabled.
        if (sceneCamera != null)
        {
            js_audio_config audioConfig = sceneCamera.GetComponent<js_audio_config>();
            if (null != audioConfig)
            {
                audioConfig.CloseAudio();
            }
        }

        // Reconnect chain: OnReconnectSuccess logs in again, AuthSessionSucc leads to
        // RequestEnterGame, and ENTER_MAIN_UI ends in OnEnterMainUI.
        Game.CSStart.m_csPlayer.m_ReconnecHandler = new cs_reconnect_handler(() => { return true; }, OnReconnectSuccess, () =>
        {
            Utils.GameQuit();
        }, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1),
                        Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2),
                        Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_3),
                         Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_4),
                          Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_5),
                           Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_6));

        // The fight result event is dispatched here once, and again from OnEnterMainUI after a
        // single-player reconnect.
        EventWrapper.Dispatch(GameEvent.CAMPAIGN_FIGHT_RESULT);
    }

    protected override void OnUpdate()
    {

    }

    protected override void OnEnd()
    {

    }

    protected override void OnStoryStart()
    {

    }

    protected override void OnStoryEnd()
    {

    }

    private void OnReturn2City()
    {
        // A result of 1 plays the leave-scene story first; any other result ends the battle
        // directly.
        if (Game.PlayerData.m_csFightResult.m_i32FightResult.Get() == 1)
        {
            _controller.SwitchProcedure(new BattleProcedureLeaveSceneWin(_controller, _storyEnv, _storyTriggerMgr, _storyFactory));
        }
        else
        {
            _controller.SwitchProcedure(new BattleProcedureEnd(_controller, _storyEnv, _storyTriggerMgr, _storyFactory));
        }
    }

    private void OnReconnectSuccess()
    {
        // Channel 0 logs in with the stored uid; other channels use RequestLogin2.
        if (config.channel == 0)
        {
            Game.NetworkRequest.RequestLogin(Game.CSStart.m_uid, "1");
        }
        else
        {
            Game.NetworkRequest.RequestLogin2();
        }

        if (0 != Game.PlayerData.m_csFightData.m_blMultiPlayer)
        {
            PublicTipPanel.ShowAlertWaitDataPermanent();
        }
    }

    private void OnAuthSessionSuccess()
    {
        Game.NetworkRequest.RequestEnterGame(Game.CSStart.m_currentRoleId);
    }

    private void OnEnterMainUI()
    {
        // Multiplayer fights, or fights where the demon god event started, go to the city after
        // re-entering the game; the rest dispatch the fight result again.
        if (0 != Game.PlayerData.m_csFightData.m_blMultiPlayer || mDemonGodStart)
        {
            PublicTipPanel.HideAlertWaitDataPermanent();
            GlobalScene.StartLoad("City");
            return;
        }

        EventWrapper.Dispatch(GameEvent.CAMPAIGN_FIGHT_RESULT);
    }

    private void OnDemonGodStart()
    {
        mDemonGodStart = true;
        Game.NetworkRequest.RequestBattleEvil();
    }
}

//胜利后走到入口
public class BattleProcedureLeaveSceneWin : BattleProcedure
{
    public BattleProcedureLeaveSceneWin(BattleController controller, StoryEnv storyEnv, StoryBattleTriggerMgr storyTriggerMgr, StoryFactory storyFactory)
        : base(controller, storyEnv, storyTriggerMgr, storyFactory)
    {

    }

    protected override void OnStart()
    {
        // If a LEAVE_SCENE story exists, Update skips OnUpdate until the story finishes, so the
        // switch to the end procedure waits for it.
        Story story = BuildStory(STORY_BATTLE_TRIGGER_TYPES.LEAVE_SCENE);
        if (story != null)
        {
            SetStory(story);
        }
    }

    protected override void OnUpdate()
    {
        // Runs on the first frame without a story and switches to the end procedure, which loads
        // the city.
        _controller.SwitchProcedure(new BattleProcedureEnd(_controller, _storyEnv, _storyTriggerMgr, _storyFactory));
    }

    protected override void OnEnd()
    {

    }

    protected override void OnStoryStart()
    {
        EnableAllCamera(false);
        _delegates.Pause();
    }

    /// <summary>
    /// Nothing is turned back on here; the cameras stay off and the battle stays paused while the
    /// end procedure loads the city.
    /// </summary>
    protected override void OnStoryEnd()
    {

    }
}

//等待复活
public class BattleProcedureWaitRevive : BattleProcedure
{
    /// <summary>
    /// Seconds before the revive panel opens; the constructor argument always replaces this value.
    /// </summary>
    private float mDelay = 1.0f;

    private csSceneControl mBattleControl;

    private GameObject mPanelObject;

    public BattleProcedureWaitRevive(BattleController controller, StoryEnv storyEnv, StoryBattleTriggerMgr storyTriggerMgr, StoryFactory storyFactory, csSceneControl battleControl, float delay)
        : base(controller, storyEnv, storyTriggerMgr, storyFactory)
    {
        mBattleControl = battleControl;
        mDelay = delay;
    }

    protected override void OnStart()
    {
        RegisterEvent(GameEvent.AuthSessionSucc, OnAuthSessionSuccess);
        RegisterEvent(GameEvent.ENTER_MAIN_UI, OnEnterMainUI);
        RegisterEvent(GameEvent.PurchaseAnswer, OnPurchaseRevive);

        Game.CSStart.m_csPlayer.m_ReconnecHandler = new cs_reconnect_handler(() => { return true; }, OnReconnectSuccess, () =>
        {
            Utils.GameQuit();
        }, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1),
                        Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2),
                        Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_3),
                         Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_4),
                          Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_5),
                           Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_6));

        // Opening the panel is delayed by mDelay seconds through a coroutine started on
        // _controller.
        _controller.StartCoroutine(ShowPanelDelay(mDelay));
    }

    protected override void OnUpdate()
    {

    }

    protected override void OnEnd()
    {
        // Destroys the revive panel only if it is still referenced; OnClickClose clears the field
        // after closing the panel.
        if (null != mPanelObject)
        {
            GameObject.Destroy(mPanelObject);
        }
    }

    protected override void OnStoryStart()
    {

    }

    protected override void OnStoryEnd()
    {

    }

    private IEnumerator ShowPanelDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        RevivePanel panel = GameUI.OpenPanel("player_revive") as RevivePanel;
        // Kept so that OnEnd can destroy the panel if the procedure ends while the panel is open.
        mPanelObject = panel.gameObject;
        panel.buttonClose.onClick.Add(new EventDelegate(OnClickClose));

        // The battle is paused only once the panel appears, mDelay seconds after the procedure
        // starts.
        mBattleControl.Pause();
    }

    private void OnClickClose()
    {
        GameUI.CloseCurrent();
        mPanelObject = null;
        // Declining calls Revive(false) and moves on to fight-complete handling.
        mBattleControl.Revive(false);
        _controller.SwitchProcedure(new BattleProcedureFightComplete(_controller, _storyEnv, _storyTriggerMgr, _storyFactory));
    }

    private void OnReconnectSuccess()
    {
        if (config.channel == 0)
        {
            Game.NetworkRequest.RequestLogin(Game.CSStart.m_uid, "1");
        }
        else
        {
            Game.NetworkRequest.RequestLogin2();
        }

        if (0 != Game.PlayerData.m_csFightData.m_blMultiPlayer)
        {
            PublicTipPanel.ShowAlertWaitDataPermanent();
        }
    }

    private void OnAuthSessionSuccess()
    {
        Game.NetworkRequest.RequestEnterGame(Game.CSStart.m_currentRoleId);
    }

    private void OnEnterMainUI()
    {
        // In this procedure the reconnect chain ends with a revive purchase request rather than a
        // return to the city.
        Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.REVIVE);
    }

    private void OnPurchaseRevive()
    {
        // 0 成功 1:扣斦失败 2：系统错误
        if (Game.PlayerData.m_PruchaseAnswer.m_i32ErrorCode == 0)
        {
            // Only error code 0 revives with true, closes the panel and starts a new battle
            // procedure, whose Start sets up the story triggers again; any other code changes
            // nothing here.
            mBattleControl.Revive(true);
            GameUI.CloseCurrent();
            _controller.SwitchProcedure(new BattleProcedureBattle(_controller, _storyEnv, _storyTriggerMgr, _storyFactory));
        }
    }
}
