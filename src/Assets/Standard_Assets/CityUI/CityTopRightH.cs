/*
 * Builds a grid of city function buttons inside a tweened container and picks which configured
 * functions to show from the player's current state. OnButtonsUpdate destroys every current button
 * and calls CreateButtons, which filters the function list for barId and keeps only one of the
 * competing reward buttons. ResetPosition then sorts the buttons and places them in rows of
 * maxButtonCount. Game events, panel enabling and FixedUpdate polling of the meal gift and the
 * party-instance time window all trigger that rebuild or a tip refresh. FunctionMoveTo and
 * SubFunctionMoveTo give destination points for a button moving into the bar, and m_kScale is a
 * scratch vector shared by scale and position math, so its value only lasts until the next such
 * call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TcpProto;

public class CityTopRightH : MonoBehaviourEx
{
    /// <summary>
    /// Container that parents every button; Show and Hide play it forward and in reverse, and its
    /// local position is part of every destination sum.
    /// </summary>
    public TweenPosition _anim;
    /// <summary>
    /// Selects both the layout and the function list; zero or a negative value makes CreateButtons
    /// build nothing.
    /// </summary>
    public int barId;
    /// <summary>
    /// Scratch vector reused as the button scale in CreateButtons and AddFunction and as the
    /// position result in the layout and destination methods.
    /// </summary>
    private Vector3 m_kScale;
    /// <summary>
    /// Set by CreateButtons; ResetPosition and the move methods read buttonSize and maxButtonCount
    /// from it, so they rely on CreateButtons having run with a positive barId.
    /// </summary>
    private cs_city_layout layoutVo;
    private bool mIsOpen;
    /// <summary>
    /// Previous result of CheckPartyInstanceOpen, compared each FixedUpdate so that only an
    /// open/close transition triggers work.
    /// </summary>
    private bool mIsPartyInstanceOpen;
    /// <summary>
    /// Live buttons; after ResetPosition they are in sorted order and each index equals its grid
    /// slot.
    /// </summary>
    private List<FunctionBar> m_kFunctionBtns = new List<FunctionBar>();
    /// <summary>
    /// Slot chosen by FunctionMoveTo and read again by FunctionMoveDest; -1 until FunctionMoveTo
    /// first runs.
    /// </summary>
    private int mFunMoveTo = -1;
    /// <summary>
    /// Index of the existing button with the same function id, set by SubFunctionMoveTo; -1 means
    /// no match.
    /// </summary>
    private int mSubFunMoveTo = -1;

    void Start()
    {
        // Most events go straight to OnButtonsUpdate for a full rebuild; the others first check an
        // error code, event type or flag before rebuilding.
        this.RegisterEvent(GameEvent.OperateGuideTip, this.OnOperateGuideTipUpdate);
        this.RegisterEvent(GameEvent.MONTH_CARD, this.OnButtonsUpdate);
        this.RegisterEvent(GameEvent.GOD_LEVEL_UPDATE, this.OnButtonsUpdate);
        this.RegisterEvent(GameEvent.FAST_REWARD_UPDATE, this.OnButtonsUpdate);
        this.RegisterEvent(GameEvent.GetRewardAnswer, OnGetRewardAnswer);
        this.RegisterEvent(GameEvent.REWARD_SYSTEM_INFO, this.OnButtonsUpdate);
        this.RegisterEvent(GameEvent.ArenaInfoUpdate, this.OnButtonsUpdate);
        this.RegisterEvent(GameEvent.OsaInfoUpdate, OnOsaInfoUpdate);
        this.RegisterEvent(GameEvent.GVG_INFO_UPDATE, this.GVGInfoUpdate);
        this.RegisterEvent(GameEvent.UNION_OPERATE_ANSWER, this.GVGReadyBtnUpdate);
        this.RegisterEvent(GameEvent.UNION_INFO, this.GVGReadyBtnUpdate);
        this.RegisterEvent(GameEvent.CARAVAN_EVENT_NOTIFY, this.CaravanEventUpdate);
        this.RegisterEvent(GameEvent.PARTY_INVITE_STATE, this.OnButtonsUpdate);
        this.RegisterEvent<ZM_TASK_TYPE>(GameEvent.TaskUpdate, OnQuestUpdate);
        this.RegisterEvent(GameEvent.Daily_Adventure_Event, OnButtonsUpdate);
        this.RegisterEvent(GameEvent.ResultAnswer, OnVigorOverflowGetbackUpdate);

        // Seeds the previous state so FixedUpdate reacts only to a later change, not to the first
        // tick.
        mIsPartyInstanceOpen = CheckPartyInstanceOpen();
    }

    /// <summary>
    /// Polls two states that no registered event reports: the meal gift availability and the
    /// party-instance time window.
    /// </summary>
    void FixedUpdate()
    {
        //膳食礼包
        if (Game.PlayerData.CheckMealGift() < 0)
        {
            // A negative CheckMealGift result rebuilds only while button 14 still exists, and a
            // non-negative one only while it is missing, so once the bar matches the state no
            // rebuild happens on later ticks.
            if (null != HasFunction(14))
            {
                OnButtonsUpdate();
            }
        }
        else
        {
            if (null == HasFunction(14))
            {
                OnButtonsUpdate();
            }
        }

        mIsOpen = CheckPartyInstanceOpen();
        if (mIsPartyInstanceOpen != mIsOpen)
        {
            mIsPartyInstanceOpen = mIsOpen;
            // On a window transition only the alert tip of button 23 is refreshed; HasFunction
            // returns null when it is absent and OperateGuideTipUpdate ignores null.
            OperateGuideTipUpdate(this.HasFunction(23));
        }
    }

    /// <summary>
    /// Rebuilds on every enable so the bar reflects state that changed while the panel was hidden.
    /// </summary>
    protected override void OnEnablePanel()
    {
        OnButtonsUpdate();
    }

    /// <summary>
    /// Refreshes the alert tips of the current buttons without rebuilding them.
    /// </summary>
    void OnOperateGuideTipUpdate()
    {
        for (int i = 0; i < m_kFunctionBtns.Count; ++i)
        {
            OperateGuideTipUpdate(m_kFunctionBtns[i]);
        }
    }

    public void Show()
    {
        _anim.PlayForward();
    }

    public void Hide()
    {
        _anim.PlayReverse();
    }

    /// <summary>
    /// Returns null until CreateButtons has loaded a layout.
    /// </summary>
    public cs_city_layout GetLayout()
    {
        return layoutVo;
    }

    /// <summary>
    /// Appends to m_kFunctionBtns without clearing it, so callers clear first as OnButtonsUpdate
    /// does.
    /// </summary>
    void CreateButtons()
    {
        if (barId > 0)
        {
            layoutVo = dbc.m_CityTabel.GetLayout((uint)barId);
            List<cs_city_function_base> buttonsList = Game.PlayerData.m_CityData.GetNowCityFunction((uint)barId);
            // With no function list it returns before ResetPosition, leaving layoutVo loaded but
            // no buttons.
            if (null == buttonsList)
            {
                return;
            }

            // Scale later applied by CreateFunctionBtn to each new button.
            m_kScale.x = 0.85f;
            m_kScale.y = 0.85f;
            m_kScale.z = 1;

            // The six reward types below compete and at most one is shown; for example, an
            // eligible month card with progressPosition 5 and an eligible first recharge with 3
            // leave the month card here.
            cs_city_function_base mutexRewardBase = null;
            for (int i = 0; i < buttonsList.Count; ++i)
            {
                cs_city_function_base function = buttonsList[i] as cs_city_function_base;
                if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_FIRST_RECHARGE_REWARD)
                {
                    //首冲大礼
                    if (Game.PlayerData.m_bRechargeCompensate)
                    {
                        mutexRewardBase = CheckMutexRewardBtn(function, mutexRewardBase);
                    }
                    // Each reward branch continues whether or not it is eligible, so reward types
                    // are only created through mutexRewardBase after the loop.
                    continue;
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_MONTH_CARD_REWARD)
                {
                    //月卡
                    if (Game.PlayerData.m_kMonthCardInfo.m_uiMonthCardTimes > 0)
                    { 
                        mutexRewardBase = CheckMutexRewardBtn(function, mutexRewardBase);
                    }
                    continue;
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_GVGBONUS)
                {
                    //军团战奖励
                    cs_osa_info_base_panel kOsa = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.activity_guild_fight_score);
                    if (Game.PlayerData.m_kGVGInfo.m_bBonusEnabled || (kOsa != null && kOsa.OsaTip()))
                    {
                        mutexRewardBase = CheckMutexRewardBtn(function, mutexRewardBase);
                    }
                    continue;
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_EVENT_EscortReward)
                {
                    //押商车
                    if (Game.PlayerData.m_kCaravanEventInfo.m_bEscortReward)
                    {
                        mutexRewardBase = CheckMutexRewardBtn(function, mutexRewardBase);
                    }
                    continue;
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_EVENT_AssistEscortReward)
                {
                    //劫商车
                    if (Game.PlayerData.m_kCaravanEventInfo.m_bAssistEscortReward)
                    {
                        mutexRewardBase = CheckMutexRewardBtn(function, mutexRewardBase);
                    }
                    continue;
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_VigorOverflow)
                {
                    //活力获取
                    if (Game.PlayerData.VigorOverflowGetbackInfo.m_bGetReward)
                    {
                        mutexRewardBase = CheckMutexRewardBtn(function, mutexRewardBase);
                    }
                    continue;
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_QUEST_CARAVAN)
                {
                    // A table value of -1 keeps the button hidden; otherwise main task progress
                    // must reach it, so a requirement of 30 hides the button at progress 29.
                    int progress = dbc.m_CityTabel.GetFunctionQuestProgress((int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_QUEST_CARAVAN);
                    if (progress == -1 || Game.PlayerData.m_i32MainTaskProgress < progress)
                    {
                        continue;
                    }
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_GVG_FIGHT)
                {
                    //会长军团战开启入口
                    if (string.IsNullOrEmpty(Game.PlayerData.m_csUnionName) || false == Game.PlayerData.m_kGVGInfo.m_bGVGFighting)
                    {
                        continue;
                    }
                    // The fight entry is unlocked by the guild PVP progress requirement, not by
                    // its own function id.
                    int progress = dbc.m_CityTabel.GetFunctionQuestProgress((int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_GUILD_PVP);
                    if (progress == -1 || Game.PlayerData.m_i32MainTaskProgress < progress)
                    {
                        continue;
                    }
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_EVENT_PartyInstance)
                {
                    // Needs a union, an active or waiting invite, guild PVP progress and a high
                    // enough character level.
                    if (!CheckPartyInstance())
                    {
                        continue;
                    }
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_GVG_READY)
                {
                    //会长军团战准备入口
                    if (string.IsNullOrEmpty(Game.PlayerData.m_csUnionName) || true == Game.PlayerData.m_kGVGInfo.m_bGVGFighting || null == Game.PlayerData.m_kGVGInfo.GVGHint())
                    {
                        continue;
                    }
                    // The ready entry additionally needs a GVG hint and no fight in progress, the
                    // opposite of the fight entry.
                    int progress = dbc.m_CityTabel.GetFunctionQuestProgress((int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_GUILD_PVP);
                    if (progress == -1 || Game.PlayerData.m_i32MainTaskProgress < progress)
                    {
                        continue;
                    }
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_TYPE_DEMON_GOD)
                {
                    //魔神军团奖励
                    if (!CheckDemonGodBonus())
                    {
                        continue;
                    }
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_TYPE_GODDESS)
                {
                    //军团女神奖励
                    if (!CheckGoddessBonus())
                    {
                        continue;
                    }
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_TYPE_LOTTERY)
                {
                    //每日抽奖
                    if (Game.PlayerData.m_LotteryPanel.LotteryTodayShow() == false)
                    {
                        continue;
                    }
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_DAILY_ADVENTURE_FOOD)
                {
                    // Each of the five daily adventure buttons matches one activity index (food 0,
                    // metallurgy 1, medicine 2, jade 3, weapon 4), so at most one of them is shown
                    // at a time.
                    if (0 != Game.PlayerData.m_csDailyAdventureData.m_i32ActivityIndex)
                    {
                        continue;
                    }
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_DAILY_ADVENTURE_MEDICINE)
                {
                    if (2 != Game.PlayerData.m_csDailyAdventureData.m_i32ActivityIndex)
                    {
                        continue;
                    }
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_DAILY_ADVENTURE_METALLURGY)
                {
                    if (1 != Game.PlayerData.m_csDailyAdventureData.m_i32ActivityIndex)
                    {
                        continue;
                    }
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_DAILY_ADVENTURE_JADE)
                {
                    if (3 != Game.PlayerData.m_csDailyAdventureData.m_i32ActivityIndex)
                    {
                        continue;
                    }
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_DAILY_ADVENTURE_WEAPON)
                {
                    if (4 != Game.PlayerData.m_csDailyAdventureData.m_i32ActivityIndex)
                    {
                        continue;
                    }
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_OPERATE_QQ_JOIN_VIP)
                {
                    // QQ entries show only when their activity exists and its OsaTip is true.
                    cs_osa_info_base_panel kOsa = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.qq_vip_first_login);
                    if (kOsa == null || false == kOsa.OsaTip())
                    {
                        continue;
                    }
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_OPERATE_QQ_JOIN_SVIP)
                {
                    cs_osa_info_base_panel kOsa = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.qq_super_vip_first_login);
                    if (kOsa == null || false == kOsa.OsaTip())
                    {
                        continue;
                    }
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_OPERATE_QQ_RENEW)
                {
                    cs_osa_info_base_panel kOsa = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.qq_vip_renew);
                    if (kOsa == null || false == kOsa.OsaTip())
                    {
                        continue;
                    }
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_EVERY_MEALS)
                {
                    //膳食礼包
                    if (Game.PlayerData.CheckMealGift() < 0)
                    {
                        continue;
                    }
                }
                else if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_SIGN_IN)
                {
                    //签到
                    if ((null == Game.PlayerData.GetFirstEnabledOsa(BigOsaID.activity_continuous_login_days)) &&
                        (null == Game.PlayerData.GetFirstEnabledOsa(BigOsaID.activity_cumulative_login_days)))
                    {
                        // Reached only when neither login activity is enabled; either one is
                        // enough to show the sign-in button.
                        continue;
                    }
                }
                
                // Functions without a branch above are always created, and branches whose checks
                // pass fall through to here.
                CreateFunctionBtn(function);
            }
            if (null != mutexRewardBase)
            {
                // Created after the loop, but ResetPosition sorts the list, so its final slot
                // still follows the sort order.
                CreateFunctionBtn(mutexRewardBase);
            }

            ResetPosition();
        }
    }

    /// <summary>
    /// Loads the prefab named by the function from the UI bundle, names the instance prefabName
    /// followed by functionId, parents it under the container, applies the 0.85 scale left in
    /// m_kScale, then initialises it and sets its tip.
    /// </summary>
    void CreateFunctionBtn(cs_city_function_base functionBase)
    {
        GameObject obj = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/UIPrefabs/CityUI/Functions/", functionBase.prefabName)) as GameObject;
        obj.name = functionBase.prefabName + functionBase.functionId;
        obj.transform.parent = _anim.transform;
        obj.transform.localScale = m_kScale;
        m_kFunctionBtns.Add(obj.GetComponent<FunctionBar>());
        m_kFunctionBtns[m_kFunctionBtns.Count - 1].Create(functionBase);

        OperateGuideTipUpdate(m_kFunctionBtns[m_kFunctionBtns.Count - 1]);
    }

    cs_city_function_base CheckMutexRewardBtn(cs_city_function_base functionBase, cs_city_function_base mutexRewardBase)
    {
        // Strict comparison, so with equal progressPosition the reward found earlier in the list
        // stays.
        if (null == mutexRewardBase || functionBase.progressPosition > mutexRewardBase.progressPosition)
        {
            return functionBase;
        }
        return mutexRewardBase;
    }

    /// <summary>
    /// Consumes the needs-update flags of the watched activities by clearing them, so one flagged
    /// change causes one rebuild.
    /// </summary>
    void OnOsaInfoUpdate()
    {
        bool bUpdated = false;
        cs_osa_info_base_panel kOsa = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.activity_guild_fight_score);
        if (kOsa != null && kOsa.m_blNeedUpdated)
        {
            kOsa.m_blNeedUpdated = false;
            bUpdated = true;
        }

        // Cumulative and continuous login are checked as either/or: when the cumulative flag is
        // consumed, the continuous flag stays set until a later event.
        kOsa = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.activity_cumulative_login_days);
        if (kOsa != null && kOsa.m_blNeedUpdated)
        {
            kOsa.m_blNeedUpdated = false;
            bUpdated = true;
        }
        else
        {
            kOsa = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.activity_continuous_login_days);
            if (kOsa != null && kOsa.m_blNeedUpdated)
            {
                kOsa.m_blNeedUpdated = false;
                bUpdated = true;
            }
        }

        kOsa = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.qq_vip_first_login);
        if (kOsa != null && kOsa.m_blNeedUpdated)
        {
            kOsa.m_blNeedUpdated = false;
            bUpdated = true;
        }

        kOsa = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.qq_super_vip_first_login);
        if (kOsa != null && kOsa.m_blNeedUpdated)
        {
            kOsa.m_blNeedUpdated = false;
            bUpdated = true;
        }

        kOsa = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.qq_vip_renew);
        if (kOsa != null && kOsa.m_blNeedUpdated)
        {
            kOsa.m_blNeedUpdated = false;
            bUpdated = true;
        }

        if (bUpdated)
        {
            OnButtonsUpdate();
        }
    }

    void GVGReadyBtnUpdate()
    {
        OnButtonsUpdate();
    }

    void CaravanEventUpdate()
    {
        Debuger.Log("-----CaravanEventUpdate, CaravanEventType." + Game.PlayerData.m_kCaravanEventInfo.m_u16EventType);
        // Rebuilds only for the success and open event types; other caravan events are just
        // logged.
        if (Game.PlayerData.m_kCaravanEventInfo.m_u16EventType == (ushort)ERecvStatus.ERESULT_SUCCEED || Game.PlayerData.m_kCaravanEventInfo.m_u16EventType == (ushort)ERecvStatus.ERESULT_OPEN)
        {
            OnButtonsUpdate();
        }
    }

    void OnGetRewardAnswer()
    {
        cs_get_reward_answer kEvent = Game.PlayerData.m_GetRewardAnswer;
        // Any code other than load-successful logs a warning and keeps the current buttons.
        if (kEvent.m_i32ErrorCode != (int)Pt_ErrorCode.EGVGERROR_LOAD_SUCCESSFUL)
        {
            Debuger.LogWarning("CityTopRightH OnGetRewardAnswer error = " + kEvent.m_i32ErrorCode);
            return;
        }

        OnButtonsUpdate();
    }

    void OnVigorOverflowGetbackUpdate()
    {
        // Rebuilds only for a successful result with command id 32.
        if(0 == Game.PlayerData.m_ResultAnswer.m_i32ErrorCode)
        {
            if (32 == Game.PlayerData.m_ResultAnswer.m_u32CID)
            {
                //activity_vigor_overflow_draw
                OnButtonsUpdate();
            }
        }
    }

    void OnQuestUpdate(ZM_TASK_TYPE questType)
    {
        // Only main quest changes matter because the progress gates compare against main task
        // progress.
        if (ZM_TASK_TYPE.MAIN != questType)
        {
            return;
        }

        OnButtonsUpdate();
    }

    /// <summary>
    /// True as soon as one entry with a nonzero demon god type reports an alert at the current
    /// server time; no entries or no panel gives false.
    /// </summary>
    bool CheckDemonGodBonus()
    {
        if (Game.PlayerData == null || Game.PlayerData.m_GodLevelPanel == null)
        {
            return false;
        }

        uint utc = Game.PlayerData.GetServerUtc();
        for (int i = 0; i < Game.PlayerData.m_GodLevelPanel.m_GodLevelBaseArray.Count; ++i)
        {
            var item = Game.PlayerData.GetGodLevelPanel().m_GodLevelBaseArray[i] as cs_god_level_base;
            if (item.m_u16DemonGodType == 0)
            {
                continue;
            }

            if (Game.PlayerData.DemonGodOperateAlert(item, utc))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Mirror of CheckDemonGodBonus for entries with type 0, and it also needs a union and main
    /// task progress of at least the server's guild god requirement.
    /// </summary>
    bool CheckGoddessBonus()
    {
        if (Game.PlayerData == null || Game.PlayerData.m_GodLevelPanel == null || Game.PlayerData.m_i32MainTaskProgress < Game.PlayerData.m_csServerConfig.m_i32GuildGodProcess || string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
        {
            return false;
        }

        uint utc = Game.PlayerData.GetServerUtc();
        for (int i = 0; i < Game.PlayerData.m_GodLevelPanel.m_GodLevelBaseArray.Count; ++i)
        {
            var item = Game.PlayerData.GetGodLevelPanel().m_GodLevelBaseArray[i] as cs_god_level_base;
            if (item.m_u16DemonGodType != 0)
            {
                continue;
            }

            if (Game.PlayerData.GoddessOperateAlert(item, utc))
            {
                return true;
            }
        }

        return false;
    }

    private bool CheckPartyInstance()
    {
        if (string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
        {
            return false;
        }

        cs_packet_party_invite_state kEvent = Game.PlayerData.m_kPartyInviteState;
        if (kEvent.m_iState != (int)PARTY_INVITE_STATE.EPIS_IN_PROGRESS && kEvent.m_iState != (int)PARTY_INVITE_STATE.EPIS_WAITING)
        {
            return false;
        }

        int progress = dbc.m_CityTabel.GetFunctionQuestProgress((int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_GUILD_PVP);
        if (progress == -1 || Game.PlayerData.m_i32MainTaskProgress < progress)
        {
            return false;
        }

        // The invite's level index may not exceed the party progress allowed by the character's
        // level.
        if (dbc.m_Table.GetLevelPartyProgress(Game.PlayerData.m_MainChar.m_i32Level) < kEvent.m_iLevelIndex)
        {
            return false;
        }

        return true;
    }

    void GVGInfoUpdate()
    {
        // GVG updates arriving outside the City scene are ignored.
        if (Application.loadedLevelName != "City") { return; }

        Debuger.Log("2------GVG_CHECK_INFO_COMMAND." + (GVG_CHECK_INFO_COMMAND)Game.PlayerData.m_kGVGInfo.m_u16CommandID);
        if (Game.PlayerData.m_kGVGInfo.m_iErrorCode == (int)Pt_ErrorCode.EGVGERROR_LOAD_SUCCESSFUL)
        {
            OnButtonsUpdate();
        }
        else
        {
            Debuger.Log("3------GVG_CHECK_INFO_COMMAND." + (GVG_CHECK_INFO_COMMAND)Game.PlayerData.m_kGVGInfo.m_u16CommandID + " Error Code:" + Game.PlayerData.m_kGVGInfo.m_iErrorCode);
        }
    }

    /// <summary>
    /// Linear search returning the first button with that id, or null.
    /// </summary>
    FunctionBar HasFunction(int functionID)
    {
        for (int i = 0; i < m_kFunctionBtns.Count; ++i)
        {
            if (functionID == m_kFunctionBtns[i].FunctionID)
            {
                return m_kFunctionBtns[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Each button gets Remove before its object is destroyed, and the list is emptied before
    /// CreateButtons because that method appends.
    /// </summary>
    public void OnButtonsUpdate()
    {
        for (int i = 0; i < m_kFunctionBtns.Count; i++)
        {
            m_kFunctionBtns[i].Remove();
            GameUITool.Destroy(m_kFunctionBtns[i].gameObject);
            m_kFunctionBtns[i] = null;
        }
        m_kFunctionBtns.Clear();
        CreateButtons();
    }

    /// <summary>
    /// Adds only local positions up the chain, so any scale or rotation of the parents is not
    /// applied; the result also overwrites m_kScale.
    /// </summary>
    public Vector3 SubFunctionMoveDest()
    {
        if (mSubFunMoveTo < 0)
        {
            m_kScale = _anim.transform.localPosition + gameObject.transform.localPosition + gameObject.transform.parent.localPosition;
            return m_kScale;
        }
        m_kScale = 
            m_kFunctionBtns[mSubFunMoveTo].transform.localPosition + 
            m_kFunctionBtns[mSubFunMoveTo].transform.parent.localPosition + 
            gameObject.transform.localPosition+ 
            gameObject.transform.parent.localPosition;
        return m_kScale;
    }

    /// <summary>
    /// With no matching button the destination falls back to the container's origin.
    /// </summary>
    public Vector3 SubFunctionMoveTo(cs_city_function_base kFunctionBase)
    {
        mSubFunMoveTo = -1;
        for (int i = 0; i < m_kFunctionBtns.Count; ++i)
        {
            if (kFunctionBase.functionId == m_kFunctionBtns[i].GetTemplate().functionId)
            {
                mSubFunMoveTo = i;
                break;
            }
        }
        return SubFunctionMoveDest();
    }

    /// <summary>
    /// Slot centre for mFunMoveTo: column is index % maxButtonCount and row is index /
    /// maxButtonCount; with buttonSize 80x80, four per row and index 5, x = -80 - 40 = -120 and y =
    /// -80 - 40 = -120 before the offsets are added.
    /// </summary>
    public Vector3 FunctionMoveDest()
    {
        m_kScale.x = -layoutVo.buttonSize.x * (mFunMoveTo % layoutVo.maxButtonCount) - layoutVo.buttonSize.x / 2;
        m_kScale.y = -layoutVo.buttonSize.y * (mFunMoveTo / layoutVo.maxButtonCount) - layoutVo.buttonSize.y / 2;
        m_kScale.z = 0;
        m_kScale += _anim.transform.localPosition + gameObject.transform.localPosition + gameObject.transform.parent.localPosition;
        return m_kScale;
    }

    /// <summary>
    /// The new function takes the slot of the first button with a larger progressPosition, or the
    /// slot after the last one; its point divides by 1.8 rather than 2, so with size 80 the offset
    /// is about 44.4 instead of 40.
    /// </summary>
    public Vector3 FunctionMoveTo(cs_city_function_base kFunctionBase)
    {
        mFunMoveTo = -1;
        for (int i = 0; i < m_kFunctionBtns.Count; ++i)
        {
            if (kFunctionBase.progressPosition < m_kFunctionBtns[i].GetTemplate().progressPosition)
            {
                mFunMoveTo = i;
                break;
            }
        }

        if (mFunMoveTo == -1)
        {
            mFunMoveTo = m_kFunctionBtns.Count;
        }

        m_kScale.x = -layoutVo.buttonSize.x * (mFunMoveTo % layoutVo.maxButtonCount) - layoutVo.buttonSize.x / 1.8f;
        m_kScale.y = -layoutVo.buttonSize.y * (mFunMoveTo / layoutVo.maxButtonCount) - layoutVo.buttonSize.y / 1.8f;
        m_kScale.z = 0;
        m_kScale += _anim.transform.localPosition + gameObject.transform.localPosition + gameObject.transform.parent.localPosition;

        // Buttons only need shifting when the new one is inserted before existing ones.
        if (mFunMoveTo < m_kFunctionBtns.Count)
        {
            StartCoroutine(FunctionMove(mFunMoveTo));
        }

        return m_kScale;
    }

    IEnumerator FunctionMove(int iMoveStart)
    {
        // Waits 0.8 seconds before shifting the later buttons.
        yield return new WaitForSeconds(0.8f);
        FunctionMoveStart(iMoveStart);
    }

    /// <summary>
    /// Tweens every button from iMoveStart onward over 0.3 seconds into the slot of index + 1,
    /// wrapping to the next row at maxButtonCount; the list order itself is not changed here.
    /// </summary>
    void FunctionMoveStart(int iMoveStart)
    {
        m_kScale.z = 0;
        for (int i = m_kFunctionBtns.Count - 1; i >= iMoveStart; --i)
        {
            TweenPosition tp = m_kFunctionBtns[i].GetComponent<TweenPosition>();
            tp.from = m_kFunctionBtns[i].transform.localPosition;
            tp.ResetToBeginning();
            tp.onFinished.Clear();
            m_kScale.x = -layoutVo.buttonSize.x * ((i + 1) % layoutVo.maxButtonCount) - layoutVo.buttonSize.x / 2;
            m_kScale.y = -layoutVo.buttonSize.y * ((i + 1) / layoutVo.maxButtonCount) - layoutVo.buttonSize.y / 2;
            tp.to = m_kScale;
            tp.duration = 0.3f;
            tp.delay = 0f;
            tp.PlayForward();
        }

    }

    /// <summary>
    /// Adopts a button created elsewhere, applies the 0.85 scale, sets its tip, and lets
    /// ResetPosition snap all buttons into sorted slots.
    /// </summary>
    public void AddFunction(GameObject kFunctionBtn)
    {
        m_kScale.x = 0.85f;
        m_kScale.y = 0.85f;
        m_kScale.z = 1;
        kFunctionBtn.transform.parent = _anim.transform;
        kFunctionBtn.transform.localScale = m_kScale;

        FunctionBar functionBar = kFunctionBtn.GetComponent<FunctionBar>();
        m_kFunctionBtns.Add(functionBar);

        OperateGuideTipUpdate(functionBar);

        ResetPosition();
    }

    /// <summary>
    /// Replaces the list with the sorted one, so indexes match slots; with three per row, index 4
    /// lands in column 1, row 1.
    /// </summary>
    public void ResetPosition()
    {
        m_kScale.z = 0;
        m_kFunctionBtns = FunctionBar.Sort(m_kFunctionBtns);
        for (int i = 0; i < m_kFunctionBtns.Count; ++i)
        {
            m_kScale.x = -layoutVo.buttonSize.x * (i % layoutVo.maxButtonCount) - layoutVo.buttonSize.x / 2;
            m_kScale.y = -layoutVo.buttonSize.y * (i / layoutVo.maxButtonCount) - layoutVo.buttonSize.y / 2;
            m_kFunctionBtns[i].transform.localPosition = m_kScale;
        }
    }

    /// <summary>
    /// Needs a union whose level reaches the server's opening level before the time check runs.
    /// </summary>
    private bool CheckPartyInstanceOpen()
    {
        if (string.IsNullOrEmpty(Game.PlayerData.m_csUnionName) || Game.PlayerData.m_UnionInfo == null)
        {
            return false;
        }

        if (Game.PlayerData.m_UnionInfo.i32Level < Game.PlayerData.m_csServerConfig.GuildInstanceOpenGuildLevel)
        {
            return false;
        }

        // Builds the local time of day from server UTC seconds since 1970 plus the time zone
        // offset in seconds.
        System.DateTime dt = System.DateTime.Parse("1970-01-01 00:00:00").AddSeconds(Game.PlayerData.GetServerUtc() + Game.PlayerData.m_csServerConfig.m_iTimeZoneOff);
        for (int i = 0; i < Game.PlayerData.m_csServerConfig.GuildInstanceStartTimePerDay.Length; ++i)
        {
            // Start and end arrays are read in parallel, and both bounds are exclusive; start
            // 72000 and end 75600 open the window strictly between 20:00 and 21:00.
            if (dt.TimeOfDay.TotalSeconds > Game.PlayerData.m_csServerConfig.GuildInstanceStartTimePerDay[i])
            {
                if (dt.TimeOfDay.TotalSeconds < Game.PlayerData.m_csServerConfig.GuildInstanceEndTimePerDay[i])
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Maps a function id to its tip check; any other id returns without touching the button's
    /// alert.
    /// </summary>
    void OperateGuideTipUpdate(FunctionBar button)
    {
        if (null == button)
        {
            return;
        }

        bool bTip = false;
        switch (button.FunctionID)
        {
            case (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_PARTY_INSTANCE:
                bTip = OperateGuideTip.PartyInstanceTip();
                break;
            case (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_RICHSTORM:
                bTip = OperateGuideTip.AdventureActivityTip();
                break;
            case (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_FINE:
                bTip = OperateGuideTip.SplendidActivityTip();
                break;
            case (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_QUEST_CARAVAN:
                bTip = OperateGuideTip.CaravanInstanceTip();
                break;
            case (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_PARADE:
                bTip = OperateGuideTip.FashionShowTip();
                break;
            case (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_QUEST_ARENA:
                bTip = OperateGuideTip.ArenaInstanceTip();
                break;
            case (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_SIGN_IN:
                bTip = OperateGuideTip.SignInTip();
                break;
            default:
                return;
        }

        button.SetAlertTipActive(bTip);
    }
}
