/*
 * Drives the battle HUD: for each fight type it shows or hides panels, copies the fight panel's
 * HP, MP, SP, boss and rival values into sliders and labels, runs skill cooldowns and timers, and
 * shows pooled damage numbers and combo digits. Awake and Start set up the UI root, the event
 * handlers and the label pool. BattleUIInit must follow: it caches the scene controller, fight
 * panel and start frame and sets battleStart, which gates both OnFightDataUpdate and the
 * fixed-step BattleUpdate. Time runs in fight frames at 30 per second. A fight result sets
 * battleEnd and opens the result panel, either at once or after a delay; BattleUIUnInit tears down
 * the events, the pool and the chat panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TcpProto;

public class BattleUI : MonoBehaviourEx
{
    public Camera UICamera;
	public Transform PanelRoot;
    /// <summary>
    /// One-shot guard for the occupation near-end warning in GVGLeftTimeUpdate; GVGOccupyingSucc
    /// clears it so each new occupation can warn once.
    /// </summary>
    private bool m_bGVGOccupiedNearEnd = false;

    public GVGMiniMap m_kGVGMiniMap;
    public UILabel fastInfo;	
	public UILabel endlessInfo;	
    public UIJSControl m_kDefendStoneHPSlider;
	public UILabel m_kDefendTime;
	public Transform UIScreenZeroPoint;
	public GameObject m_kBuffIconPrefab;
	public UILabel txt_lv;
	
	public GameObject myInfo;
    public FriendBattleInfo friend1Info;
    public FriendBattleInfo friend2Info;
	
	public GameObject skillPanel;
	public GameObject onceSkillPanel;
    public GameObject auxiliaryPanel;
	public GameObject targetInfo;
	public BattleProcess m_kBattleProcess;
	public UISprite ico_attacked;
	public UILabel txt_attacked;
	public UISprite ico_comboattack;
	public UILabel txt_comboattack;
	public UISprite ico_combotime;
	public UILabel txt_combotime;
	
	public UIJSControl pic_battleui_hpbar;
	public UIJSControl pic_battleui_magicbar;
	public UIJSControl pic_battleui_powerbar;
	
	public GameObject skill1;		
	public GameObject skill2;
	public GameObject skill3;
	
	public GameObject pic_skill_cd_1;		
	public GameObject pic_skill_cd_2;
	public GameObject pic_skill_cd_3;
	
	public GameObject btn_pause;
	
	public GameObject PausePanel;
	
	public GameObject btn_continue;
	public GameObject btn_exitfight;
	
	public GameObject horseButton;
	public GameObject comradeButton;
	
	public GameObject MSbloodContainer;
	public UILabel MSBloodLabel;
	public UILabel DemonLevel;
	public UILabel m_kDemonGodName;
	public GameObject m_kBossHPSlider;
    public UILabel m_kBossHPLabel;
	public UILabel m_kBossName;
	public GameObject m_kBossHPSlider1;
    public UILabel m_kBossHPLabel1;
	public UILabel m_kBossName1;
	
	public GameObject evilInfo;
	public UILabel txt_eviltime;
	public UILabel txt_owntiem;
	
	public TweenAlpha bloodFrameTween;
	public GameObject speedLine;
	public GameObject buffContainer;
	
	public GameObject fightTimeCountDown;
	
	public GameObject arenaInfo;
	public UIJSControl pic_battleui_friendhpbar;
	public UILabel txt_friendlv;
	public UILabel txt_friendname;
    public UIJSControl m_kFriend2HPBar;
    public UILabel m_kFriend2Level;
    public UILabel m_kFriend2Name;
	
	public GameObject slowactionwintxt;
	public GameObject slowactionbg;
	
	public GameObject bossShow;
	public GameObject transparentbg;
	
	public Transform hurtValueLayer;
	
	public UIButton BtnAutoFight;
	public UISprite autoFightBtnBackground;
	public UILabel autoFightBtnName;
	public GameObject m_kAutoFightDisplay;
	
    /// <summary>
    /// Slots 0 and 1 are the character's two skills and slot 2 is the fashion skill; skillcd uses
    /// the same indexes.
    /// </summary>
    public UISprite[] skillIcons;
        
    public CDCountDown[] skillcd;
    
    /// <summary>
    /// One mask per star, switched on or off by CountdownUpdate when the star rating changes.
    /// </summary>
    public GameObject[] StarLevelMask;
    
    public UISprite GVGKillNumBack;
    public UILabel m_kGVGKillNum;
    public UILabel m_kGVGFighterNum;
    public UILabel m_kGVGLeftTime;
    public UISprite GVGOccupiedSlider;
    public UISprite m_kGVGOccupiedAvatar;
    public UILabel m_kGVGOccupiedCD;
    public UIJSControl m_kGVGOccupyingSlider;

    /// <summary>
    /// Guild index (0 or 1) that holds the occupied point, set by GVGOccupyingSucc and compared
    /// with the player's own guild index to pick own-side colours and texts.
    /// </summary>
    private int m_iOwnerIndex;
    /// <summary>
    /// GVG durations in seconds, copied from server config in the GUILDFIGHT branch of BattleUIInit
    /// and multiplied by 30 wherever they meet the frame counter; the -1 defaults remain in other
    /// fight types.
    /// </summary>
    private int m_iGVGNearEndTime = -1;
    private int m_iGVGOccupiedTime = -1;
    private int m_iGVGOccupiedNearEndTime = -1;
    private int m_iGVGOccupyingTime = -1;
    private int m_iGVGTime;
    /// <summary>
    /// Copied from GVG info at init and inserted into the left-time label text on every step.
    /// </summary>
    private UInt16 m_u16VieRank;
    private int mGVGKillNum = 0;
    
    private GameObject m_kGVGChatPanel;
    
    /// <summary>
    /// A frame limit whose meaning depends on the mode: the time limit (seconds times 30) for
    /// NORMAL, ELITE, GUARD, ENDLESS, HORSE_ENDLESS, FAST and the god fights, and the absolute
    /// occupation end frame set by GVGOccupyingSucc in guild fights.
    /// </summary>
    private uint m_uiMaxFrames;
    /// <summary>
    /// Second limit: the god fight's current end frame from m_i32GodCurrEndTime, or the end frame
    /// of an occupation in progress, set by SetGVGOccupyingSlider.
    /// </summary>
    private uint m_uiMaxFrames1;
    /// <summary>
    /// Fight frame at which the HUD clock starts; it is set at init and again on revive, so
    /// CountdownUpdate measures time since the latest start.
    /// </summary>
    private uint m_uiStartFrames;
    /// <summary>
    /// Wave total set from outside through SetMonsterWaveNum; when positive it replaces the fight
    /// data's monster count in the progress bar and in the guard wave cap.
    /// </summary>
    private int m_iMonsterWaveNum = 0;
    public PanelClipControl m_kClipControl;
    /// <summary>
    /// Star rating last applied to StarLevelMask; because it starts at 3, the masks are first
    /// touched only when the rating drops.
    /// </summary>
    private int currentStarLevel = 3;
    /// <summary>
    /// Reused scratch vector for the positions of pooled labels and, in CreateMiniChatPanel, for
    /// the chat panel's position and scale; each user writes the components it relies on before
    /// using it.
    /// </summary>
    private Vector3 m_kComboNumPos;
    private Vector3 m_kValuePos;
    /// <summary>
    /// Set to (1, 1, 1) in Start and reused as the local scale of damage labels and buff icons, so
    /// both appear at unit scale under their parents.
    /// </summary>
    private Vector3 m_kValueScale;
    private UnityEngine.Object ValuePrefab;
    /// <summary>
    /// Pool of idle damage labels; Start fills it with 20 off-screen instances and every hit passes
    /// it to ValueDisplay.DisplayHurt. BattleUIUnInit sets it to null.
    /// </summary>
    private List<GameObject> m_kValueDisplays;
    
    /// <summary>
    /// The player's live fight panel, cached by BattleUIInit; many refresh methods read it without
    /// a null check and rely on BattleUIInit having found one.
    /// </summary>
    private cs_fight_panel fightlevel;
    private js_scene_control sceneControl;
    
    private GameObject miniChatPanel;
    private Vector3 m_kBuffPos;
	/// <summary>
	/// Last combo string accepted by ShowCombo, reset to "0" at init and on revive, so repeated
	/// reports of the same count do not restart the combo animation.
	/// </summary>
	private string m_szPreCombo = "0";
    
	/// <summary>
	/// Set when the out-of-SP warning is shown and cleared by CloseEnergyLack five seconds later,
	/// which limits the warning to one per five seconds.
	/// </summary>
	bool isEnergyLack = false;
    /// <summary>
    /// Holds Time.time from the moment the fight result arrives; DelayShowBattleResult then
    /// overwrites it with the remaining wait in seconds.
    /// </summary>
    float fightEndTime = 0.0f;
	public BattleUI()
	{
	}
	
	/// <summary>
	/// Starts at -1, which makes DelayShowBattleResult wait; Revive(false) sets it to 0 so the
	/// result panel opens at once.
	/// </summary>
	private int resultDelay = -1;
	/// <summary>
	/// Runs before Start, so GameUI is bound to this HUD's camera and panel root before any panel
	/// is opened through it.
	/// </summary>
	void Awake () 
	{
        GameUI.Init(UICamera, PanelRoot, 0);
    }

    // Use this for initialization
    void Start () 
	{
        // These handlers drive the HUD from game events and stay registered until BattleUIUnInit
        // calls UnregisterAllEvent. GetRewardAnswer and END_FIGHT are the exceptions: exit and
        // timeout code below remove them earlier.
        PlatformManager.OnLevelStart(this);
		RegisterEvent(GameEvent.ResultAnswer, OnResultAnswer);
        RegisterEvent(GameEvent.LEVEL_FIGHT_DATA, OnFightDataUpdate);
        RegisterEvent(GameEvent.CAMPAIGN_FIGHT_RESULT, OnReceiveFightResult);
        RegisterEvent(GameEvent.GetRewardAnswer, OnGetRewardAnswer);
        RegisterEvent(GameEvent.LevelUpAnimation, OnLevelUpAnimation);
        RegisterEvent(GameEvent.JumpOutAnimation, OnJumpOutAnimation);
        RegisterEvent(GameEvent.END_FIGHT, OnFightEnd);
        RegisterEvent(GameEvent.LevelUpEffectFinish, OnLevelUpdate);
        RegisterEvent(GameEvent.ZeroRevenueNotify, OnZeroRevenueUpdate);
        RegisterEvent(GameEvent.ROLE_COMBATPOWER_CHANGE, OnCombatPowerUpdate);
        // Stores the current combat power and money in PublicTipPanel as the fight starts;
        // OnCombatPowerUpdate later calls tipPowerChange.
        PublicTipPanel.power = Game.PlayerData.GetRoleCombatPower();
        PublicTipPanel.nowMoney = (int)Game.PlayerData.m_u32Money;
        
        
        // Resets the shared fight-frame counter; the timer methods below overwrite it on each
        // step.
        BattleDataInfo.m_iFightFrames = 0;
        
        m_kClipControl.Init();
        		
        // Loads the damage label prefab once; ShowHurtNum makes more copies from it when the pool
        // runs low.
        ValuePrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/ValueDisplay/", "ValueDisplay");
		m_kValueScale.x = 1;
		m_kValueScale.y = 1;
		m_kValueScale.z = 1;
		
		// Pool labels are parked at (10000, 10000), far outside the visible UI, until a hit moves
		// one into place.
		m_kValuePos.x = 10000;
		m_kValuePos.y = 10000;
		
		m_kValueDisplays = new List<GameObject>();
		// Pre-creates 20 labels so early hits can reuse them instead of instantiating during
		// combat.
		for (int i = 0; i < 20; i++)
		{
			GameObject kValue = Instantiate(ValuePrefab) as GameObject;
			kValue.transform.parent = hurtValueLayer;
			kValue.transform.localPosition = m_kValuePos;
			kValue.transform.localScale = m_kValueScale;
			m_kValueDisplays.Add(kValue);
		}
	}

    /// <summary>
    /// Unity calls this at the fixed timestep, so timers, cooldowns and button polling update at
    /// that rate rather than once per rendered frame.
    /// </summary>
    void FixedUpdate()
    {
        BattleUpdate();
    }

    /// <summary>
    /// A nonzero error code in the result answer abandons the battle and loads the City scene.
    /// </summary>
    private void OnResultAnswer()
    {
        if (Game.PlayerData.m_ResultAnswer.m_i32ErrorCode != 0)
        {
            GlobalScene.StartLoad("City");
        }
    }
    
    /// <summary>
    /// Full redraw on each fight data packet. It is ignored until BattleUIInit has set battleStart,
    /// because the update methods need the cached fight panel.
    /// </summary>
    void OnFightDataUpdate()
    {
        if (Game.Battle.battleStart == false)
        {
            return;
        }
        
        UpdateTxt();
        ShowSkillIco();
        CdStart();
        UpdateEvilBlood();
        UpdateBossBlood();
        UpdateGuardBlood();
        
        ShowBuff();
        UpdateArenaRivalHpBar();
        showProcess();
        
        if (fightlevel != null)
        {
            if (fightlevel.m_blBoss)
            {
                ShowBossPic();
            }


            // m_blOutOfSp is compared with 1 as an integer flag; the warning shows only when no
            // earlier warning is still inside its five-second window.
            if (1 == fightlevel.m_blOutOfSp && false == isEnergyLack)
            {
                isEnergyLack = true;
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.strength_lack));
                Invoke("CloseEnergyLack", 5f);
            }
        }
    }
    
    /// <summary>
    /// Marks the battle as ended and hides the combat controls before anything else, so
    /// BattleUpdate stops polling buttons back on. Then, by fight type and result, it decides
    /// whether to open the result panel from here or to wait for the reward answer.
    /// </summary>
    void OnReceiveFightResult()
    {
        fightEndTime = Time.time;
        Game.Battle.battleEnd = true;
        
        winHide();
        int type = Game.PlayerData.m_csFightResult.m_i32FightResult.Get();
        // For the listed PvE types only a loss (0) opens the result from here; a win waits for
        // OnGetRewardAnswer. GOD, GODDESS and GUILDFIGHT open it for any result, and types not
        // listed, such as ARENA, open nothing in this switch.
        switch (Game.PlayerData.m_csFightData.m_u32Type)
        {
            case ZM_FIGHT_DATA_TYPE.NORMAL:
            case ZM_FIGHT_DATA_TYPE.ELITE:
            case ZM_FIGHT_DATA_TYPE.GUARD:
            case ZM_FIGHT_DATA_TYPE.ENDLESS:
            case ZM_FIGHT_DATA_TYPE.FAST:
            case ZM_FIGHT_DATA_TYPE.TEAMFIGHT:
            case ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS:
            case ZM_FIGHT_DATA_TYPE.CAR_ROB:
            case ZM_FIGHT_DATA_TYPE.QIN_GUARD:
                if (0 == type)
                {
                    DelayShowBattleResult();
                }
                break;
            case ZM_FIGHT_DATA_TYPE.GOD:
            case ZM_FIGHT_DATA_TYPE.GODDESS:
                DelayShowBattleResult();
                break;
            case ZM_FIGHT_DATA_TYPE.GUILDFIGHT:
            	EventWrapper.Dispatch(GameEvent.CloseGVGDeadPanel);
                DelayShowBattleResult();
                break;
        }

        // The raw result value is forwarded to RequestBattleReward for a loss (0) and for a win
        // (1); result 3 requests no reward and opens the result directly.
        if (0 == type)
        {
            UI.PlaySound("BattleLose");
            sceneControl.m_vSceneControl.RequestBattleReward(Game.PlayerData.m_csFightResult.m_i32FightResult.Get());
        }
        else if (1 == type)
        {
            // A win shows the slow-motion background and requests the reward; for most types the
            // result panel then comes from OnGetRewardAnswer.
            ShowSlowActionWinFlag();
            
            

            sceneControl.m_vSceneControl.RequestBattleReward(Game.PlayerData.m_csFightResult.m_i32FightResult.Get());
        }
        else if (type == 3) //提前退出战斗场景
        {

            UI.PlaySound("BattleLose");
            DelayShowBattleResult();                
        }
    }

    /// <summary>
    /// Opens the result panel once the battle reward arrives; a nonzero error code only logs a
    /// warning and leaves the panel closed.
    /// </summary>
    void OnGetRewardAnswer()
    {
        cs_get_reward_answer kInfo = Game.PlayerData.m_GetRewardAnswer;
        if (0 != kInfo.m_i32ErrorCode)
        {
            Debuger.LogWarning("BattleUI OnGetRewardAnswer error = " + kInfo.m_i32ErrorCode);
            return;
        }

        switch (kInfo.m_u32RewardType)
        {
            case ZM_GET_REWARD_TYPE.LEVEL_NORMAL:
            case ZM_GET_REWARD_TYPE.LEVEL_ELITE:
                {
                    // In a normal or elite level flagged as the player's own god level, this marks
                    // a demon arrival in player state before the result opens.
                    if (Game.PlayerData.m_GodLevelPanel.m_blSelfGodLevel)
                    {
                        Game.PlayerData.State.IsDemonBefall = true;
                    }
                    DelayShowBattleResult();
                }
                break;
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAMPAIGN_FAST_TOTAL:
                {
                    DelayShowBattleResult();
                }
                break;
            // The endless SUB reward types open nothing; only the matching TOTAL reward types
            // below open the result panel.
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAMPAIGN_ENDLESS_SUB:
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAMPAIGN_HORSE_ENDLESS_SUB:
                break;
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAMPAIGN_GUARD_TOTAL:
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_TEAM_CAMPAIGN:
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAMPAIGN_QIN_GUARD:
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAR_ROB:
            case ZM_GET_REWARD_TYPE.FIGHT_ARENA:
                {
                    DelayShowBattleResult();
                }
                break;
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAMPAIGN_ENDLESS_TOTAL:
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAMPAIGN_HORSE_ENDLESS_TOTAL:
                {
                    DelayShowBattleResult();
                }
                break;
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_DAILY_ADVENTURE:
                {
                    DelayShowBattleResult();
                }
                break;
        }
    }

    /// <summary>
    /// Opens the result panel after the end effects have had time to play: 5 seconds after the
    /// result for a win and 2 seconds otherwise, counted from fightEndTime.
    /// </summary>
    private void DelayShowBattleResult()
    {
        if (0 == resultDelay)
        {
            ShowBattleResult();
        }
        else
        {
            // 小于需要等待受击（删除）特效播放的时间， 战斗失败特效时间最长， 战斗成功有后续的动作，需要最长
            fightEndTime = (Game.PlayerData.m_csFightResult.m_i32FightResult.Get() == 1 ? 5 : 2) - (Time.time - fightEndTime);
            
            // Example: a win received at Time.time 100 and handled at 101.5 leaves 5 - 1.5 = 3.5
            // s, so ShowBattleResult is invoked after 3.5 s. A loss handled 3 s late gives -1, and
            // the panel opens at once.
            if (fightEndTime > 0.0f)
            {
                Invoke("ShowBattleResult", fightEndTime);
            }
            else
            {
                ShowBattleResult();
            }
        }
    }

    /// <summary>
    /// Opened by name through GameUI, which Awake bound to this HUD's camera and root.
    /// </summary>
    void ShowBattleResult()
    {
        GameUI.OpenPanel("battle_result");
    }
    
    void OnLevelUpAnimation()
    {
        sceneControl.m_vSceneControl.RoleLevelUp();
    }
    
    void OnJumpOutAnimation()
    {
        sceneControl.m_vSceneControl.RoleOut();
    }
    
    /// <summary>
    /// Reports result 0 to the scene controller; DemonGodLeftTimeUpdate also calls this directly
    /// when a god-fight timer runs out.
    /// </summary>
    void OnFightEnd()
    {
         sceneControl.m_vSceneControl.SetFightResult(0);
    }

    /// <summary>
    /// Runs on the level-up effect event and once at the end of BattleUIInit, so the label is
    /// correct from the start.
    /// </summary>
    void OnLevelUpdate()
    {
        txt_lv.text = "" + Game.PlayerData.m_MainChar.m_i32Level;
    }

    /// <summary>
    /// Only notify type 1 opens the zero-revenue panel; other types and a null info are ignored.
    /// </summary>
    void OnZeroRevenueUpdate()
    {
        if (Game.PlayerData.ZeroRevenueInfo != null && Game.PlayerData.ZeroRevenueInfo.NotifyType == 1)
        {
            UI.PromptUI.CreateZeroRevenuePanel();
        }
    }

    void OnCombatPowerUpdate()
    {
        PublicTipPanel.tipPowerChange();
    }
    
    public void HideSkills()
    {
        skillPanel.SetActive(false);
    }
    
    /// <summary>
    /// Brings the skill panel back unless the battle has ended or the fight is QIN_GUARD, whose
    /// BattleUIInit branch does not show the skill panel.
    /// </summary>
    public void ShowSkills()
    {
        if (!Game.Battle.battleEnd)
        {
            if (Game.Battle.type != ZM_FIGHT_DATA_TYPE.QIN_GUARD)
            {
                skillPanel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Runs once the scene is set up. It caches the scene controller and fight panel, records the
    /// start frame and sets battleStart, then activates the widgets each fight type uses and sets
    /// that type's frame limits. It must run before FixedUpdate or fight data events do any work,
    /// because both check battleStart and then use fightlevel.
    /// </summary>
    public void BattleUIInit(js_scene_control scene)
    {
        sceneControl = scene;
        Game.Battle.battleStart = true;
        
        myInfo.SetActive(true);
        
        m_szPreCombo = "0";
        
        fightlevel = Game.PlayerData.GetFightPanel();
        if (fightlevel != null)
        {
            // Start frame for the HUD clock; CountdownUpdate subtracts it from the panel's frame
            // counter.
            m_uiStartFrames = (uint)fightlevel.m_iFrames;
        }
        
        // 技能
        ShowSkillIco();
        SkillInit();
        
        switch (Game.Battle.type)
        {
            case ZM_FIGHT_DATA_TYPE.NORMAL:
                targetInfo.SetActive(true);
                m_kBattleProcess.gameObject.SetActive(true);
                skillPanel.SetActive(true);
                onceSkillPanel.SetActive(true);
				// Time limits arrive in seconds and are stored as frames at 30 per second; for
				// example, a 90 s limit gives 2700 frames.
				m_uiMaxFrames = (uint)(BattleDataInfo.battledata.m_i32TimeMax * 30);
				MpSpBarInit();
                // The pause button stays hidden only for the level at big and small index 0; every
                // other normal level shows it.
                if (BattleDataInfo.bigbattleindex == 0 && BattleDataInfo.smallbattleindex == 0)
                {
                }
                else
                {
                    btn_pause.SetActive(true);
                }
                // Auto fight unlocks by main task progress: the button shows once progress reaches
                // the server's threshold, so a threshold of 20 with progress 20 shows it.
                if (Game.PlayerData.m_csServerConfig.m_i32OpenAutoFight <= Game.PlayerData.m_i32MainTaskProgress)
                {
                    BtnAutoFight.gameObject.SetActive(true);
                }
                break;
            case ZM_FIGHT_DATA_TYPE.ELITE:
                btn_pause.SetActive(true);
                targetInfo.SetActive(true);
                m_kBattleProcess.gameObject.SetActive(true);
                skillPanel.SetActive(true);
                onceSkillPanel.SetActive(true);
				m_uiMaxFrames = (uint)(BattleDataInfo.battledata.m_i32TimeMax * 30);
				MpSpBarInit();
                if (Game.PlayerData.m_csServerConfig.m_i32OpenAutoFight <= Game.PlayerData.m_i32MainTaskProgress)
                {
                    BtnAutoFight.gameObject.SetActive(true);
                }
                break;
            case ZM_FIGHT_DATA_TYPE.ARENA:
                btn_pause.SetActive(true);
                arenaInfo.SetActive(true);
                skillPanel.SetActive(true);
                onceSkillPanel.SetActive(true);
				BtnAutoFight.gameObject.SetActive(true);
                // Arena shows the rival's name and level from BattleDataInfo;
                // UpdateArenaRivalHpBar drives the rival's HP bar later.
                txt_friendname.text = BattleDataInfo.arenaRival.m_szName;
                txt_friendlv.text = "" + BattleDataInfo.arenaRival.m_i32RoleLevel;
				MpSpBarInit();
                break;
            case ZM_FIGHT_DATA_TYPE.GOD:
            case ZM_FIGHT_DATA_TYPE.GODDESS:
                btn_pause.SetActive(true);
                evilInfo.SetActive(true);
                skillPanel.SetActive(true);
                onceSkillPanel.SetActive(true);
                MSbloodContainer.SetActive(true);
				BtnAutoFight.gameObject.SetActive(true);
                // God fights keep two limits, the overall end time and the current one;
                // DemonGodLeftTimeUpdate shows them as two countdowns.
                m_uiMaxFrames = (uint)(fightlevel.m_i32GodEndTime * 30);
                m_uiMaxFrames1 = (uint)(fightlevel.m_i32GodCurrEndTime * 30);
                MpSpBarInit();
                break;
            case ZM_FIGHT_DATA_TYPE.GUARD:
                btn_pause.SetActive(true);
                // Guard mode sets the progress bar's position tween to run between these two local
                // positions before activating it.
                m_kBattleProcess.gameObject.GetComponent<TweenPosition>().from = new Vector3(130f, -25f, 0f);
                m_kBattleProcess.gameObject.GetComponent<TweenPosition>().to = new Vector3(-655f, -25f, 0f);
                m_kBattleProcess.gameObject.SetActive(true);
                skillPanel.SetActive(true);
                onceSkillPanel.SetActive(true);
                BtnAutoFight.gameObject.SetActive(true);
                m_kDefendStoneHPSlider.transform.parent.gameObject.SetActive(true);
                m_uiMaxFrames = (uint)(fightlevel.m_i32GuardEndTime * 30);
                MpSpBarInit();
                break;
            case ZM_FIGHT_DATA_TYPE.QIN_GUARD:
                btn_pause.SetActive(true);
                m_kBattleProcess.gameObject.SetActive(true);
                BtnAutoFight.gameObject.SetActive(true);
                // QIN_GUARD shows no skill panels and skips MpSpBarInit. If SP is unlocked, only
                // the power bar appears, moved to the same spot MpSpBarInit uses when the MP bar
                // is absent.
                if (Game.PlayerData.m_i32MainTaskProgress >= Game.PlayerData.m_csServerConfig.m_i32OpenSp)
                {
                    pic_battleui_powerbar.gameObject.SetActive(true);
                    pic_battleui_powerbar.transform.localPosition = new Vector3(68, -46, 0);
                }
                break;
            case ZM_FIGHT_DATA_TYPE.ENDLESS:
                btn_pause.SetActive(true);
                skillPanel.SetActive(true);
                onceSkillPanel.SetActive(true);
                m_kBattleProcess.gameObject.SetActive(true);
                BtnAutoFight.gameObject.SetActive(true);
                m_uiMaxFrames = (uint)(fightlevel.m_i32GodEndTime * 30);
                MpSpBarInit();
                break;
            case ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS:
                btn_pause.SetActive(true);
                skillPanel.SetActive(true);
                onceSkillPanel.SetActive(true);
                m_kBattleProcess.gameObject.SetActive(true);
                BtnAutoFight.gameObject.SetActive(true);
                m_uiMaxFrames = (uint)(fightlevel.m_i32GodEndTime * 30);
                // HORSE_ENDLESS sets the time limit but does not call MpSpBarInit, so its MP and
                // SP bars are not turned on here.
                break;
            case ZM_FIGHT_DATA_TYPE.FAST:
                btn_pause.SetActive(true);
                skillPanel.SetActive(true);
                onceSkillPanel.SetActive(true);
                m_kBattleProcess.gameObject.SetActive(true);
                BtnAutoFight.gameObject.SetActive(true);
                m_uiMaxFrames = (uint)(fightlevel.m_i32GodEndTime * 30);
				MpSpBarInit();
                break;
            case ZM_FIGHT_DATA_TYPE.TEAMFIGHT:
                btn_pause.SetActive(true);
                m_kBattleProcess.gameObject.SetActive(true);
                skillPanel.SetActive(true);
                onceSkillPanel.SetActive(true);
                BtnAutoFight.gameObject.SetActive(true);
                MpSpBarInit();
                // Lists the other party members by skipping entries whose name matches the
                // player's role name. The first two others fill friend1Info and friend2Info; any
                // further ones are counted but not shown.
                int otherCount = 0;
				for (int i = 0; i < Game.PlayerData.m_csFightData.m_i32RoleDataNum; i++)
                {
                    if (Game.PlayerData.GetFightPanel(i).m_szName != Game.PlayerData.m_szRoleName)
                    { 
                    	if (0 == otherCount)
                    	{
                    		friend1Info.gameObject.SetActive(true);
							friend1Info.Create(Game.PlayerData.GetFightPanel(i));
                    	}
                    	else if (1 == otherCount)
                    	{
                    		friend2Info.gameObject.SetActive(true);
							friend2Info.Create(Game.PlayerData.GetFightPanel(i));

                    	}
                        otherCount++;
                    }
                }
                break;
            case ZM_FIGHT_DATA_TYPE.GUILDFIGHT:
                btn_pause.SetActive(true);
                skillPanel.SetActive(true);
                onceSkillPanel.SetActive(true);
                BtnAutoFight.gameObject.SetActive(true);
                // Guild fight timings and rank are copied from server config and GVG info once
                // here; GVGLeftTimeUpdate reads them on every fixed step.
                m_iGVGTime = Game.PlayerData.m_csServerConfig.m_iGVGTime;
                m_iGVGNearEndTime = Game.PlayerData.m_csServerConfig.m_iGVGNearEndTime;
                m_iGVGOccupiedTime = Game.PlayerData.m_csServerConfig.m_iGVGOccupiedTime;
                m_iGVGOccupiedNearEndTime = Game.PlayerData.m_csServerConfig.m_iGVGOccupiedNearEndTime;
                m_iGVGOccupyingTime = Game.PlayerData.m_csServerConfig.m_iGVGOccupyingTime;
                m_u16VieRank = Game.PlayerData.m_kGVGInfo.m_u16VieRank;
                mGVGKillNum = GVGKillNumInit();
                m_kGVGKillNum.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleUI_12) + mGVGKillNum;
                // The kill counter's background is 17 units wider than the label's current width,
                // so it follows the length of the text.
                GVGKillNumBack.width = m_kGVGKillNum.width + 17;
                GameUITool.SetParentActive(GVGKillNumBack, true);
                GameUITool.SetParentActive(m_kGVGLeftTime, true);
                GameUITool.SetParentParentActive(GVGOccupiedSlider, true);
                MpSpBarInit();
                CreateMiniChatPanel();
                break;
            case ZM_FIGHT_DATA_TYPE.CAR_ROB:
                btn_pause.SetActive(true);
                skillPanel.SetActive(true);
                onceSkillPanel.SetActive(true);
                arenaInfo.SetActive(true);
                BtnAutoFight.gameObject.SetActive(true);
                MpSpBarInit();
                break;
        }
        // The comrade button keeps its portrait only when a comrade name is set and the type is
        // NORMAL, ELITE or GUARD. The sprite is chosen by career plus one, so career 0 gives
        // common_rolehead_1; otherwise the button is hidden. SetFriendIcoVisible can show it again
        // on each step if the panel reports friends.
        if (BattleDataInfo.FightComradeName != null)
        {
			
            if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.NORMAL || Game.Battle.type == ZM_FIGHT_DATA_TYPE.ELITE || Game.Battle.type == ZM_FIGHT_DATA_TYPE.GUARD)
            {
            	comradeButton.GetComponentInChildren<UISprite>().spriteName = "common_rolehead_" + (BattleDataInfo.FightComradeCareer + 1);
            }
            else
            {
                comradeButton.SetActive(false);
            }
        }
        else
        {
            comradeButton.SetActive(false);
        }
        
        // Final refresh, so buffs, progress, bars and level show correct values before the first
        // fight data event.
        ShowBuff();
        showProcess();
		UpdateTxt();
		
		OnLevelUpdate();
    }
    
    /// <summary>
    /// Shows the MP and SP bars when main task progress has reached the server's unlock value and,
    /// if a fight panel exists, the fight gives a positive maximum. When SP is on but MP is off,
    /// the power bar moves to (68, -46). The method only turns bars on; it never hides them.
    /// </summary>
    public void MpSpBarInit()
    {
        cs_packet_event_config kConfig = Game.PlayerData.m_csServerConfig;

        bool openMp = Game.PlayerData.m_i32MainTaskProgress >= kConfig.m_i32OpenMp;
        bool openSp = Game.PlayerData.m_i32MainTaskProgress >= kConfig.m_i32OpenSp;
        
        if (fightlevel != null)
        {
            openMp = openMp && fightlevel.m_i32MaxMp > 0;
            openSp = openSp && fightlevel.m_i32MaxSp > 0;
        }
        
        if (openMp)
        {
            pic_battleui_magicbar.gameObject.SetActive(true);
        }
        if (openSp)
        {
            if (!openMp)
            {
                pic_battleui_powerbar.transform.localPosition = new Vector3(68, -46, 0);
            }
            pic_battleui_powerbar.gameObject.SetActive(true);
        }
    }
    
    private int GVGKillNumInit()
    {
    	//服务器不发数据，先禁用
    	return 0;
    }
    
    /// <summary>
    /// On false, sets resultDelay to 0 so the next DelayShowBattleResult opens the panel
    /// immediately. On true, it uses up one free revive, resets the combo and hit icons and stats,
    /// and restarts the clock from the current frame before redrawing skills, buffs and bars.
    /// </summary>
    public void Revive(bool isRevived)
    {
        if (!isRevived)
        {
            resultDelay = 0;
            return;
        }
        --fightlevel.FreeReviveTimes;
        ico_combotime.spriteName = "common_hittimeflag";
        ico_attacked.spriteName = "common_hitcountflag";
        ico_comboattack.spriteName = "common_comobhitflag";
        txt_combotime.GetComponent<TweenColor>().enabled = false;
        fightlevel.m_i32AttackCombMin = 0;
        fightlevel.m_i32HittedMax = 0;
        
        // Restarting from the current frame makes CountdownUpdate count the revived attempt from
        // zero.
        m_uiStartFrames = (uint)fightlevel.m_iFrames;
        m_szPreCombo = "0";
        
        ShowSkillIco();
        SkillInit();
        
        ShowBuff();
        showProcess();
		UpdateTxt();
    }
    
    /// <summary>
    /// Clears battleStart first, so FixedUpdate and the fight data handler stop touching the HUD.
    /// It then drops every event handler and destroys the pooled damage labels and the guild chat
    /// panel.
    /// </summary>
    public void BattleUIUnInit()
    {
        Game.Battle.battleStart = false;
        UnregisterAllEvent();
        
        if (m_kValueDisplays != null)
        {
            for (int i = 0; i < m_kValueDisplays.Count; i++)
            {
                GameUITool.Destroy(m_kValueDisplays[i]);
                m_kValueDisplays[i] = null;
            }
            m_kValueDisplays = null;
        }
        
        RemoveMiniChatPanel();
    }
    
    /// <summary>
    /// Used only in guild fights: creates a mini chat panel bound to the guild channel under the
    /// screen zero point at (350, 110) with unit scale. Its panel gets depth 15 and its list panel
    /// depth 16.
    /// </summary>
    private void CreateMiniChatPanel()
    {
        miniChatPanel = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Chat/", "MiniChatPanel")) as GameObject;
        miniChatPanel.GetComponent<UIPanel>().depth = 15;
		miniChatPanel.transform.parent = UIScreenZeroPoint;
		// m_kValuePos is borrowed here as a scratch vector, first for the position and then for
		// the scale, and is left at (1, 1, 1).
		m_kValuePos.x = 350f;
		m_kValuePos.y = 110f;
		m_kValuePos.z = 0;
        miniChatPanel.transform.localPosition = m_kValuePos;
		m_kValuePos.x = 1;
		m_kValuePos.y = 1;
		m_kValuePos.z = 1;
        miniChatPanel.transform.localScale = m_kValuePos;

        MiniChatPanel chatPanel = miniChatPanel.GetComponent<MiniChatPanel>();
        chatPanel.Init(ChatChannelType.Guild);
        chatPanel.ListRoot.parent.GetComponent<UIPanel>().depth = 16;
    }
    
    /// <summary>
    /// Does nothing when no chat panel exists; otherwise the chat panel cleans up through Remove
    /// before it is destroyed and the reference is cleared.
    /// </summary>
    private void RemoveMiniChatPanel()
    {
        if (null != miniChatPanel)
		{
            miniChatPanel.GetComponent<MiniChatPanel>().Remove();
			GameUITool.Destroy(miniChatPanel);
			miniChatPanel = null;
		}
    }

    /// <summary>
    /// Polled on each fixed step: a panel m_blAutoFight of 1 selects the cancel sprite and
    /// BattleUI_1 text, and any other value selects the auto sprite and BattleUI_2 text.
    /// </summary>
    void ShowAutoBattleBtn()
    {
		if (fightlevel != null)
		{
			if (fightlevel.m_blAutoFight == 1)
			{
				autoFightBtnBackground.spriteName = "common_battle_canelauto";
				autoFightBtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleUI_1);
			}
			else
			{
				autoFightBtnBackground.spriteName = "common_battle_auto";
				autoFightBtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleUI_2);
			}
		}
    }

    void ShowSlowActionWinFlag()
    {
        slowactionbg.SetActive(true);
    }

    void showRoleWin()
    {
        sceneControl.m_vSceneControl.RoleWin();
    }
	
	/// <summary>
	/// Hides buffs, the comrade button, the skill panels, the auto-fight controls and the pause
	/// button when the result arrives. BattleUpdate does not show them again, because battleEnd is
	/// set before this call.
	/// </summary>
	public void winHide()
	{
		buffContainer.SetActive(false);
		comradeButton.SetActive(false);

        skillPanel.SetActive(false);
        onceSkillPanel.SetActive(false);
        BtnAutoFight.gameObject.SetActive(false);
        m_kAutoFightDisplay.SetActive(false);
        btn_pause.SetActive(false);
	}
	
	/// <summary>
	/// Activates the boss display for the fight type when a boss HP maximum is positive: the god
	/// container with name and level for GOD and GODDESS, each boss slider with a positive maximum
	/// for TEAMFIGHT, and the first slider otherwise.
	/// </summary>
	public void ShowBossPic()
	{
        switch (Game.Battle.type)
        {
			case ZM_FIGHT_DATA_TYPE.GODDESS:
			case ZM_FIGHT_DATA_TYPE.GOD:
                if (fightlevel.m_i32GodMaxHp > 0)
                {
					MSbloodContainer.SetActive(true);					
                    m_kDemonGodName.text = fightlevel.m_szGodName;
                    GameUITool.SetLabel(DemonLevel, fightlevel.m_i32GodLevel.ToString());
                    GameUITool.SetParentActive(DemonLevel,  true);
                }
                break;
            case ZM_FIGHT_DATA_TYPE.TEAMFIGHT:
                if (fightlevel.m_i32GodMaxHp > 0)
                {
                    m_kBossHPSlider.SetActive(true);
                    m_kBossName.text = fightlevel.m_szGodName;
                }
                if (fightlevel.m_i32God2MaxHp > 0)
                {
                    m_kBossHPSlider1.SetActive(true);
                    m_kBossName1.text = fightlevel.m_szGod2Name;
                }
                break;
            default:
				if (fightlevel.m_i32GodMaxHp > 0)
                {
                	m_kBossHPSlider.SetActive(true);
                    m_kBossName.text = fightlevel.m_szGodName;
                }
                break;
        }
    }

    /// <summary>
    /// Hides the boss intro and its backdrop and resumes the paused scene.
    /// </summary>
    public void BossShowComplete()
    {
        bossShow.SetActive(false);
        transparentbg.SetActive(false);
        sceneControl.m_vSceneControl.Resume();
    }
    
    /// <summary>
    /// Unlike BossShowComplete, this destroys the boss intro objects and nulls their fields, so
    /// later code touching bossShow or transparentbg finds null; it then resumes the scene.
    /// </summary>
    public void PauseSceen()
    {
    	GameUITool.Destroy(bossShow);
    	bossShow = null;
        GameUITool.Destroy(transparentbg);
        transparentbg = null;
		sceneControl.m_vSceneControl.Resume();
    }
    
    /// <summary>
    /// Each rival bar shows HP over maximum and is skipped when the maximum is not positive; for
    /// example, 300 of 1200 fills 0.25. CAR_ROB also refreshes the rivals' names and levels and
    /// reveals the second rival's bar when that rival has a maximum.
    /// </summary>
    public void UpdateArenaRivalHpBar()
    {
		if (fightlevel != null)
		{
	        switch(Game.Battle.type)
	        {
	        	case ZM_FIGHT_DATA_TYPE.ARENA:
					if(fightlevel.m_i32GodMaxHp > 0 )
					{
						pic_battleui_friendhpbar.SliderValueControl((float)fightlevel.m_i32GodHp.Get()/(float)fightlevel.m_i32GodMaxHp);
					}
	        		break;
                case ZM_FIGHT_DATA_TYPE.CAR_ROB:
                    if (fightlevel.m_i32GodMaxHp > 0)
                    {
                        txt_friendname.text = fightlevel.m_szGodName;
                        txt_friendlv.text = "" + fightlevel.m_i32RoleLevel;
                        pic_battleui_friendhpbar.SliderValueControl((float)fightlevel.m_i32GodHp.Get() / (float)fightlevel.m_i32GodMaxHp);
                    }
                    if (fightlevel.m_i32God2MaxHp > 0)
                    {
                        m_kFriend2Name.text = fightlevel.m_szGod2Name;
                        m_kFriend2Level.text = "" + fightlevel.m_i32Role2Level;
                        m_kFriend2HPBar.SliderValueControl((float)fightlevel.m_i32God2Hp / (float)fightlevel.m_i32God2MaxHp);
                        m_kFriend2HPBar.transform.parent.gameObject.SetActive(true);
                    }
                    break;
	        }
		}
    }
    
    /// <summary>
    /// Refreshes the boss HP values first, so the slide-in tween shows current numbers. God fights
    /// slide the god container; other types slide whichever boss sliders have a positive maximum.
    /// </summary>
    public void BossHPSliderTween()
    {
        switch (Game.Battle.type)
        {
            case ZM_FIGHT_DATA_TYPE.GOD:
            case ZM_FIGHT_DATA_TYPE.GODDESS:
                UpdateEvilBlood();
                MSbloodContainer.GetComponent<TweenPosition>().PlayForward();
                break;
            default:
				UpdateBossBlood();
				if (fightlevel.m_i32GodMaxHp > 0)
				{
					m_kBossHPSlider.GetComponent<TweenPosition>().PlayForward();
				}
				if (fightlevel.m_i32God2MaxHp > 0)
				{
					m_kBossHPSlider1.GetComponent<TweenPosition>().PlayForward();
				}
                break;
        }
    }

    /// <summary>
    /// Only for GOD and GODDESS with a positive maximum: the multi-bar value is HP over maximum and
    /// the label reads HP/max, so 4500 of 9000 gives 0.5 and "4500/9000".
    /// </summary>
    public void UpdateEvilBlood()
    {
        if ((Game.Battle.type != ZM_FIGHT_DATA_TYPE.GOD && Game.Battle.type != ZM_FIGHT_DATA_TYPE.GODDESS) || fightlevel.m_i32GodMaxHp <= 0)
        {
            return;
        }
        if (fightlevel.m_i32GodMaxHp <= 0)
        {
            MSbloodContainer.SetActive(false);
        }
        else
        {
            UIMultiBloodVolume kBlood = MSbloodContainer.GetComponent<UIMultiBloodVolume>();

            kBlood.value = (float)fightlevel.m_i32GodHp.Get() / (float)fightlevel.m_i32GodMaxHp;
            kBlood.UpdateValue();
            MSBloodLabel.text = fightlevel.m_i32GodHp.Get() + "/" + fightlevel.m_i32GodMaxHp;
        }
    }
	
	/// <summary>
	/// GUARD mode only: the defend stone slider shows guard HP over its maximum, so 600 of 800
	/// gives 0.75.
	/// </summary>
	public void UpdateGuardBlood()
	{
		// 守神之路
        if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.GUARD)
        {
            float val = (float)fightlevel.m_i32GuardHp / (float)fightlevel.m_i32GuardMaxHp;
            m_kDefendStoneHPSlider.SliderValueControl(val);
        }
	}

    public void UpdateFastScore()
    {
        if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.FAST)
        {
            cs_campaign_fast_rank_base item = Game.PlayerData.m_CampaignFastRankPanel.m_pcsCampaignFastRankBase[Game.Battle.fightSubId];
        }
    }

    /// <summary>
    /// Each of the two bosses is handled only when its maximum is positive. A boss at zero HP or
    /// below has its slider hidden; otherwise the multi-bar and the HP/max label are updated.
    /// </summary>
    public void UpdateBossBlood()
    {
        if (fightlevel.m_i32GodMaxHp > 0)
        {
            if (fightlevel.m_i32GodHp.Get() <= 0)
            {
                m_kBossHPSlider.SetActive(false);
            }
            else
            {
                UIMultiBloodVolume kBlood = m_kBossHPSlider.GetComponent<UIMultiBloodVolume>();

                kBlood.value = (float)fightlevel.m_i32GodHp.Get() / (float)fightlevel.m_i32GodMaxHp;
                kBlood.UpdateValue();
                m_kBossHPLabel.text = fightlevel.m_i32GodHp.Get() + "/" + fightlevel.m_i32GodMaxHp;
            }
        }

        if (fightlevel.m_i32God2MaxHp > 0)
        {
            if (fightlevel.m_i32God2Hp <= 0)
            {
                m_kBossHPSlider1.SetActive(false);
            }
            else
            {
                UIMultiBloodVolume kBlood = m_kBossHPSlider1.GetComponent<UIMultiBloodVolume>();

                kBlood.value = (float)fightlevel.m_i32God2Hp / (float)fightlevel.m_i32God2MaxHp;
                kBlood.UpdateValue();
                m_kBossHPLabel1.text = fightlevel.m_i32God2Hp + "/" + fightlevel.m_i32God2MaxHp;
            }
        }
    }
    
    /// <summary>
    /// Callback for the fight countdown, set in ShowArenaTimeCountDown; it resumes the scene that
    /// method paused.
    /// </summary>
    public void CountDownComplete()
    {
        
        sceneControl.m_vSceneControl.Resume();
    }
    
    /// <summary>
    /// Fixed-step polling that runs only between BattleUIInit and BattleUIUnInit. While battleEnd
    /// is false, each type updates its own set of timers, cooldowns and buttons. After the end,
    /// some types hide the boss bars, the god container or the occupying slider.
    /// </summary>
    void BattleUpdate()
    {
        if (Game.Battle.battleStart == false)
        {
            return;
        }
        
        switch (Game.Battle.type)
        {
            case ZM_FIGHT_DATA_TYPE.NORMAL:
            case ZM_FIGHT_DATA_TYPE.ELITE:
                // 刷新技能CD
                if (!Game.Battle.battleEnd)
                {
                    
                    SpellCooldownUpdate();
                    // Only NORMAL and ELITE run CountdownUpdate, so the clock and star rating
                    // exist only in these modes.
                    CountdownUpdate();
                    SetHorseIcoVisible();
                    SetFriendIcoVisible();
                    ShowAutoBattleBtn();
                }
                else
                {
                    m_kBossHPSlider.SetActive(false);
                    m_kBossHPSlider1.SetActive(false);
                }
                break;
            case ZM_FIGHT_DATA_TYPE.GOD:
            case ZM_FIGHT_DATA_TYPE.GODDESS:
                // 刷新技能CD
                if (!Game.Battle.battleEnd)
                {
                    SpellCooldownUpdate();
                    DemonGodLeftTimeUpdate();
                    SetHorseIcoVisible();
					SetFriendIcoVisible();
                    ShowAutoBattleBtn();
                }
                else
                {
                    MSbloodContainer.SetActive(false);
                }
                break;
            case ZM_FIGHT_DATA_TYPE.GUILDFIGHT:
                if (!Game.Battle.battleEnd)
                {
                	
                    SpellCooldownUpdate();
                    GVGFighterNumUpdate();
                    GVGLeftTimeUpdate();
                    SetHorseIcoVisible();
                    ShowAutoBattleBtn();
                }
                else
                {
                   m_kGVGOccupyingSlider.transform.parent.gameObject.SetActive(false); 
                }
                break;
            case ZM_FIGHT_DATA_TYPE.GUARD:
                // 刷新技能CD
                if (!Game.Battle.battleEnd)
                {
                    SpellCooldownUpdate();
                    SetFriendIcoVisible();
                    SetHorseIcoVisible();
                    ShowAutoBattleBtn();
                }
                break;
            case ZM_FIGHT_DATA_TYPE.FAST:
                // 刷新技能CD
                if (!Game.Battle.battleEnd)
                {
                    SpellCooldownUpdate();
                    SetHorseIcoVisible();
                    ShowAutoBattleBtn();
                }
                break;
            case ZM_FIGHT_DATA_TYPE.ENDLESS:
                // 刷新技能CD
                if (!Game.Battle.battleEnd)
                {
                    SpellCooldownUpdate();
                    SetHorseIcoVisible();
                    ShowAutoBattleBtn();
                }
                break;
            case ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS:
                if (!Game.Battle.battleEnd)
                {
                    SetHorseIcoVisible();
                    ShowAutoBattleBtn();
                }
                break;
            case ZM_FIGHT_DATA_TYPE.ARENA:
                if (!Game.Battle.battleEnd)
                {
                    SpellCooldownUpdate();
                    SetHorseIcoVisible();
                    ShowAutoBattleBtn();
                }
                break;
            case ZM_FIGHT_DATA_TYPE.CAR_ROB:
                if (!Game.Battle.battleEnd)
                {
                    SpellCooldownUpdate();
                    SetHorseIcoVisible();
                    ShowAutoBattleBtn();
					// A positive caravan stop state reports result 3 to the scene controller; the
					// check repeats on every fixed step while battleEnd stays false.
					if (Game.PlayerData.State.CaravanFightStopState > 0)
					{
                        sceneControl.m_vSceneControl.SetFightResult(3);
                    }
                }
                break;
            default:
                if (!Game.Battle.battleEnd)
                {
                    SpellCooldownUpdate();
                    SetHorseIcoVisible();
                    SetFriendIcoVisible();
                    ShowAutoBattleBtn();
                }
                else
                {
                    m_kBossHPSlider.SetActive(false);
                    m_kBossHPSlider1.SetActive(false);
                }
                break;
        }
    }
    
    /// <summary>
    /// Starts the countdown widget with CountDownComplete as its callback and pauses the scene
    /// until the countdown finishes.
    /// </summary>
    void ShowArenaTimeCountDown()
    {
        fightTimeCountDown.GetComponent<FightTimeCountDown>().callback = CountDownComplete;
        fightTimeCountDown.GetComponent<FightTimeCountDown>().ShowCountDown();
        sceneControl.m_vSceneControl.Pause();
    }
    
    /// <summary>
    /// The horse button follows the panel's horse count: shown when positive and hidden at zero or
    /// below. Without a fight panel nothing changes.
    /// </summary>
    void SetHorseIcoVisible()
    {
		if (fightlevel == null)
		{
			return;
		}
		if (fightlevel.m_i32HorseNum <= 0)
		{
			horseButton.SetActive(false);
		}
		else
		{
			horseButton.SetActive(true);
		}
    }

	/// <summary>
	/// The comrade button follows the panel's friend count in the same way, so in the modes that
	/// poll this, it can reappear after BattleUIInit hid it.
	/// </summary>
	void SetFriendIcoVisible()
    {
		if (fightlevel == null)
		{
			return;
		}
		if (fightlevel.m_i32FriendNum <= 0)
		{
			comradeButton.SetActive(false);
		}
		else
		{
			comradeButton.SetActive(true);
		}
    }
	
    /// <summary>
    /// Ignored while the scene is already paused. TEAMFIGHT and GUILDFIGHT only show the pause
    /// panel and keep running. Other types also set Time.timeScale to 0, which stops Unity's
    /// FixedUpdate and with it BattleUpdate, and pause the scene.
    /// </summary>
    public void ClickPauseBtn()
    {
		if (sceneControl.m_vSceneControl.IsPause())
        {
            return;
        }
        btn_pause.SetActive(false);
        SetPausePanelVisible(true);
        switch (Game.Battle.type)
        {
            case ZM_FIGHT_DATA_TYPE.TEAMFIGHT:
            case ZM_FIGHT_DATA_TYPE.GUILDFIGHT:
                break;
            default:
                Time.timeScale = 0;
                sceneControl.m_vSceneControl.Pause();
                break;
        }
    }
    
    /// <summary>
    /// Mirror of ClickPauseBtn: it restores timeScale 1 and resumes the scene, except in TEAMFIGHT
    /// and GUILDFIGHT.
    /// </summary>
    public void ClickContinueBtn()
    {
        btn_pause.SetActive(true);
        SetPausePanelVisible(false);
        switch (Game.Battle.type)
        {
            case ZM_FIGHT_DATA_TYPE.TEAMFIGHT:
            case ZM_FIGHT_DATA_TYPE.GUILDFIGHT:
                break;
            default:
                Time.timeScale = 1;
                sceneControl.m_vSceneControl.Resume();
                break;
        }
    }
    
    /// <summary>
    /// GetRewardAnswer is unregistered first, so the reply to RequestBattleReward(0) no longer
    /// reaches OnGetRewardAnswer and cannot open the result panel while the player leaves.
    /// </summary>
    public void ClickExitFightBtn()
    {
        UnregisterEvent(GameEvent.GetRewardAnswer);
        switch (Game.Battle.type)
        {
            case ZM_FIGHT_DATA_TYPE.ARENA:
                sceneControl.m_vSceneControl.RequestBattleReward(0);
				PublicTipPanel.HideWaitServerPacket();
                // Arena exit switches the type to ARENA_PORTAL before loading level_PK, so the
                // next scene sees the portal type.
                Game.Battle.type = ZM_FIGHT_DATA_TYPE.ARENA_PORTAL;
                GlobalScene.StartLoad("level_PK");
                break;
            case ZM_FIGHT_DATA_TYPE.TEAMFIGHT:
                sceneControl.m_vSceneControl.RequestBattleReward(0);
				PublicTipPanel.HideWaitServerPacket();
                EventWrapper.Dispatch(GameEvent.BattleButtonClickQuit);
                break;
            case ZM_FIGHT_DATA_TYPE.GUILDFIGHT:
                // Guild exit turns auto fight off in both the panel and the role AI and refreshes
                // the button. Instead of requesting a reward, it sends a PLAYER_LEAVE control
                // command with all three parameters zeroed.
                if (fightlevel != null)
                {
                    fightlevel.m_blAutoFight = 0;
                }
                sceneControl.m_vSceneControl.m_jsRoleAI.m_blAutoFight = 0;
                ShowAutoBattleBtn();
                Game.PlayerData.m_ControlOperate.m_i32Param1 = 0;
                Game.PlayerData.m_ControlOperate.m_i32Param2 = 0;
                Game.PlayerData.m_ControlOperate.m_i32Param3 = 0;
                Game.PlayerData.m_ControlOperate.m_u32CommandId = ZM_CONTROL_COMMAND.PLAYER_LEAVE;
                Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CONTROL_COMMAND);
                EventWrapper.Dispatch(GameEvent.BattleButtonClickQuit);
                break;
            case ZM_FIGHT_DATA_TYPE.CAR_ROB:
                sceneControl.m_vSceneControl.RequestBattleReward(0);
				PublicTipPanel.HideWaitServerPacket();
                // Caravan exit clears the cached caravan detail and loads the caravan level named
                // in server config.
                Game.PlayerData.m_kCaravanOperateAnswer.m_kCaravanDetail = null; 
                Game.Battle.type = ZM_FIGHT_DATA_TYPE.CARAVAN_PORTAL;
                GlobalScene.StartLoad(Game.PlayerData.m_csServerConfig.m_szCaravanLevelName);
                break;
            default:
                sceneControl.m_vSceneControl.RequestBattleReward(0);
				PublicTipPanel.HideWaitServerPacket();
                EventWrapper.Dispatch(GameEvent.BattleButtonClickQuit);
                break;
        }
    }
    
	void SetPausePanelVisible(bool p_visible)
    {
        PausePanel.SetActive(p_visible);
    }
    
    /// <summary>
    /// Sets availability for the three skill slots. Slots 0 and 1 follow the panel's m_blMp flag
    /// for skills whose level is above 0, and slot 2 follows the fashion skill when its id is
    /// positive. Slots that fail these tests keep their previous isAvailable.
    /// </summary>
    public void ShowSkillIco()
    {
        cs_packet_skill_base[] kSkillArray = Game.PlayerData.m_MainChar.m_pSkill.m_pSkillArray;

        for (int i = 0; i < 2; i++)
        {
            if (kSkillArray[i].m_pcsSkill.m_i32SkillLevel > 0)
            {
                if (fightlevel.m_pSkill[i].m_blMp)
                {
                    skillcd[i].isAvailable = true;
                }
                else
                {
                    skillcd[i].isAvailable = false;
                }
            }
        }
        if (fightlevel.m_pFashionSkill[0].m_u32SkillId > 0)
        {
            if (fightlevel.m_pFashionSkill[0].m_blMp)
            {
                skillcd[2].isAvailable = true;
            }
            else
            {
                skillcd[2].isAvailable = false;
            }
        }
    }
    
    /// <summary>
    /// Rebuilds the buff row with one icon per passive skill, spaced 40 units apart from x 0; three
    /// passives land at x 0, 40 and 80.
    /// </summary>
    public void ShowBuff()
    {
        ClearBuff();
        m_kBuffPos.y = 0;
        m_kBuffPos.z = 0;
        for (int i = 0; i < fightlevel.m_i32PassiveSkillNum; ++i)
        {
			m_kBuffPos.x = i * 40f;
            GameObject kBuff = Instantiate(m_kBuffIconPrefab) as GameObject;
            kBuff.transform.parent = buffContainer.transform;
            kBuff.transform.localPosition = m_kBuffPos;
			kBuff.transform.localScale = m_kValueScale;
            kBuff.GetComponent<BufferIco>().Show(fightlevel.m_pPassiveSkill[i]);
        }
    }
    
    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so childCount stays fixed while this
    /// loop walks the children by index.
    /// </summary>
    void ClearBuff()
    {
        for (int i = 0; i < buffContainer.transform.childCount; ++i)
        {
            GameObject kBuff = buffContainer.transform.GetChild(i).gameObject;
            Destroy(kBuff);
            kBuff = null;
        }
    }

    /// <summary>
    /// Looks up each learned skill's icon in the table and shows its slot, hiding the slots of
    /// unlearned skills. Slot 2 shows the fashion skill icon when its id is positive.
    /// </summary>
    public void SkillInit()
    {
        cs_packet_skill_base[] kSkillArray = Game.PlayerData.m_MainChar.m_pSkill.m_pSkillArray;
        cs_table cs = dbc.m_Table;
        string spriteName = string.Empty;
        
        for (int i = 0; i < 2; i++)
        {
            if (kSkillArray[i].m_pcsSkill.m_i32SkillLevel > 0)
            {
                spriteName = cs.GetSkillIcon(kSkillArray[i].m_pcsSkill.m_u32Id);
                skillIcons[i].spriteName = spriteName;
                skillIcons[i].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                skillIcons[i].transform.parent.gameObject.SetActive(false);
            }
        }
        
        if (fightlevel.m_pFashionSkill[0].m_u32SkillId > 0)
        {
            spriteName = cs.GetSkillIcon(fightlevel.m_pFashionSkill[0].m_u32SkillId);
            skillIcons[2].spriteName = spriteName;
            skillIcons[2].transform.parent.gameObject.SetActive(true);
        }
        else
        {
            skillIcons[2].transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Starts the cooldowns the panel flags. Durations arrive in milliseconds and are converted to
    /// frames, so 4000 ms gives 4 * 30 = 120 frames, starting at the panel's current frame.
    /// </summary>
    public void CdStart()
    {
        for (int i = 0; i < 2; ++i)
        {
            if (fightlevel.m_pSkill[i].m_blCdStart)
            {
                skillcd[i].Init((int)((fightlevel.m_pSkill[i].m_i32Cd / 1000.0f) * 30), fightlevel.m_iFrames);
            }
        }
        if (fightlevel.m_pFashionSkill[0].m_blCdStart)
        {
            skillcd[2].Init((int)((fightlevel.m_pFashionSkill[0].m_i32Cd / 1000.0f) * 30), fightlevel.m_iFrames);
        }
    }
    
    /// <summary>
    /// Shows one floating number at a screen position. A p_type of 0 to 3 selects damage, crit,
    /// dodge or recover; any other value keeps Damage.
    /// </summary>
    public void ShowHurtNum(string p_num, Vector2 pos, int p_type)
    {
        HurtValueType kType = HurtValueType.Damage;
        switch (p_type)
        {
            case 0:
                kType = HurtValueType.Damage;
                break;
            case 1:
                kType = HurtValueType.Crit;
                break;
            case 2:
                kType = HurtValueType.Dodge;
                break;
            case 3:
                kType = HurtValueType.Recover;
                break;
            default:
                break;
        }
        
        // Screen pixels become UI local coordinates through the zero point: dx is the offset from
        // screen centre as a fraction of width, and dy the same for height. For example, width
        // 1280 and x 320 give dx 0.25, and a zero point local x of -640 places the label at -640 *
        // 0.25 * 2 = -320.
        float dx = 0.5f - pos.x / Screen.width;
		float dy = 0.5f - pos.y / Screen.height;
		
		GameObject go;
		// With one pooled label left, a fresh copy is made and the pool entry is kept. With none,
		// one copy is parked off-screen and added to the pool and a second is shown. Otherwise the
		// label at index 1 is removed and shown. This method never takes index 0, and each branch
		// hands the pool list to DisplayHurt.
		if (m_kValueDisplays.Count == 1)
		{
			m_kValuePos.x = UIScreenZeroPoint.localPosition.x * dx * 2;
			m_kValuePos.y = UIScreenZeroPoint.localPosition.y * dy * 2;
			m_kValuePos.z = 0;
			go = Instantiate(ValuePrefab) as GameObject;
			go.transform.parent = hurtValueLayer;
			go.transform.localPosition = m_kValuePos;
			go.transform.localScale = m_kValueScale;
			ValueDisplay kValue = go.GetComponent<ValueDisplay>();
			kValue.DisplayHurt(m_kValueDisplays, kType, p_num);
		}
		else if (m_kValueDisplays.Count == 0)
		{
			for (int i = 0; i < 2; ++i)
			{
				go = Instantiate(ValuePrefab) as GameObject;
				go.transform.parent = hurtValueLayer;
				if (0 == i)
				{
					m_kValuePos.x = 10000;
					m_kValuePos.y = 10000;
				}
				else
				{
					m_kValuePos.x = UIScreenZeroPoint.localPosition.x * dx * 2;
					m_kValuePos.y = UIScreenZeroPoint.localPosition.y * dy * 2;
					m_kValuePos.z = 0;
				}
				go.transform.localPosition = m_kValuePos;
				go.transform.localScale = m_kValueScale;
				if (0 == i)
				{
					m_kValueDisplays.Add(go);
				}
				else
				{
					ValueDisplay kValue = go.GetComponent<ValueDisplay>();
					kValue.DisplayHurt(m_kValueDisplays, kType, p_num);
				}
			}
		}
		else
		{
			m_kValuePos.x = UIScreenZeroPoint.localPosition.x * dx * 2;
			m_kValuePos.y = UIScreenZeroPoint.localPosition.y * dy * 2;
			m_kValuePos.z = 0;
			go = m_kValueDisplays[1];
			go.transform.localPosition = m_kValuePos;
			go.transform.localScale = m_kValueScale;
			m_kValueDisplays.RemoveAt(1);
			ValueDisplay kValue = go.GetComponent<ValueDisplay>();
			kValue.DisplayHurt(m_kValueDisplays, kType, p_num);
		}
    }
    
    /// <summary>
    /// Draws the combo count from digit sprites. Null, empty, "0" and a repeat of the last accepted
    /// value are ignored, and values longer than three digits show as 999.
    /// </summary>
    public void ShowCombo(string p_num, float p_time)
    {
		if (String.IsNullOrEmpty(p_num))
		{
			return;
		}
		if (m_szPreCombo == p_num)
		{
			return;
		}
		
		if ("0" == p_num)
		{
			return;
		}
		
        // The uncapped string is stored, so "1234" followed by "1235" both display 999 but each
        // still restarts the animation.
        m_szPreCombo = p_num;
		
        if (p_num.Length > 3)
        {
            p_num = "999";
        }
        
        // Each digit in use gets gray and coloured sprites named by that digit. Slots 1 and 2 move
        // to x (i-2)*60, that is -60 and 0, while slot 0 keeps its position. Unused slots are
        // parked at (10000, 10000), so "42" fills slots 0 and 1 and parks slot 2.
        for (int i = 0; i < 3; ++i)
        {
            if (i < p_num.Length)
            {
                m_kClipControl.m_kHitGrayNums[i].spriteName = "pic_battle_combo_gray_" + p_num[i];
                m_kClipControl.m_kHitNums[i].spriteName = "pic_battle_combo_" + p_num[i];
                if (i > 0)
                {
                    m_kComboNumPos.x = (i - 2) * 60;
                    m_kComboNumPos.y = 0;
                    m_kComboNumPos.z = 0;
                    m_kClipControl.m_kHitGrayNums[i].transform.localPosition = m_kComboNumPos;
                    m_kClipControl.m_kHitNums[i].transform.localPosition = m_kComboNumPos;
                }
            }
            else
            {
                m_kComboNumPos.x = 10000;
                m_kComboNumPos.y = 10000;
                m_kClipControl.m_kHitGrayNums[i].transform.localPosition = m_kComboNumPos;
                m_kClipControl.m_kHitNums[i].transform.localPosition = m_kComboNumPos;
            }
        }
        
        // Reset receives the display time and the number of digits actually drawn after capping.
        m_kClipControl.Reset(p_time, p_num.Length);
    }
    
    /// <summary>
    /// Rewinds the alpha tween before playing it, so each call restarts the flash even if one is
    /// already running.
    /// </summary>
    public void ShowBloodFrame()
    {
        bloodFrameTween.ResetToBeginning();
        bloodFrameTween.PlayForward();
    }
    
    /// <summary>
    /// Speed lines appear only in the listed PvE modes; other types ignore the call.
    /// </summary>
    public void ShowSpeedLine()
    {
        switch (Game.Battle.type)
        {
            case ZM_FIGHT_DATA_TYPE.NORMAL:
            case ZM_FIGHT_DATA_TYPE.ELITE:
            case ZM_FIGHT_DATA_TYPE.GUARD:
            case ZM_FIGHT_DATA_TYPE.ENDLESS:
            case ZM_FIGHT_DATA_TYPE.FAST:
            case ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS:
            case ZM_FIGHT_DATA_TYPE.QIN_GUARD:
                speedLine.SetActive(true);
                break;
        }
    }
    
    /// <summary>
    /// Sets the HP, MP and SP bars to current over maximum, skipping any bar whose maximum is not
    /// positive; HP 250 of 1000 gives 0.25. HP uses ExtendSliderValueControl, while MP and SP use
    /// SliderValueControl. In TEAMFIGHT and CAR_ROB, the active friend bars are updated from the
    /// friends' own data.
    /// </summary>
    void UpdateTxt()
    {
        if (fightlevel.m_i32MaxHp > 0)
        {
            float sliderValue = (float)fightlevel.m_i32Hp / (float)fightlevel.m_i32MaxHp;
            pic_battleui_hpbar.ExtendSliderValueControl(sliderValue);
        }
        if (fightlevel.m_i32MaxMp > 0)
        {
            float sliderValue = (float)fightlevel.m_i32Mp / (float)fightlevel.m_i32MaxMp;
            pic_battleui_magicbar.SliderValueControl(sliderValue);
        }
        if (fightlevel.m_i32MaxSp > 0)
        {
            float sliderValue = (float)fightlevel.m_i32Sp / (float)fightlevel.m_i32MaxSp;
            pic_battleui_powerbar.SliderValueControl(sliderValue);
        }
        
        switch (Game.Battle.type)
        {
            case ZM_FIGHT_DATA_TYPE.TEAMFIGHT:
            case ZM_FIGHT_DATA_TYPE.CAR_ROB:
                if (friend1Info.gameObject.activeInHierarchy)
                {
                    float Friend1Val = (float)friend1Info.cs.m_i32Hp / (float)friend1Info.cs.m_i32MaxHp;
                    friend1Info.uiJsControl.SliderValueControl(Friend1Val);
                }
                if (friend2Info.gameObject.activeInHierarchy)
                {
                    float Friend2Val = (float)friend2Info.cs.m_i32Hp / (float)friend2Info.cs.m_i32MaxHp;
                    friend2Info.uiJsControl.SliderValueControl(Friend2Val);
                }
                break;
        }
    }
    
    public void SetMonsterWaveNum(int iMonsterWaveNum)
    {
        m_iMonsterWaveNum = iMonsterWaveNum;
    }
    /// <summary>
    /// For wave-based types, passes the panel's spawned count and a total to the progress bar. The
    /// total is the wave count from SetMonsterWaveNum when positive, otherwise the fight data's
    /// monster count.
    /// </summary>
    public void showProcess()
    {
        if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.NORMAL || Game.Battle.type == ZM_FIGHT_DATA_TYPE.ELITE || Game.Battle.type == ZM_FIGHT_DATA_TYPE.GUARD || Game.Battle.type == ZM_FIGHT_DATA_TYPE.QIN_GUARD || Game.Battle.type == ZM_FIGHT_DATA_TYPE.TEAMFIGHT || Game.Battle.type == ZM_FIGHT_DATA_TYPE.ENDLESS || Game.Battle.type == ZM_FIGHT_DATA_TYPE.FAST || Game.Battle.type == ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS)
        {
            if (m_iMonsterWaveNum > 0)
            {
                m_kBattleProcess.setProcess(fightlevel.m_i32MonsterBornNum, m_iMonsterWaveNum);
            }
            else
            {
                m_kBattleProcess.setProcess(fightlevel.m_i32MonsterBornNum, Game.PlayerData.m_csFightData.m_i32MonsterBornNum.Get());
            }
        }
    }
    
    /// <summary>
    /// Invoked five seconds after the low-SP warning, so that the next warning can show.
    /// </summary>
    void CloseEnergyLack()
    {
        isEnergyLack = false;
    }

    /// <summary>
    /// Clock and star rating. Elapsed seconds are frames since m_uiStartFrames, rounded up, and are
    /// checked against the fight's two thresholds: up to Time1 is green with 3 stars, above Time1
    /// up to Time2 is red with 2, and above Time2 is red with 1.
    /// </summary>
    void CountdownUpdate()
    {
        if (fightlevel == null)
        {
            return;
        }
        
        int newLevel = 3;
        
        BattleDataInfo.m_iFightFrames = fightlevel.m_iFrames - (int)m_uiStartFrames;
        
        // Example: with Time1 60 and Time2 120, 3000 elapsed frames give 100 s, so the text turns
        // red and the rating becomes 2; 3001 frames round up to 101 s. Zero or negative elapsed
        // time shows a red 00:00 and keeps the rating at 3.
        int iFrames = Mathf.CeilToInt((fightlevel.m_iFrames - (long)m_uiStartFrames) / 30f);
        if (iFrames > 0)
        {
            string timestr = "[00ff00]";
            if (Game.PlayerData.m_csFightData.m_i32Time1 < iFrames && iFrames <= Game.PlayerData.m_csFightData.m_i32Time2)
            {
                timestr = "[ff0000]";
                newLevel = 2;
            }
            else if (iFrames > Game.PlayerData.m_csFightData.m_i32Time2)
            {
                timestr = "[ff0000]";
                newLevel = 1;
            }
            txt_combotime.text = timestr + ConvertString.NormalTimeString(iFrames);
        }
        else
        {
            txt_combotime.text = "[ff0000]00:00";
        }
        
        // The masks change only when the rating changes: mask i-1 is active when i is at most the
        // rating, so rating 2 keeps masks 0 and 1 on and turns mask 2 off.
        if (newLevel != currentStarLevel)
        {
            currentStarLevel = newLevel;
            for (int i = 1; i < 4; ++i)
            {
                if (i > currentStarLevel)
                {
                    StarLevelMask[i - 1].SetActive(false);
                }
                else
                {
                    StarLevelMask[i - 1].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Advances every cooldown widget with the panel's frame counter; nothing happens without
    /// cooldowns or a fight panel.
    /// </summary>
    void SpellCooldownUpdate()
    {
        if (skillcd == null)
        {
            return;
        }
        if (fightlevel == null)
        {
            return;
        }
        
        for (int i = 0; i < skillcd.Length; ++i)
        {
            skillcd[i].CDUpdate(fightlevel.m_iFrames);
        }
    }
    
    /// <summary>
    /// God-fight timers use server time rather than the panel's frame counter: elapsed frames are
    /// the server UTC seconds since the fight start, times 30. For example, a limit of 1800 frames
    /// with 45 s elapsed gives 1350 frames and 15 s left.
    /// </summary>
    void DemonGodLeftTimeUpdate()
    {
        cs_campaign_fight_answer passInfo = Game.PlayerData.m_CampaignFightAnswer;
        if (passInfo == null)
        {
            return;
        }
        uint uiServrtTime = Game.PlayerData.GetServerUtc();
        BattleDataInfo.m_iFightFrames = (int)(uiServrtTime - passInfo.m_u32FightStartTime) * 30;
        // The overall timer rounds down and the current timer rounds up. Either one reaching zero
        // unregisters END_FIGHT and reports result 0 through OnFightEnd, which repeats on later
        // steps until battleEnd is set.
        int leftSec = Mathf.FloorToInt(((long)m_uiMaxFrames - BattleDataInfo.m_iFightFrames) / 30f);
        if (leftSec > 0)
        {
            txt_eviltime.text = ConvertString.TotalTimeString(leftSec);
        }
        else
        {
            txt_eviltime.text = "00:00:00";
            UnregisterEvent(GameEvent.END_FIGHT);
            OnFightEnd();
        }
        leftSec = Mathf.CeilToInt(((long)m_uiMaxFrames1 - BattleDataInfo.m_iFightFrames) / 30f);
        if (leftSec > 0)
        {
            txt_owntiem.text = ConvertString.TotalTimeString(leftSec);
        }
        else
        {
            txt_owntiem.text = "00:00:00";
            UnregisterEvent(GameEvent.END_FIGHT);
            OnFightEnd();
        }
    }
    
    /// <summary>
    /// Writes the wave text into m_kDefendTime for each mode. FAST shows the next wave number,
    /// which is EndlessStart plus the spawned count plus 1, together with the remaining time;
    /// ENDLESS and HORSE_ENDLESS show only that wave number.
    /// </summary>
    void MonsterWaveUpdate()
    {
        if (fightlevel == null)
        {
            return;
        }
        
        cs_packet_fight_data dataInfo = Game.PlayerData.m_csFightData;
        if (dataInfo == null)
        {
            return;
        }
        
        switch (dataInfo.m_u32Type)
        {
            case ZM_FIGHT_DATA_TYPE.FAST:
                BattleDataInfo.m_iFightFrames = fightlevel.m_iFrames - (int)m_uiStartFrames;
                
                // m_uiMaxFrames is a uint and the frame counter an int, so the subtraction runs in
                // long, and a passed limit gives a negative value that shows as 00:00.
                int leftSec = Mathf.FloorToInt((m_uiMaxFrames - BattleDataInfo.m_iFightFrames) / 30f);
                if (leftSec > 0)
                {
                    m_kDefendTime.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleUI_5, (dataInfo.m_i32EndlessStart + fightlevel.m_i32MonsterBornNum + 1).ToString(), ConvertString.NormalTimeString(leftSec));
                }
                else
                {
                    m_kDefendTime.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleUI_5, (dataInfo.m_i32EndlessStart + fightlevel.m_i32MonsterBornNum + 1).ToString(), "00:00");
                }
                break;
            case ZM_FIGHT_DATA_TYPE.GUARD:
                // GUARD caps the shown wave at the total: spawned count plus 1, limited by
                // m_iMonsterWaveNum when set or by the fight data's count otherwise. With 5
                // spawned and 5 waves it shows 5, not 6.
                int monsterNumLimit = fightlevel.m_i32MonsterBornNum + 1;
                if (m_iMonsterWaveNum > 0)
                {
                    if (monsterNumLimit > m_iMonsterWaveNum)
                    {
                        monsterNumLimit = m_iMonsterWaveNum;
                    }
                }
                else if (monsterNumLimit > dataInfo.m_i32MonsterBornNum.Get())
                {
                    monsterNumLimit = dataInfo.m_i32MonsterBornNum.Get();
                }
                
                m_kDefendTime.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleUI_5, monsterNumLimit.ToString(), string.Empty);
                break;
            case ZM_FIGHT_DATA_TYPE.ENDLESS:
            case ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS:
                m_kDefendTime.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleUI_5, (dataInfo.m_i32EndlessStart + fightlevel.m_i32MonsterBornNum + 1).ToString(), string.Empty);
                break;
        }
    }

    /// <summary>
    /// Two-line label of team sizes, green on top and red below. When the player's guild index is 1
    /// the enemy count goes on the green line; otherwise the own role count does. Without fight
    /// data both lines read 0.
    /// </summary>
    void GVGFighterNumUpdate()
    {
        cs_packet_fight_data pFightData = Game.PlayerData.m_csFightData;
        if (pFightData != null)
        {
            if (Game.PlayerData.m_kGVGInfo.m_u16SelfGuildIndex == 1)
            {
                m_kGVGFighterNum.text = "[00ff00]" + pFightData.m_i32EnemyRoleDataNum + "[-]"
                                + "\n[ff0000]" + pFightData.m_i32RoleDataNum;
            }
            else
            {
                m_kGVGFighterNum.text = "[00ff00]" + pFightData.m_i32RoleDataNum + "[-]"
                                + "\n[ff0000]" + pFightData.m_i32EnemyRoleDataNum;
            }
        }
        else
        {
            m_kGVGFighterNum.text = "[00ff00]0[-]"
                                + "\n[ff0000]0";
        }
    }
    
    /// <summary>
    /// Guild fight display on each step: the battle's remaining time with a one-time near-end
    /// warning, the occupation countdown and bar with their own one-time warning, and the occupying
    /// bar while it is visible. All limits are seconds times 30, compared with the panel's frame
    /// counter.
    /// </summary>
    void GVGLeftTimeUpdate()
    {
        if (fightlevel == null)
        {
            return;
        }

        BattleDataInfo.m_iFightFrames = fightlevel.m_iFrames;
        
        int leftFrames = (m_iGVGTime * 30) - fightlevel.m_iFrames;
        if (leftFrames < 0)
        {
            m_kGVGLeftTime.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleUI_6, m_u16VieRank.ToString(), "00:00");
        }
        else
        {
            m_kGVGLeftTime.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleUI_6, m_u16VieRank.ToString(), ConvertString.NormalTimeString(leftFrames / 30));
            if (leftFrames < (m_iGVGNearEndTime * 30))
            {
                // Enabling the TweenColor doubles as the one-shot flag: the warning fires on the
                // first step inside the near-end window and not again while the tween stays
                // enabled. BattleUI_10 or BattleUI_11 is chosen by whether the player's guild
                // holds the point.
                if (m_kGVGLeftTime.GetComponent<TweenColor>().enabled == false)
                {
                    m_kGVGLeftTime.GetComponent<TweenColor>().enabled = true;
                    if ((m_iOwnerIndex == 0 && Game.PlayerData.m_kGVGInfo.m_u16SelfGuildIndex == 0)
                        || (m_iOwnerIndex == 1 && Game.PlayerData.m_kGVGInfo.m_u16SelfGuildIndex == 1))
                    {
                        UI.PromptUI.ShowGVGWarning(ZM_TIPS_INFO.GVG_NEAR_END, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleUI_10));
                    }
                    else
                    {
                        UI.PromptUI.ShowGVGWarning(ZM_TIPS_INFO.GVG_NEAR_END, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleUI_11));
                    }
                }
            }
        }
        
        string szInfo = string.Empty;

        // True when the owner index equals the player's guild index, for index 0 or 1; any other
        // value counts as the enemy holding the point.
        bool bSelfOccupied = (m_iOwnerIndex == 0 && Game.PlayerData.m_kGVGInfo.m_u16SelfGuildIndex == 0)
                            || (m_iOwnerIndex == 1 && Game.PlayerData.m_kGVGInfo.m_u16SelfGuildIndex == 1);

        if (bSelfOccupied)
        {
            szInfo = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleUI_8);
        }
        else
        {
            szInfo = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleUI_9);
        }
        
        // The occupation countdown runs to m_uiMaxFrames from GVGOccupyingSucc. The bar fills by
        // remaining frames over full occupation frames: an occupied time of 120 s gives 3600
        // frames, and 1800 left fills 0.5. A passed end empties the bar and shows 00:00.
        leftFrames = (int)m_uiMaxFrames - fightlevel.m_iFrames;
        if (leftFrames < 0)
        {
            GVGOccupiedSlider.fillAmount = 0.0f;
            if (bSelfOccupied)
            {
                m_kGVGOccupiedCD.text = szInfo + "[00ffff]00:00[-]";
            }
            else
            {
                m_kGVGOccupiedCD.text = szInfo + "[ff0000]00:00[-]";
            }
        }
        else
        {
            GVGOccupiedSlider.fillAmount = (float)(leftFrames) / (m_iGVGOccupiedTime * 30);
            
            if (bSelfOccupied)
            {
                m_kGVGOccupiedCD.text = szInfo + "[00ffff]" + ConvertString.NormalTimeString(leftFrames / 30) + "[-]";
            }
            else
            {
                m_kGVGOccupiedCD.text = szInfo + "[ff0000]" + ConvertString.NormalTimeString(leftFrames / 30) + "[-]";
            }
            
            if (!m_bGVGOccupiedNearEnd && leftFrames <= (m_iGVGOccupiedNearEndTime * 30))
            {
                m_bGVGOccupiedNearEnd = true;
                if (bSelfOccupied)
                {
                    UI.PromptUI.ShowGVGWarning(ZM_TIPS_INFO.GVG_OUR_SIDE_OCCUPIED_NEAR_END, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleUI_10));
                }
                else
                {
                    UI.PromptUI.ShowGVGWarning(ZM_TIPS_INFO.GVG_ENEMY_SIDE_OCCUPIED_NEAR_END, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleUI_11));
                }
            }
        }

        // The occupying bar updates only while it is shown, and it hides itself once its end frame
        // passes.
        if (m_kGVGOccupyingSlider.transform.parent.gameObject.activeInHierarchy)
        {
            leftFrames = (int)m_uiMaxFrames1 - fightlevel.m_iFrames;
            if (leftFrames < 0)
            {
                m_kGVGOccupyingSlider.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                m_kGVGOccupyingSlider.SliderValueControl((float)leftFrames / (m_iGVGOccupyingTime * 30));
            }
        }
    }
    
    /// <summary>
    /// Adds one kill in guild fights and resizes the background to the new label width plus 17;
    /// other fight types ignore the call.
    /// </summary>
    public void SetGVGKillNum()
    {
        if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.GUILDFIGHT)
        {
            mGVGKillNum += 1;
            m_kGVGKillNum.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleUI_12) + mGVGKillNum;
            GVGKillNumBack.width = m_kGVGKillNum.width + 17;
        }
    }
    
    /// <summary>
    /// iFrames is the absolute end frame and is stored only when starting; stopping just hides the
    /// bar and leaves the old end frame in place.
    /// </summary>
    public void SetGVGOccupyingSlider(bool bStart, int iFrames)
    {
        if (bStart)
        {
            m_uiMaxFrames1 = (uint)iFrames;
        }
        m_kGVGOccupyingSlider.transform.parent.gameObject.SetActive(bStart);
    }
    
    /// <summary>
    /// Records the new owner and occupation end frame and rearms the near-end warning. The avatar
    /// and bar colour mark the side: cyan (0, 1, 1) for the player's guild, matching the [00ffff]
    /// countdown text, and red otherwise, matching [ff0000].
    /// </summary>
    public void GVGOccupyingSucc(int iOwnerIndex, int iFrames)
    {
        m_iOwnerIndex = iOwnerIndex;
        m_uiMaxFrames = (uint)iFrames;
        m_bGVGOccupiedNearEnd = false;
        if ((m_iOwnerIndex == 0 && Game.PlayerData.m_kGVGInfo.m_u16SelfGuildIndex == 0)
            || (m_iOwnerIndex == 1 && Game.PlayerData.m_kGVGInfo.m_u16SelfGuildIndex == 1))
        {
            m_kGVGOccupiedAvatar.spriteName = "gonghuidiaoxiang_1";
            GVGOccupiedSlider.color = new Color(0f, 1f, 1f, 1f);
        }
        else
        {
            m_kGVGOccupiedAvatar.spriteName = "gonghuidiaoxiang_2";
            GVGOccupiedSlider.color = new Color(1f, 0f, 0f, 1f);
        }
    }
    
    private void GVGLeftFrames(int iFrames)
    {
        
    }
}
