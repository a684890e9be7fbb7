/*
 * Runs one fighter in a battle scene, which may be a player role, helper, arena opponent, monster,
 * boss or chest, one frame at a time. StepProcess is the per-frame entry: it advances the
 * animation, asks the cs_ai_command generator for a command, turns that command into a character
 * state and an animation, steps every csSkillCombSystem, and ends in StepProcessMove, which moves
 * and turns the model along the cCurve pair each new action started. Init must run first. It
 * builds the cCharacter attributes from level formulas, overwrites them with server fight data
 * when present, creates the combo systems and the optional horse, and wires fn* delegates through
 * which the generator queries this role. Touch and button handlers only queue a command in
 * m_AiInput when that object exists, so their effect lands on the next StepProcess; HittedProcess
 * applies incoming hits, and UnInit releases what Init created.
 */
using System;
using System.Collections;
using UnityEngine;

public class js_ai_role
{
	/// <summary>
	/// Point the role turns toward and walks to; commands often reset it to 20, 40, 50 or 1000
	/// units straight ahead so the role keeps one heading, and StepProcessMove rotates toward it
	/// every frame.
	/// </summary>
	private Vector3 m_DestPos;

	/// <summary>
	/// Effect pool filled in Init from the scene's hit-effect store; SetDeadEffect and
	/// HittedProcess play entries by index, StepProcess advances it each frame, and UnInit releases
	/// it.
	/// </summary>
	private c_effect_list m_pHittedEffectArray;

	private Vector3 m_AttackDir;

	/// <summary>
	/// Initial character state, chosen in Init by state-machine type: IDLE, JUMPIN or INTO for
	/// roles, RUN for monsters, WALK or INTO for bosses.
	/// </summary>
	private CHAR_STATE m_DefaultCharState;
	
	/// <summary>
	/// Frame of the last attack; StepProcess resets the combo once more than m_iDuration frames
	/// pass after it with no new hit.
	/// </summary>
	private int m_iLastAttackFrame;

	/// <summary>
	/// Frames after m_iLastHittedFrame during which an ordinary role ignores further hits: 90 for
	/// role types, 0 for monsters.
	/// </summary>
	private int m_iInvincibleFrame;

	/// <summary>
	/// Frames of presence left for a role whose base attribute 2 is 5; set from the server duration
	/// in seconds times 30 and counted down each StepProcess until a JUMPOUT is queued.
	/// </summary>
	private int m_i32FightFrames;
	
	//当前帧
	public int m_iFrames;
	
	//技能使能控制
	private int m_blSkillEnableControl;
	//技能设置初始方向
	private int m_blSkillStartSetDirEnable;

	//统一的怪物数组
	private ArrayList m_pMonsterArray;
	//统一的友方array
	private ArrayList m_pFriendArray;
	//统一的宝箱数组
	private ArrayList m_pChestArray;
	//统一的临时数组
	private ArrayList m_pTempArray;
	/// <summary>
	/// When set, animation comes from pre-baked meshes, one per frame, instead of Unity Animation,
	/// and every Animation* method branches on it.
	/// </summary>
	public cs_mesh_braker	m_MeshBraker;
	//死亡效果Obj
	public  GameObject      m_DeadObj;
	/// <summary>
	/// Instantiated death object; while it exists, animation play, stop, wrap mode and frame count
	/// go to its Animation instead of the role's own.
	/// </summary>
	public 	GameObject	m_DeadObjInst;
	
	//通关下一阶段奖励提示特效
	public  GameObject		m_NextStageObj;
	
	/// <summary>
	/// Frames since the current animation started; AnimationStep advances it unless a hit-stop
	/// pause is running.
	/// </summary>
	private int m_iAnimationFrames;
	/// <summary>
	/// Baked body meshes of the current clip, indexed by animation frame; filled by AnimationPlay.
	/// </summary>
	private Mesh[] m_pMeshCurrent;
	/// <summary>
	/// Baked weapon meshes for the current clip; may be null or shorter than the body array, so
	/// AnimationUpdateFrame clamps the index to its last entry.
	/// </summary>
	private Mesh[] m_pMeshWeaponCurrent;
	private Mesh[] m_pMeshHorseWeaponCurrent;
	//存储摄像机相关的相对xy坐标
	private cs_Vector2[] m_pVector2Current;
	/// <summary>
	/// Mesh filters found in Init under the children named mesh, mesh_weapon and mesh_horseweapon
	/// when baked meshes are in use.
	/// </summary>
	private MeshFilter m_MeshFilterNormal;
	private MeshFilter m_MeshFilterWeapon;
	private MeshFilter m_MeshFilterHorseWeapon;
	
    /// <summary>
    /// Role collider; Init reads its radius for collision and its height for the HP bar, and
    /// catches disable it.
    /// </summary>
    public    CharacterController m_vCharacterController;
    /// <summary>
    /// Collision radius of this role; CanMoveBase adds the other body's radius to it to get the
    /// blocking distance.
    /// </summary>
    private float                 m_fRadius;
    //名字
	public 	Transform	m_NameTransform;

	/// <summary>
	/// Destination from an ATTACK or SPECIALATTACK command with index -1; StepProcess applies it
	/// only while running or when the combo allows a new position, then clears m_blEnablePosNew.
	/// </summary>
	private Vector3             m_DestPosNew;
	private int                 m_blEnablePosNew;

	/// <summary>
	/// Scratch vectors reused each frame so positions can be built without allocation.
	/// </summary>
	private Vector3             m_TempVector3;
	private Vector2             m_TempVector2;
	//动作音效
	int                         m_i32acMaxStep;
	/// <summary>
	/// Index of the next sound cue; cues fire in order as the animation frame passes each start
	/// frame in m_pi32acStartFrameCurrent, at most one per frame.
	/// </summary>
	int                         m_i32acStep;
	/// <summary>
	/// Sound cues for the next animation; callers set this and the start-frame array before
	/// AnimationPlay, which takes the cue count from it, or null both for silence.
	/// </summary>
	AudioClip[]                 m_pacCurrent;
	int[]                       m_pi32acStartFrameCurrent;
	/// <summary>
	/// State of the current clip on the Animation path; its time is written every frame from the
	/// frame counter, so playback follows m_iAnimationFrames.
	/// </summary>
	private AnimationState      m_CurrentAnimationState;

	//默认的ai命令定义
	public AI_COMMAND m_DefaultAiCommand;

	/// <summary>
	/// Shadow object; its presence sets the ground height StepProcessMove keeps to 0.1 instead of 0
	/// and raises the HP bar base.
	/// </summary>
	public  GameObject      m_shadow;
	/// <summary>
	/// Monster HP bar given by SetMonsterHp; destroyed when the role dies outside guild fights.
	/// </summary>
	public	GameObject	m_MonsterHp;
	public	GameObject	m_HorseWeapon;
	/// <summary>
	/// Fashion weapon; s_SetFashionWeaponActive shows it while hiding m_Weapon and m_Weapon1, and
	/// the reverse.
	/// </summary>
	public  GameObject      m_FashionWeapon;
	public  GameObject      m_Weapon;
	public  GameObject      m_Weapon1;
	//指令接口
	public  cAiCommand      	m_AiInput;
	//角色基础属性
	public  cCharacter		m_Char;
	
	//战斗属性表现
	public 	int			m_blBattleEffectEnable;
	//0血量变化，1mp变化，2无敌，3能量
	public 	int[]			m_piBattleEffect;
	/// <summary>
	/// Set to 1 in a frame where any combo system landed hits; cleared at the start of each living
	/// StepProcess.
	/// </summary>
	public 	int			m_blBattleEffectCombo;
	/// <summary>
	/// True only in the frame a skill was cast by CommandCastSkill; cleared near the start of
	/// StepProcess.
	/// </summary>
	public	bool			m_blCastSkill;
	/// <summary>
	/// 法力值为0
	/// </summary>
	public 	 int			m_blOutOfSp;

	/// <summary>
	/// Unit XZ vector from the hitting skill's origin toward this role; knockback movement follows
	/// it.
	/// </summary>
	public  Vector3      m_HittedDir;
	//受击无敌时间
	public  int               m_iLastHittedFrame;
	//抓人
	public  js_ai_role        m_aiCatchRole;
	/// <summary>
	/// Where this role stood when it caught someone, and the point its victim is pulled to;
	/// UpdateCatchPos recomputes the latter each frame from the move curve.
	/// </summary>
	public  Vector3      m_aiCatchPos;
	public  Vector3      m_aiCatchDstPos;
	/// <summary>
	/// Helper calls left; ClickHandlerFriend spends one per call.
	/// </summary>
	public  int 		m_i32FriendNum;
	/// <summary>
	/// Nonzero while auto fight is on; single taps then only click the QTE, and the generator reads
	/// it through fnAiRoleAiEnable.
	/// </summary>
	public  int               m_blAutoFight;
	
	/// <summary>
	/// Equipment slots; UnInit walks exactly 10 entries.
	/// </summary>
	private csEquip[] 	m_pcEquip;

    public  AI_ID             	m_AiId;
    public  AI_COMMAND_GENERATOR_ID	m_iAiCommandId;
	//动作当前在的坐标类
	private cCurve              m_cCurve;
	//旋转类
	private cCurve              m_cRotationCurve;
	/// <summary>
	/// Normal attack combo, always created in Init and used by StepProcessMove and StepProcess on
	/// every frame.
	/// </summary>
	private csSkillCombSystem   m_cAttackCombSystem;
	/// <summary>
	/// Special attack combo, built only when the server sent at least one fashion skill; most
	/// callers check it for null.
	/// </summary>
	public  csSkillCombSystem   m_cSpecialAttackCombSystem;
	private csSkillCombSystem   m_cHorseAttackCombSystem;
	/// <summary>
	/// Skill combos, one per skill object; a slot stays null when its object is missing, and loops
	/// skip such slots.
	/// </summary>
	public 	csSkillCombSystem[] m_pcSkillCombSystem;
	/// <summary>
	/// Catch combos, one per configured catch object; m_i32CatchCombSystemIndex picks the one used.
	/// </summary>
	private csSkillCombSystem[] m_pcCatchCombSystem;
	private csSkillCombSystem[] m_pcHorseSkillCombSystem; 
	private csSkillCombSystem   m_cLongPressCombSystem;
	private csSkillCombSystem   m_cIntoCombSystem;
	private csSkillCombSystem   m_cHorseIntoCombSystem; 
	/// <summary>
	/// Level-up combo triggered by the VICTORY_LEVELUP command.
	/// </summary>
	private csSkillCombSystem   m_cLevelupCombSystem;
	//技能释放当前的技能类型（用于受击表现）
	public 	SKILL_COMB_TYPE		m_vSkillCombType;
	/// <summary>
	/// Catch combo in use, drawn at random in Init, on every CHARGE command and inside
	/// fnAiCastCatchEnable.
	/// </summary>
	private int               m_i32CatchCombSystemIndex;
	
	//坐骑
	public  GameObject        m_Horse;
	/// <summary>
	/// Horse controller, present only when Init received a horse skin name.
	/// </summary>
	public  js_ai_horse       m_aiHorse;
	//坐骑是否用
	public 	int			m_blHorse;
	
	//当前的技能执行
	private csSkillCombSystem   m_cSkillCombSystemCurrent;
	
	//技能指向性特效
	private GameObject          m_SkillSetDirEffect;
	
	//角色走路的速度
    	private float		m_fWalkSpeed;
    //角色跑的速度
    	public 	float		m_fRunSpeed;
   	 //角色走路的旋转速度
    	private float		m_fWalkRotationSpeed;
    //角色跑的旋转速度
    	private float		m_fRunRotationSpeed;
    	
    	//反方向移动
    	private int               m_blBackOff;
    	//停止跑动的距离
    	private float             m_StopRunDistence;
    	/// <summary>
    	/// Distance within which an unattackable first monster makes fnAiIsBackWalkRange report
    	/// that the role should back off.
    	/// </summary>
    	private float             m_BackOffDistence;
    	/// <summary>
    	/// Frame back-off began; StepProcessMove reverses walking until 30 frames have passed from
    	/// it.
    	/// </summary>
    	private int               m_iBackOffStartFrame;
    //ai的命令生成器
    	private cs_ai_command   m_AiCommandGenerator;	
    //死亡效果
    	private c_effect        m_cDeadEffect;
    //死亡的帧数
    	private int                m_iRemoveFrame;
    //删除下沉的帧数
    	private int                m_iDownFrame;
    //死亡的时候帧数
    	private int                m_iDeadFrame;
    //强制状态
    	private int               m_iForeState;
    //角色的配制
    	public 	js_role_config    m_jsRoleConfig;
  //攻击的受击配制
    	private int               m_iHittedMoveType;
    	/// <summary>
    	/// Position of the hit animation name in the config's hit name list, or the list length
    	/// when the name is not found; it picks knockback and hit sounds.
    	/// </summary>
    	private int               m_iHittedIndex;
    	//战场控制器
    	public  	csSceneControl   m_vjsSceneControl;
    	//技能数据
    	public 	cs_skill[]        m_pcsSkill;
	//时装技能数据
    	public 	cs_skill[]        m_pcsFashionSkill;
	//坐骑连接点
    	private Transform         m_HorseDummyTransform;
    	/// <summary>
    	/// Frame after which a horse with no uses left is released, set 90 frames after a dismount.
    	/// </summary>
    	private int               m_iHorseDestoryFrame;
    	/// <summary>
    	/// Frame of the last mount, used to measure ride time on HORSE_DOWN.
    	/// </summary>
    	private int               m_iHorseUpFrame;
	// 动作总帧数
    	private int               m_i32ActionFrames;
	// 动作类型的Transform
    	public 	Transform	m_vTransform;
	//动作类型的模型
	private 	Transform	m_vTransformBip001;
	// chest state Name
  	private   string[]		m_pszChestState;
    	/// <summary>
    	/// Chest stages still standing; each hit lowers it by one until 1, when the chest is dead.
    	/// </summary>
    	private  int                	m_ChestStateNum = 4;

    	/// <summary>
    	/// Effect objects for level-up and revive; UnInit and SetReviveEffect destroy the previous
    	/// one.
    	/// </summary>
    	private GameObject          m_vLevelupEffect;
		private GameObject mReviveEffect;

    	//拉扯效果
    	private Vector3        m_PullDir;
    	/// <summary>
    	/// Pull set by PullProcess along m_PullDir; StepProcessMove applies it once, divided by 30,
    	/// and clears it, only when the config allows interruption.
    	/// </summary>
    	private float          m_PullSpeed;
    	
    	//游戏结束
    	private bool               m_blEnd;
    	
    	public  int                m_i32FramePauseNumConfig;
    	/// <summary>
    	/// Hit-stop counter: while above zero AnimationStep holds the frame, and reaching zero
    	/// resumes Animation playback.
    	/// </summary>
    	public  int                m_i32FramePauseNum;
    	//受击点
    	public 	Transform[]	m_pTransformHittedPoint;
    	//碰撞点
    	public  Transform[]        m_pTransformCollidePoint;
    	//受击点
    	public 	Transform	m_HittedTransform;
	//杀手,受击者在双人对战中需要设置杀手，而且受击者会获取杀手的编号,死亡后可以知道被谁打死
    	public  js_ai_role	m_Killer;
	//受击特效
    	public 	c_effect_list	m_pHunEffect2Array;
    	//标记是那个队伍的 0:蓝色，1:红色
    	public  int                m_i32TeamIndex;
	//复活帧数
    	public  int                m_i32ResurrectionFrame;
    	//唯一编号
    	public  uint               m_u32Id;
	//头顶血条
    	private Material         m_vHpMaterial;
    	/// <summary>
    	/// HP last drawn on the bar; the texture offset is only rewritten when HP changes.
    	/// </summary>
    	private int               m_i32Hp;
    	/// <summary>
    	/// Vertical texture offset read from the bar material, kept while the horizontal offset
    	/// tracks HP.
    	/// </summary>
    	private float             m_fHpHeight;
    	/// <summary>
    	/// World height of the monster HP bar, set at the end of Init.
    	/// </summary>
    	private float             m_fHpPosY;
    	
    	//追踪目标
    	private Transform        m_DestTransform;
    	/// <summary>
    	/// Id of the current target; RemoveDestId compares it with a dying or removed role's id to
    	/// force a new target search.
    	/// </summary>
    	private uint              m_DestId;
	/// <summary>
	/// Server data for this role; resurrection rebuilds passive skills from it and UpdatePlayerName
	/// reads names from it.
	/// </summary>
	private cs_fight_role		m_FightRole;
	public cs_c_battle_operate	m_BattleOperate;
	/// <summary>
	/// Statistics bucket set just around each combo system's StepProcess so hits count under
	/// normal, skill, horse or dress attacks; null between calls.
	/// </summary>
	public cs_c_battle_attack_base  m_BattleAttackBase;

    	//受击记录
    	public 	cs_c_battle_damage_sample[]	m_pDamageSample;
    	//运动距离计算
    	public 	bool			m_blHitted;
    	/// <summary>
    	/// Counts of successful normal attacks and skill casts.
    	/// </summary>
    	public  uint              m_u32AttackCount;
    	public  uint              m_u32SkillCount;
    	/// <summary>
    	/// Sum of every speed passed to CharacterMove, blocked or not.
    	/// </summary>
    	public  float             m_fMove;
    	public  uint              m_u32AttackMax;
    	public  uint              m_u32AttackMin;
    	public  uint              m_u32AttackTotal;

	//出生时间
    	public	int			m_i32BornFrame;

	//移动碰撞
	private Vector3           m_vDirCharMove;
	/// <summary>
	/// Collision adjustments made in the current move; a second contact blocks the move.
	/// </summary>
	private int               m_vDirChangeNum;
	/// <summary>
	/// Frames the role stays still after being blocked so it does not stick on walls; cleared by
	/// any move faster than 0.18.
	/// </summary>
	private int               m_vStopMoveFrames;
	/// <summary>
	/// Position captured at the start of a move for all collision tests of that move.
	/// </summary>
	private Vector3           m_vPosition;
	/// <summary>
	/// Frames left in which role-to-role collision is skipped after a test that found no contact.
	/// </summary>
	private int               m_vSkipCollideTestFramse;

	//连击
    	public  int               m_iState = 1;
    	/// <summary>
    	/// Frames a combo may pause before it resets, set from the combo duration table in
    	/// milliseconds times 30/1000, so 1000 ms gives 30 frames.
    	/// </summary>
    	private int  		m_iDuration = 60;
    	/// <summary>
    	/// Multiplier on turn speed and gate on movement in StepProcessMove.
    	/// </summary>
    	private float               m_fSpeedControl = 1;
    	/// <summary>
    	/// Running combo count, raised by the hits combo systems report and reset when the combo
    	/// window lapses.
    	/// </summary>
    	public 	cs_Int32		m_iCombo = new cs_Int32();
    	/// <summary>
    	/// Number of combos that ended by timing out.
    	/// </summary>
    	public 	cs_Int32		m_i32AttackCombNum = new cs_Int32();
    	/// <summary>
    	/// Number of hits HittedProcess accepted.
    	/// </summary>
    	public 		cs_Int32		m_iHitted = new cs_Int32();
   	 //施放技能时，判断技能是否可以施放消耗
    	public 	int			m_i32CastSkillIndex = -1;
	//施放的时装技能
    	public 	int 			m_i32CastFashionSkillIndex = -1;
	//坐骑数量
    	public  int               m_i32HorseNum = 1;

//一些缓存的东西
	private WrapMode          m_AnimationWrapMode = WrapMode.Loop;
	/// <summary>
	/// Knockback scale of the last hit, multiplied by the config ratio when the hit move curve
	/// starts.
	/// </summary>
	private float             m_fHittedMoveRatio = 1.0f;
	/// <summary>
	/// Deaths of this role and kills credited to it; a catch counts as both.
	/// </summary>
	public cs_Int32 m_i32DeadNum = new cs_Int32();
	public cs_Int32 m_i32KillNum = new cs_Int32();

    // 派送最后一次包的帧
    private int               m_i32LastUpdateDestFrames = -1000;
    /// <summary>
    /// Frame of the last hit effect; new hit effects within 15 frames are suppressed.
    /// </summary>
    private int               m_i32LastHittedEffectFrame = -100;

	//坐骑自身的状态
	private const int HORSE_CHAR_STATE_IDLE = 0;
	/// <summary>
	/// Values of the horse's own state attribute 2, matched in StepProcessMove to choose the
	/// rider's curves.
	/// </summary>
	private const int HORSE_CHAR_STATE_RUN = 1;
	private const int HORSE_CHAR_STATE_MOUNT = 2;
	private const int HORSE_CHAR_STATE_DISMOUNT = 3;
	//坐骑动作的子类型
	private const int HORSE_ACTION_MOUNT = 3;
	/// <summary>
	/// Action sub-indices paired with CHAR_ACTION.HORSE to name the mount and dismount animations.
	/// </summary>
	private const int HORSE_ACTION_DISMOUNT = 4;

    //-----------------------------------------------------算法
    private static float GetNormalizedTime(float[] fpAttackDuration, int iStep, int i32SubStep, float fCurrent)
	{
		// fpAttackDuration holds a duration and a keep value per step, with iStep counted from 1,
		// so step 2 reads entries 2 and 3. The result is fCurrent over duration plus keep:
		// duration 0.4, keep 0.2 and fCurrent 0.3 give 0.3/0.6 = 0.5; in sub step 1 the duration
		// is added first, giving (0.3 + 0.4)/0.6 ≈ 1.17.
		float fDuration = fpAttackDuration[(iStep-1)*2];
		float fKeep = fpAttackDuration[(iStep-1)*2+1];

		if (fCurrent >= 1.0f)
		{
			// Held just below 1 so a finished step still maps inside its own span.
			fCurrent = 0.999999f;
		}

		if (i32SubStep == 1)
		{
			fCurrent += fDuration;
		}

		return fCurrent/(fDuration + fKeep);
	}

	//初始化角色属性

	private static void InitRoleBattleAttr(int iLevel, cs_Int32[] pBattleAttr)
	{
		//HP
		pBattleAttr[0].Set(200 * iLevel);
		//Mp
		pBattleAttr[1].Set(50 * iLevel);
		//Sp
		pBattleAttr[2].Set(200);

		//当前Hp
		pBattleAttr[3].Set(pBattleAttr[0].Get());
		//现在Mp
		pBattleAttr[4].Set(pBattleAttr[1].Get());
		//现在Sp
		pBattleAttr[5].Set(pBattleAttr[2].Get());

		//物理
		pBattleAttr[6].Set(40 * iLevel);
		//法术
		pBattleAttr[7].Set(60 * iLevel);
		//护甲
		pBattleAttr[8].Set(50 * iLevel);

		//命中
		pBattleAttr[12].Set(50 * iLevel);
		//闪避
		pBattleAttr[13].Set(60 * iLevel);
		//暴击
		pBattleAttr[14].Set(20 * iLevel);

		//物理减小
		pBattleAttr[15].Set(50);
		//法术减小
		pBattleAttr[16].Set(20);
		//SP功能恢复
		pBattleAttr[18].Set(15);

		//施放SP消耗
		pBattleAttr[19].Set(3000);
		//捉人SP消耗
        	pBattleAttr[20].Set(8);
	}

	//初始化怪物属性

	private static void InitMonsterBattleAttr(int iLevel, cs_Int32[] pBattleAttr)
	{
		//HP
		pBattleAttr[0].Set(125*iLevel);
		//Mp
		pBattleAttr[1].Set(0);
		//Sp
		pBattleAttr[2].Set(0);

		//当前Hp
		pBattleAttr[3].Set(pBattleAttr[0].Get());
		//现在Mp
		pBattleAttr[4].Set(pBattleAttr[1].Get());
		//现在Sp
		pBattleAttr[5].Set(pBattleAttr[2].Get());

		//物理
		pBattleAttr[6].Set(13*iLevel);
		//法术
		pBattleAttr[7].Set(20*iLevel);
		//护甲
		pBattleAttr[8].Set(50*iLevel);

		//命中
		pBattleAttr[12].Set(50*iLevel);
		//闪避
		pBattleAttr[13].Set(60*iLevel);
		//暴击
		pBattleAttr[14].Set(20*iLevel);

		//物理减小
		pBattleAttr[15].Set(50);					
		//法术减小
		pBattleAttr[16].Set(0);
	}

	//初始化怪物BOSS属性

	private static void InitMonsterBossBattleAttr(int iLevel, cs_Int32[] pBattleAttr)
	{
		//HP
		pBattleAttr[0].Set(125 * iLevel * 5);
		//Mp
		pBattleAttr[1].Set(0);
		//Sp
		pBattleAttr[2].Set(0);

		//当前Hp
		pBattleAttr[3].Set(pBattleAttr[0].Get());
		//现在Mp
		pBattleAttr[4].Set(pBattleAttr[1].Get());
		//现在Sp
		pBattleAttr[5].Set(pBattleAttr[2].Get());

		//物理
		pBattleAttr[6].Set(13 * iLevel * 2);
		//法术
		pBattleAttr[7].Set(20 * iLevel * 2);
		//护甲
		pBattleAttr[8].Set(50 * iLevel * 2);

		//命中
		pBattleAttr[12].Set(50 * iLevel * 2);
		//闪避
		pBattleAttr[13].Set(60 * iLevel * 2);
		//暴击
		pBattleAttr[14].Set(20 * iLevel * 2);

		//物理减小
		pBattleAttr[15].Set(100);					
		//法术减小
		pBattleAttr[16].Set(0);
	}

	/// <summary>
	/// 计算百分比
	/// </summary>
	/// <returns>The per.</returns>
	/// <param name="i32Base">I32 base.</param>
	/// <param name="i32Per">I32 per.</param>
    	private static int CalcPer(int i32Base, int i32Per)
	{
		// Integer percent raise: CalcPer(1000, 15) = 1150 and CalcPer(1000, -20) = 800; the
		// division truncates, so CalcPer(33, 10) = 33 + 3 = 36.
		return i32Base + i32Base * i32Per / 100;
	}

    	//初始化装备属性
	private static void InitBattleAttr(cs_Int32[] pBattleAttr, int[] pi32MonsterBattleAttr, int i32CurrHp)
	{
		//HP

        pBattleAttr[0].Set(CalcPer(pi32MonsterBattleAttr[3], pi32MonsterBattleAttr[14]));
        //Mp
        pBattleAttr[1].Set(CalcPer(pi32MonsterBattleAttr[8], pi32MonsterBattleAttr[19]));
        //Sp
        pBattleAttr[2].Set(CalcPer(pi32MonsterBattleAttr[9], pi32MonsterBattleAttr[20]));

		//当前Hp

		if (i32CurrHp == 0)
		{
			// A current HP of 0 means start at full; any other value, such as m_i32GodHp for a god
			// monster, is taken as is.
			pBattleAttr[3].Set(pBattleAttr[0].Get());
		}
		else
		{
			pBattleAttr[3].Set(i32CurrHp);
		}
		
		// Current MP and SP start at 0 here; Init sets them afterwards where the fight type calls
		// for it.
		pBattleAttr[4].Set(0);
		pBattleAttr[5].Set(0);

		//物理
		pBattleAttr[6].Set(pi32MonsterBattleAttr[0]);
		//法术
		pBattleAttr[7].Set(pi32MonsterBattleAttr[1]);
		//护甲
		pBattleAttr[8].Set(pi32MonsterBattleAttr[2]);

		//韧性
		pBattleAttr[9].Set(pi32MonsterBattleAttr[11]);
		//反击
		pBattleAttr[10].Set(pi32MonsterBattleAttr[12]);
		//穿透
		pBattleAttr[11].Set(pi32MonsterBattleAttr[13]);

		//命中
        pBattleAttr[12].Set(CalcPer(pi32MonsterBattleAttr[6], pi32MonsterBattleAttr[17]));
        //闪避
        pBattleAttr[13].Set(CalcPer(pi32MonsterBattleAttr[5], pi32MonsterBattleAttr[16]));
        //暴击
        pBattleAttr[14].Set(CalcPer(pi32MonsterBattleAttr[4], pi32MonsterBattleAttr[15]));

		//物理减小
        pBattleAttr[15].Set(CalcPer(pi32MonsterBattleAttr[7], pi32MonsterBattleAttr[18]));
    }



	//----------------------------------------------------------
	private void CheckSum(int []pBattleAttr, int []pBattleAttrBack, int i32Random, int CheckSum)
	{
		//计算编号
		int j;
		// Each live entry is rebuilt as its backup plus the seed plus its own index, so backup
		// 100, seed 7 and index 3 give 110, while the backups are summed; a sum different from
		// CheckSum sets the scene's m_SafeDataModifyFlag to 1. The live array is rewritten either
		// way.
		int i32Sum = 0;

		for (j = 0; j < pBattleAttr.Length; j++)
		{
			pBattleAttr[j] = pBattleAttrBack[j] + i32Random + j;
			i32Sum += pBattleAttrBack[j];
		}

		if (i32Sum != CheckSum)
		{
			m_vjsSceneControl.m_SafeDataModifyFlag.Set(1);

		}

	}

	private void InitRoleBattleAttr(cs_Int32[] pBattleAttr, cs_fight_role vFightRole)
	{
		// Takes the server skill table, rebuilds the fight role's attributes from their backups
		// and the fight's random seed, then maps them into pBattleAttr with current HP at full.
		m_pcsSkill = vFightRole.m_pcsSkill;
		CheckSum(vFightRole.m_pi32BattleAttr, vFightRole.m_pi32BattleAttrBack,(int)( m_vjsSceneControl.m_csStart.m_PlayerData.m_csFightData.m_u32RandomSeed),vFightRole.m_i32BattleAttrCheckSum);
		InitBattleAttr(pBattleAttr, vFightRole.m_pi32BattleAttr, 0);
	}

	private void InitMonsterBattleAttr(cs_Int32[] pBattleAttr, cs_fight_monster vFightMonster, int i32CurrHp)
	{
		// Same rebuild for a monster; i32CurrHp of 0 starts it at full HP.
		CheckSum(vFightMonster.m_pi32BattleAttr, vFightMonster.m_pi32BattleAttrBack,(int) (m_vjsSceneControl.m_csStart.m_PlayerData.m_csFightData.m_u32RandomSeed), vFightMonster.m_i32BattleAttrCheckSum);
		InitBattleAttr(pBattleAttr, vFightMonster.m_pi32BattleAttr, i32CurrHp);
	}



//QTE状态
	public int CheckQTE()
	{
		// Returns 1 only when the normal attack combo exists and reports QTE as enabled.
		if ((m_cAttackCombSystem == null)
		    || (m_cAttackCombSystem.SkillCombSyetemEnableQte() != 1))
		{
			return 0;
		}
		return 1;
	}

	private void AnimationUpdateFrame()
	{
		int iAnimationFrames;
		// Looping clips wrap the counter, so frame 65 of a 30-frame clip shows frame 5; other wrap
		// modes hold the last frame, 29.
		if (m_AnimationWrapMode == WrapMode.Loop)
		{
			iAnimationFrames = m_iAnimationFrames % m_i32ActionFrames;
		}
		else
		{
			iAnimationFrames = m_iAnimationFrames;
			if (iAnimationFrames >= m_i32ActionFrames)
			{
				iAnimationFrames = (int)m_i32ActionFrames - 1;
			}
		}
		if (m_MeshBraker != null)
		{
			// Baked path: the mesh for this frame is swapped onto the body filter.
			m_MeshFilterNormal.mesh = m_pMeshCurrent[iAnimationFrames];
			if (m_pMeshWeaponCurrent != null)
			{
				if (iAnimationFrames >= m_pMeshWeaponCurrent.Length)
				{
					// A shorter weapon array holds its last mesh; the clamped index also feeds the
					// sound cue test below.
					iAnimationFrames = m_pMeshWeaponCurrent.Length - 1;
				}
				m_MeshFilterWeapon.mesh = m_pMeshWeaponCurrent[iAnimationFrames];
			}
			if (m_pMeshHorseWeaponCurrent != null)
			{
				if (iAnimationFrames >= m_pMeshHorseWeaponCurrent.Length)
				{
					iAnimationFrames = m_pMeshHorseWeaponCurrent.Length - 1;
				}
				m_MeshFilterHorseWeapon.mesh = m_pMeshHorseWeaponCurrent[iAnimationFrames];
			}
		}
		else
		{
			// Animation path: the clip is driven by time at 30 frames per second, capped at the
			// clip length.
			m_CurrentAnimationState.time = ((float)iAnimationFrames) / 30;
			if (m_CurrentAnimationState.time > m_CurrentAnimationState.length)
			{
				m_CurrentAnimationState.time = m_CurrentAnimationState.length;
			}
			if (m_i32acMaxStep > 0)
			{
				// The frame is re-read from the wrapped clip time. When every cue has fired and a
				// looping clip has come back before the last cue's start frame, the cue index
				// rewinds so the cues play again next loop.
				iAnimationFrames = (int)(m_CurrentAnimationState.time % m_CurrentAnimationState.length * 30);
				if (m_i32acStep == m_i32acMaxStep && iAnimationFrames < m_pi32acStartFrameCurrent[m_i32acStep -1] && m_AnimationWrapMode == WrapMode.Loop)                {
					m_i32acStep = 0;
				}
			}
		}
		if (m_i32acStep < m_i32acMaxStep)
		{
			// Fires the next cue once its start frame is reached; a later cue waits at least one
			// more frame.
			if (iAnimationFrames >= m_pi32acStartFrameCurrent[m_i32acStep])
			{
				Audior.PlayOneShot(m_vTransform.audio, m_pacCurrent[m_i32acStep]);
				m_i32acStep++;
			}
		}

	}

	public void AnimationPlay(string vAnimationName)
	{
		// Resets the frame counter and cue index; callers set m_pacCurrent and the start frames
		// before calling, since the cue count is read here.
		m_iAnimationFrames = 0;
		m_i32acStep = 0;
		m_i32acMaxStep = 0;
		if (m_pacCurrent != null)
		{
			m_i32acMaxStep = m_pacCurrent.Length;
		}
		if (m_MeshBraker != null)
		{
			// Baked path: fetches the per-frame position offsets and the body, weapon and
			// horse-weapon meshes for the named clip.
			m_pVector2Current = m_MeshBraker.GetVector2NormalByName(vAnimationName);
			m_pMeshCurrent = m_MeshBraker.GetMeshNormalByName(vAnimationName);
			m_pMeshWeaponCurrent = m_MeshBraker.GetMeshWeaponByName(vAnimationName);
			m_pMeshHorseWeaponCurrent = m_MeshBraker.GetMeshHorseWeaponByName(vAnimationName);
		}
		else
		{
			Animation vAnimation;
			// The death object, when present, takes over playback from the role's model.
			if (null != m_DeadObjInst)
			{
				vAnimation = m_DeadObjInst.animation;
			}
			else
			{
				vAnimation = m_vTransform.animation;
			}
			if (null != vAnimation)
			{
				// Play is only called when the named clip exists on the chosen Animation.
				m_CurrentAnimationState = vAnimation[vAnimationName];
				if (m_CurrentAnimationState)
				{
					vAnimation.Play(vAnimationName);
				}
			}
		}
		// The frame count is set before the first update so wrapping and clamping use the new
		// clip.
		m_i32ActionFrames = AnimationGetFrames(vAnimationName);
		AnimationUpdateFrame();
	}

	public float GetAnimationLength (string animation)
	{
		// Clip length from the death object when present, else from the role's model.
		if ( null != m_DeadObjInst )
		{
			return GameUITool.AnimationLength ( m_DeadObjInst, animation );
		}
		
		return GameUITool.AnimationLength ( this.m_vTransform.gameObject, animation );
	}
	
    public void AnimationPause()
    {
	    	// Baked meshes have no playback speed, so only the Animation path is paused by zeroing
	    	// its speed; frame stepping is held by m_i32FramePauseNum.
	    	if (m_MeshBraker != null)
	    	{
	    		
	    	}
		else
		{
			m_CurrentAnimationState.speed = 0;
		}
    }
	public void AnimationResume()
    {
	    	if (m_MeshBraker != null)
	    	{
	    		
	    	}
		else
		{
			m_CurrentAnimationState.speed = 1;
		}
    }

	

    public void AnimationStop ()
    {
    	// Baked meshes need no stop; otherwise every clip on the active Animation stops, and a
    	// missing component is ignored.
    	if (m_MeshBraker != null)
    	{
    		
    	}
	else
	{
        	Animation vAnimation;
	
        	if (m_DeadObjInst)
        	{
            	   vAnimation = m_DeadObjInst.animation;
        	}
        	else
        	{
            	   vAnimation = m_vTransform.animation;
        	}
        
        	if (vAnimation == null)
        	{
            	return;
        	}
        	vAnimation.Stop();
	}
    }



    //设置动作的播放方式

    public void AnimationSetWrapMode(string vAnimationName, WrapMode vWrapMode)
    {
    	// The wrap mode is kept even for baked meshes, where AnimationUpdateFrame uses it to loop
    	// or hold.
    	m_AnimationWrapMode = vWrapMode;
    	if (m_MeshBraker != null)
    	{
    		
    	}
	else
	{
        	Animation vAnimation;
        	if (m_DeadObjInst)
        	{
            		vAnimation = m_DeadObjInst.animation;
        	}
        	else
        	{
            		vAnimation = m_vTransform.animation;
        	}
        	if (vAnimation)
        	{
            		AnimationState vAnimationState = vAnimation[vAnimationName];
            		if (vAnimationState == null)
            		{
                		vAnimationState = null;
            		}
            		else
            		{
                		vAnimationState.wrapMode = vWrapMode;
            		}
        	}
	}
    }
    private int AnimationGetFrames(string vAnimationName)
    {
    	// Baked clips count their meshes. Animation clips convert length at 30 frames per second
    	// minus half a frame before truncating, so 1.0 s gives (int)29.5 = 29 and 0.5 s gives 14.
    	// Without an Animation component the result is 0.
    	if (m_MeshBraker != null)
    	{
    		if (m_MeshBraker.GetMeshNormalByName(vAnimationName) == null)
    		{
    			Debuger.LogError(m_vTransform.name + " Animation " + vAnimationName + " Not Exists!");
    		}
    		return m_MeshBraker.GetMeshNormalByName(vAnimationName).Length;
    	}
        	Animation vAnimation;
        	if (m_DeadObjInst)
        	{
            		vAnimation = m_DeadObjInst.animation;
        	}
        	else
        	{
            		vAnimation = m_vTransform.animation;
        	}
        	if (vAnimation)
        	{
            		AnimationState vAnimationState = vAnimation[vAnimationName];
            		if (vAnimationState == null)
            		{
            			Debuger.LogError(m_vTransform.name + " Animation " + vAnimationName + " Not Exists!");
            		}
            		int i32Frames = (int)(vAnimationState.length * 30 - 0.5f);
            		return i32Frames;
        	}
        	return 0;
    }

    private float AnimationGetDuration(string vAnimationName)
    {
        	// Seconds from the frame count at 30 per second, so 29 frames give about 0.967 s.
        	return 1.0f * AnimationGetFrames(vAnimationName) / 30;
    }


    //设置动作的播放速度

    private void AnimationSetSpeed(string vAnimationName, float fSpeed)
    {
    	// Speed changes only reach the Animation path; baked meshes ignore them.
    	if (m_MeshBraker != null)
    	{
    		
    	}
	else
	{
        	if (m_vTransform.animation)
        	{
            		AnimationState vAnimationState = m_vTransform.animation[vAnimationName];
            		vAnimationState.speed = fSpeed;
        	}
	}
	
    }

    //每帧运动处理
    private void AnimationStep()
    {
    	// While a hit-stop runs the frame stays put and playback resumes when the count reaches 0;
    	// otherwise the frame advances by one before the display update.
    	if (m_i32FramePauseNum > 0)
    	{
    		m_i32FramePauseNum--;
    		if (m_i32FramePauseNum == 0)
    		{
    			AnimationResume();
    		}
    	}
    	else
    	{
         	m_iAnimationFrames++;
    	}
        AnimationUpdateFrame();
    }
    public int AnimationIsPlaying()
    {
        // Compares against one pass of the clip, so a looping clip reports 0 once its first pass
        // ends even though it keeps playing.
        if (m_iAnimationFrames < m_i32ActionFrames)
        {
            return 1;
        }
        return 0;
    }

    //角色死亡后效果

    public void SetDeadEffect(float fRemoveTime, float fDownTime, int uMonsterDeadID)
    {
	// Death and timers are counted from the current frame; seconds become frames at 30 per second,
	// so 3 s to removal and 2 s to sinking give 90 and 60 frames.
	m_iDeadFrame = m_iFrames;
    	m_iRemoveFrame =(int)(fRemoveTime * 30);
    	m_iDownFrame =(int)(fDownTime * 30);
   	if (m_shadow)
   	{
   	      // Roles whose base attribute 2 is 4, 5 or 6 drop their shadow by one unit at death.
   	      if ( (m_Char.m_pBaseAttr[2] == 4) || ( m_Char.m_pBaseAttr[2] == 5) || (m_Char.m_pBaseAttr[2] == 6) )
            {
                Vector3 vPos = m_shadow.transform.position;
                vPos.y -= 1;
                m_shadow.transform.position = vPos;
            }
   	}

   	GameObject vEffect = null;
		// An effect is chosen by the dead id only when the config list is long enough; otherwise
		// nothing plays.
		if (m_jsRoleConfig.m_pDeadEffectList.Length > uMonsterDeadID)
		{
			vEffect = m_jsRoleConfig.m_pDeadEffectList[uMonsterDeadID];
		}
		if (vEffect != null)
		{
			int i;
			// The effect plays under the index of the scene hit-effect name equal to the effect
			// object's name.
			for (i = 0; i < m_vjsSceneControl.m_pHittedEffectName.Length; i++)
			{
				if (vEffect.name != m_vjsSceneControl.m_pHittedEffectName[i])
				{
					continue;
				}
				break;
			}
			m_pHittedEffectArray.PlayEffect(i, m_vTransform.position, m_vTransform.rotation);
		}
   	
    }

	//是否可以删除了

	public int RemoveAble()
	{
		// Returns 1 once more than m_iRemoveFrame frames have passed since death.
		if (m_MeshBraker != null)
		{
			if (m_iFrames - m_iDeadFrame > m_iRemoveFrame)
			{
				return 1;
			}
		}
		else
		{
			if (m_iFrames - m_iDeadFrame > m_iRemoveFrame)
			{
				return 1;
			}
		}
		//如果死亡了，会进行下沉
		if (m_iFrames - m_iDeadFrame > m_iDownFrame)
		{
			Vector3 vPos = m_vTransform.position;
			vPos.y -= 0.02f;
			m_vTransform.position = vPos;

            	if (m_shadow)
            	{
                		vPos = m_shadow.transform.position;
                		vPos.y -= 1;
                		m_shadow.transform.position = vPos;
            	}

            	//死亡效果
            	if (m_DeadObjInst)
            	{
                		vPos = m_DeadObjInst.transform.position;
                		vPos.y -= 0.02f;
                		m_DeadObjInst.transform.position = vPos;
            	}
			return 0;
		}
		return 0;
	}

	//攻击判断


    	public int CastAttackEnable(int iIndex, ArrayList pMonsterArray)
    	{

        	// The character's common attack rule must pass, then the normal combo checks the given
        	// targets at this frame.
        	int iResult = 0;
        //公共判断
        	if (cCharacter.CharAttackEnable(m_Char) == 0)
        	{
            		return 0;
        	}
        	//角色的判断
        	iResult =  m_cAttackCombSystem.SkillCombSyetemCanAttack(pMonsterArray, 0, m_iFrames);

        	return iResult;
    	}

	//服气珠攻击判断

	public int CastSpecialAttackEnable(int iIndex, ArrayList pMonsterArray)
	{
		
		int iResult = 0;
        	//公共判断
		if (m_cSpecialAttackCombSystem == null)
		{
			return 0;
		}
        	if (cCharacter.CharSpecialAttackEnable(m_Char) == 0)
        	{
            		return 0;
        	}
        	//角色的判断
        	iIndex = 0;
		// For base attribute 2 equal to 4 and only when not yet in SPECIALATTACK, the first
		// fashion skill must be learned (level above 0), off cooldown and affordable from current
		// MP (battle attribute 4). Inside SPECIALATTACK these checks are skipped so the combo can
		// go on.
		if ((m_Char.m_pBaseAttr[2] == 4)
			&& (m_Char.m_pBaseAttr[3] != (int)CHAR_STATE.SPECIALATTACK)
			&& (m_pcsFashionSkill != null)
			&& (m_pcsFashionSkill.Length > iIndex))
		{
	        	if (m_pcsFashionSkill[iIndex].m_i32SkillLevel == 0)
	        	{
	        		return iResult;
	        	}
	        	
	        	if (m_iFrames < m_pcsFashionSkill[iIndex].m_i32EndFrame.Get())
	        	{
	        		return iResult;
	        	}
	        	//法力是否不足够施放技能
	        	if (m_Char.m_pBattleAttr[4].Get() < m_pcsFashionSkill[iIndex].m_i32MpCost.Get())
	        	{
	        		return iResult;
	        	}
        	}
		
        	iResult = m_cSpecialAttackCombSystem.SkillCombSyetemCanAttack(pMonsterArray, 0, m_iFrames);

		return iResult;
	}
	private int CastSkillEnable(int iIndex, ArrayList pMonsterArray)
	{
		// Mounted roles never cast foot skills, and a missing, out-of-range or null combo slot
		// returns 0.
		if (m_blHorse != 0)
		{
			return 0;
		}
        	//公共判断
        	int iResult = 0;
        	if ((m_pcSkillCombSystem == null) || (iIndex < 0) || (iIndex >= m_pcSkillCombSystem.Length) 
        		|| (m_pcSkillCombSystem[iIndex] == null))
        	{
        		return iResult;
        	}	

        	if (cCharacter.CharSkillEnable(m_Char) == 0)
        	{
        		// When the common rule refuses, a role still playing its skill animation, or in a
        		// special attack or flag capture, is blocked; in other states the checks below
        		// still decide.
        		if (m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.SKILL)
        		{
        			if (AnimationIsPlaying() != 0)
        			{
        				return iResult;
        			}
        		}
        		else if (  (m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.SPECIALATTACK)
        			|| (m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.ROB_FLAG))
        		{
        			return iResult;
        		}
            }
            //角色的判断
            if (m_Char.m_pBaseAttr[2] == 4)
            {
	            // With a server skill table and base attribute 2 equal to 4, the skill must be
	            // learned, past its end frame and affordable from current MP.
	            if (m_pcsSkill != null && m_pcsSkill.Length > iIndex)
	            {
		            if (m_pcsSkill[iIndex].m_i32SkillLevel == 0)
		            {
		                return iResult;
		            }

		            if (m_iFrames < m_pcsSkill[iIndex].m_i32EndFrame.Get())
		            {
		                return iResult;
		            }
		            //法力是否不足够施放技能
		            if (m_Char.m_pBattleAttr[4].Get() < m_pcsSkill[iIndex].m_i32MpCost.Get())
		            {
		                return iResult;
		            }
	             }
            }

            // The combo's own range and timing check gives the final answer.
            iResult = m_pcSkillCombSystem[iIndex].SkillCombSyetemCanAttack(pMonsterArray, 0, m_iFrames);
            if (iResult == 0)
            {
                return iResult;
            }
        return iResult;
    }
	private int CastHorseSkillEnable(int iIndex, ArrayList pMonsterArray)
	{
	    // Horse skills need the role mounted, a valid non-null slot and the character's horse
	    // skill rule.
	    if (m_blHorse == 0)
	    {
	        return 0;
	    }
	    int iResult = 0;
	    //公共判断

	    if ((m_pcHorseSkillCombSystem == null) || (iIndex < 0) || (iIndex >= m_pcHorseSkillCombSystem.Length)
        		|| (m_pcHorseSkillCombSystem[iIndex] == null))
        	{
        		return iResult;
        	}	

        	if (cCharacter.CharHorseSkillEnable(m_Char) == 0)
        	{
        		return iResult;
        	}

            iResult = m_pcHorseSkillCombSystem[iIndex].SkillCombSyetemCanAttack(pMonsterArray, 0, m_iFrames);
	        if (iResult == 0)
	        {
	            return iResult;
	        }
		return iResult;
	}


	private int CastChargeEnable(int iIndex)
	{
		// Needs catching allowed by the scene, no horse, and current SP (battle attribute 5) at
		// least the catch cost; a shortage with nonzero iIndex also raises m_blOutOfSp.
		if (!m_vjsSceneControl.m_blCatchEnable)
		{
			return 0;
		}
		if (m_blHorse != 0)
		{
			return 0;
		}
		if (cCharacter.CharCatchSpCost(m_Char) > m_Char.m_pBattleAttr[5].Get())
		{
			if (iIndex != 0)
			{
				m_blOutOfSp = 1;
			}			
			return 0;
		}

		return cCharacter.CharChargeEnable(m_Char);
	}
	private int CastRollEnable(int iIndex)
	{
		// Needs rolling allowed by the scene, no horse and enough SP for the roll cost; any
		// shortage raises m_blOutOfSp.
		if (!m_vjsSceneControl.m_blRollEnable)
		{
			return 0;
		}
		if (m_blHorse != 0)
		{
			return 0;
		}
		if (cCharacter.CharRollSpCost(m_Char) > m_Char.m_pBattleAttr[5].Get())
		{
			m_blOutOfSp = 1;
			return 0;
		}
		return cCharacter.CharRollEnable(m_Char);
	}


	private int CastCatchEnable(int iIndex)
	{
		if (!m_vjsSceneControl.m_blCatchEnable)
		{
			return 0;
		}
		if (m_blHorse != 0)
		{
			return 0;
		}
		int iResult = 0;
		if (cCharacter.CharCatchEnable(m_Char) == 0)
		{
			return iResult;
		}
		// Tests the catch combo picked by m_i32CatchCombSystemIndex against the stored monster
		// array, whatever iIndex is.
		iResult = m_pcCatchCombSystem[m_i32CatchCombSystemIndex].SkillCombSyetemCanAttack(m_pMonsterArray, 0, m_iFrames);
		return iResult;
	}
    
	private int RunEnable(int iIndex)
	{
	    return cCharacter.CharRunEnable(m_Char);
	}
	private int HorseUpEnable(int iIndex)
	{
		// Mounting needs a horse use left; one is spent on each dismount.
		if (m_i32HorseNum <= 0)
		{
			return 0;
		}
	    return cCharacter.CharHorseUpEnable(m_Char);
	}
	private int HorseDownEnable(int iIndex)
	{
	    return cCharacter.CharHorseDownEnable(m_Char);
	}
	private int JumpoutEnable(int iIndex)
    {
        return cCharacter.CharJumpoutEnable(m_Char);
    }

	private int HorseAttackEnable(int iIndex, ArrayList pMonsterArray)
	{
		int iResult = 0;
		if (cCharacter.CharHorseAttackEnable(m_Char) == 0)
		{
			return 0;
		}
		iResult = m_cHorseAttackCombSystem.SkillCombSyetemCanAttack(pMonsterArray, 0, m_iFrames);
		return iResult;
	}

	public int RobFlagEnable()
	{
	    return cCharacter.CharRobFlagEnable(m_Char);
	}

    //执行攻击

    	int CommandCastAttack(int iIndex, ArrayList pMonsterArray)
    	{
        	// Mounted roles never start a foot attack. After the combo accepts the attack, the
        	// role counts it, enters ATTACK, takes the combo's move and turn curves from this
        	// frame and restarts its animation once with no sound cues.
        	int iResult = 0;
        	if (m_blHorse != 0)
        	{
        		return iResult;
        	}
        	iResult = CastAttackEnable(iIndex, pMonsterArray);
        	if (iResult == 0)
        	{
            		return iResult;
        	}

        	iResult = m_cAttackCombSystem.SkillCombSyetemAttack(pMonsterArray, 0, m_iFrames);

        	
        if (iResult == 0)
        {
            return iResult;
        }
        m_u32AttackCount++;
        m_Char.m_pBaseAttr[3] = (int)CHAR_STATE.ATTACK;
        
        m_cAttackCombSystem.SetMoveCurve(m_cCurve, m_cRotationCurve, m_iFrames);
        AnimationStop();
        AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
        // Cue arrays are cleared right before AnimationPlay so it counts no cues.
        m_pacCurrent = null;
        m_pi32acStartFrameCurrent = null;
	
        AnimationPlay(m_Char.CharGetAnimationString());
        return iResult;
    }
    int CommandCastSpecialAttack(int iIndex, ArrayList pMonsterArray)
    {
        int iResult = 0;
        if (m_blHorse != 0)
        {
        	return iResult;
        }
        // Ends early without a special combo.
        if (m_cSpecialAttackCombSystem == null)
	{
		return 0;
	}
        iResult = CastSpecialAttackEnable(iIndex, pMonsterArray);
        if (iResult == 0)
        {
            return iResult;
        }

        iResult = m_cSpecialAttackCombSystem.SkillCombSyetemAttack(pMonsterArray, 0, m_iFrames);
        if (iResult == 0)
        {
            return iResult;
        }
	// The dress skill call counter counts only a fresh start, not the continued hits inside
	// SPECIALATTACK.
	if ((m_BattleOperate != null) && (m_Char.m_pBaseAttr[3] != (int)CHAR_STATE.SPECIALATTACK))
	{
		m_BattleOperate.m_pu32CallSkillNum[2]++;
	}
	if (m_pcsFashionSkill !=null)
	{
	    // Only the first fashion skill is charged: MP is spent and the cooldown is set only when
	    // entering SPECIALATTACK for base attribute 2 equal to 4.
	    iIndex = 0;
        if ((m_Char.m_pBaseAttr[2] == 4)
			&& (m_Char.m_pBaseAttr[3] != (int)CHAR_STATE.SPECIALATTACK))
		{
			m_Char.ModifyMp(-m_pcsFashionSkill[iIndex].m_i32MpCost.Get());
	        
	        // Cooldown is in milliseconds and becomes an end frame: 6000 ms cast at frame 300
	        // gives 300 + 180 = 480.
	        m_pcsFashionSkill[iIndex].m_i32EndFrame.Set(m_iFrames + m_pcsFashionSkill[iIndex].m_i32CoolDown.Get() * 30 / 1000);

	        m_i32CastFashionSkillIndex = iIndex;
		}
	}
        m_Char.m_pBaseAttr[3] = (int)CHAR_STATE.SPECIALATTACK;

        m_cSpecialAttackCombSystem.SetMoveCurve(m_cCurve, m_cRotationCurve, m_iFrames);
        AnimationStop();
        AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
        m_pacCurrent = null;
        m_pi32acStartFrameCurrent = null;
        // Playing the special attack also shows the fashion weapon; many other commands hide it
        // again.
        AnimationPlay(m_Char.CharGetAnimationString());

        //显示时装武器
        s_SetFashionWeaponActive(true);
        
        return iResult;
    }
    //执行技能

    int CommandCastSkill(int iIndex, ArrayList pMonsterArray)
    {
		int iResult = 0;

        // Index bounds are checked here as well as in CastSkillEnable.
        if (iIndex >= m_pcSkillCombSystem.Length)
        {
            return iResult;
        }
        
        //处理技能
        iResult = CastSkillEnable(iIndex, pMonsterArray);
        if (iResult == 0)
        {
            return iResult;
        }
        iResult = m_pcSkillCombSystem[iIndex].SkillCombSyetemAttack(pMonsterArray, 0, m_iFrames);
        if (iResult == 0)
        {
            return iResult;
        }
        // Counts the cast, bumps the per-skill call counter and, for base attribute 2 equal to 4
        // with a skill table, spends MP and starts the cooldown.
        m_u32SkillCount++;
        if (m_BattleOperate != null)
        {
			m_BattleOperate.m_pu32CallSkillNum[iIndex]++;
        }
        
        if (m_pcsSkill != null && m_Char.m_pBaseAttr[2] == 4)
        {
	        //扣除技能cost
	        m_Char.ModifyMp(-m_pcsSkill[iIndex].m_i32MpCost.Get());
	        
	        //技能cd更新
	        m_pcsSkill[iIndex].m_i32EndFrame.Set(m_iFrames + m_pcsSkill[iIndex].m_i32CoolDown.Get() * 30 / 1000);        
        }

        // Interrupts the normal and long-press combos but not other skills, so a new skill cuts an
        // attack short.
        AttackInterrupt(1, 0);
        m_Char.m_pBaseAttr[3] = (int)CHAR_STATE.SKILL;

        m_pcSkillCombSystem[iIndex].SetMoveCurve(m_cCurve, m_cRotationCurve, m_iFrames);
        
        m_blSkillEnableControl = m_pcSkillCombSystem[iIndex].SkillEnableControl();
        // Skills the player can steer get a target 40 units ahead, which later taps move.
        if (m_blSkillEnableControl != 0)
        {
            m_DestPos = m_vTransform.position;
            m_DestPos.x += m_vTransform.forward.x * 40;
            m_DestPos.z += m_vTransform.forward.z * 40;
        }
        
        // Marks this frame as a cast and records the running combo and skill index.
        m_blCastSkill = true;
        m_cSkillCombSystemCurrent = m_pcSkillCombSystem[iIndex];
        m_i32CastSkillIndex = iIndex;
        AnimationStop();
        AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
        m_pacCurrent = null;
        m_pi32acStartFrameCurrent = null;
        AnimationPlay(m_Char.CharGetAnimationString());
        return iResult;
    }
    int CommandCastHorseSkill(int iIndex, ArrayList pMonsterArray)
    {
		int iResult = 0;

        if (iIndex >= m_pcHorseSkillCombSystem.Length)
        {
            return iResult;
        }
        
        //处理技能
        iResult = CastHorseSkillEnable(iIndex, pMonsterArray);
        if (iResult == 0)
        {
            return iResult;
        }
        iResult = m_pcHorseSkillCombSystem[iIndex].SkillCombSyetemAttack(pMonsterArray, 0, m_iFrames);
        if (iResult == 0)
        {
            return iResult;
        }

        AttackInterrupt(1, 0);
        // Horse skills write their state into base attribute slot 4, as the other horse commands
        // do, leaving slot 3 alone.
        m_Char.m_pBaseAttr[4] = (int)CHAR_STATE.HORSE_SKILL;
        
        m_pcHorseSkillCombSystem[iIndex].SetMoveCurve(m_cCurve, m_cRotationCurve, m_iFrames);
        
        m_blSkillEnableControl = m_pcHorseSkillCombSystem[iIndex].SkillEnableControl();
        if (m_blSkillEnableControl != 0)
        {
            m_DestPos = m_vTransform.position;
            m_DestPos.x += m_vTransform.forward.x * 40;
            m_DestPos.z += m_vTransform.forward.z * 40;
        }
        
        m_cSkillCombSystemCurrent = m_pcHorseSkillCombSystem[iIndex];
        
        AnimationStop();
        AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
        m_pacCurrent = null;
        m_pi32acStartFrameCurrent = null;
        AnimationPlay(m_Char.CharGetAnimationString());
        return iResult;
    }
    //执行蓄力

    private int CommandCastCharge(int iIndex)
    {
        // Charge spends SP, interrupts every combo including skills, and faces the destination.
        if (CastChargeEnable(iIndex) == 0)
        {
            return 0;
        }
        // Charge pays the catch cost with battle attribute 17 and the later catch pays 100 minus
        // it; with 30 the two calls pass 30 and 70.
        cCharacter.CharCatchCost(m_Char, m_Char.m_pBattleAttr[17].Get());
        AttackInterrupt(1, 1);
        m_Char.m_pBaseAttr[3] = (int)CHAR_STATE.CHARGE;
        m_vTransform.LookAt(m_DestPos);
        // After facing the target, the destination becomes 20 units straight ahead so the dash
        // keeps that heading.
        m_DestPos = m_vTransform.position;
        m_DestPos.x += m_vTransform.forward.x * 20.0f;
        m_DestPos.z += m_vTransform.forward.z * 20.0f;
        
        AnimationStop();
        AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
        m_pacCurrent = null;
        m_pi32acStartFrameCurrent = null;
        AnimationPlay(m_Char.CharGetAnimationString());
        
        return 1;
    }
    //执行翻滚

    int CommandCastRoll(int iIndex)
    {
        if (CastRollEnable(iIndex) == 0)
        {
            return 0;
        }
        AttackInterrupt(1, 1);
        cCharacter.CharRollCost(m_Char);
        m_vTransform.LookAt(m_DestPos);
        m_DestPos = m_vTransform.position;
        m_DestPos.x += m_vTransform.forward.x * 20.0f;
        m_DestPos.z += m_vTransform.forward.z * 20.0f;
        AnimationStop();
        AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
        // Roll is the one command here that plays configured sound cues.
        m_pacCurrent = m_jsRoleConfig.m_pacRoll;
        m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameRoll;
        AnimationPlay(m_Char.CharGetAnimationString());
        return 1;
    }
    //执行抓取

    int CommandCastCatch(int iIndex)
    {
        // The catch combo chosen earlier must pass both the enable check and its own attack start.
        if (CastCatchEnable(m_i32CatchCombSystemIndex) == 0)
        {
            return 0;
        }

        if (m_pcCatchCombSystem[m_i32CatchCombSystemIndex].SkillCombSyetemAttack(m_pMonsterArray, 0, m_iFrames) == 0)
        {
            return 0;
        }
		if (m_BattleOperate != null)
		{
			m_BattleOperate.m_u32CallCatchNum++;
        }
        // Catch combo curves drive the catcher, the last attack frame is set for combo timing, and
        // the turn curve is zeroed so the catcher does not rotate.
        m_pcCatchCombSystem[m_i32CatchCombSystemIndex].SetMoveCurve(m_cCurve, m_cRotationCurve, m_iFrames);
        m_iLastAttackFrame = m_iFrames;
        m_cRotationCurve.Start(0, m_iFrames);
        
        //扣除技能cost
        cCharacter.CharCatchCost(m_Char, (100 - m_Char.m_pBattleAttr[17].Get()));

        // Faces the target, then aims 20 units straight ahead.
        m_vTransform.LookAt(m_DestPos);
        m_DestPos = m_vTransform.position;
        m_DestPos.x += m_vTransform.forward.x * 20;
        m_DestPos.z += m_vTransform.forward.z * 20;

        AnimationStop();
        AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
        m_pacCurrent = null;
        m_pi32acStartFrameCurrent = null;
        AnimationPlay(m_Char.CharGetAnimationString());
        
        return 1;
    }

    //坐骑上去

    private int CommandHorseUp(int iIndex)
    {
        // The character must accept the mount before any visuals change.
        int iResult = m_Char.HorseMount();
        if (iResult == 0)
        {
            return iResult;
        }
   
		// Switches the weapon skin and shows the horse weapon, then lets the horse take the rider.
		cCommon.SetRoleHorseWeaponSkin(m_jsRoleConfig.m_BoneWeaponHorseIndex, m_vTransform.gameObject);
		if (m_HorseWeapon)
		{
			m_HorseWeapon.SetActive(true);
		}
        m_aiHorse.HorseMount(this);
        // m_blHorse mirrors whether the horse controller is enabled; the local player's skill
        // buttons are hidden while mounted.
        m_blHorse = m_aiHorse.m_blEnable;
        
        //屏蔽技能
        if ((m_Char.m_pBaseAttr[2] == 4) && (this == m_vjsSceneControl.m_jsRoleAI))
        {
	        ((GameObject)m_vjsSceneControl.GetBattleUI().gameObject).GetComponent<BattleUI>().HideSkills();
        }
		if (m_BattleOperate != null)
		{
			m_BattleOperate.m_u32CallHorseNum++;
			m_BattleOperate.m_u32RidingCount++;
		}

        // Mounting interrupts every combo.
        AttackInterrupt(1, 1);

        AnimationStop();
        AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
        m_pacCurrent = null;
        m_pi32acStartFrameCurrent = null;
        AnimationPlay(m_Char.CharGetAnimationString());
        return 1;
    }

    //坐骑站立
    int CommandHorseIdle(int iIndex)
    {
        
        // Horse idle loops its animation and does not touch the horse itself.
        m_Char.m_pBaseAttr[4] = (int)CHAR_STATE.HORSE_IDLE;
        
        AnimationStop();
        AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Loop);
        m_pacCurrent = null;
        m_pi32acStartFrameCurrent = null;
        AnimationPlay(m_Char.CharGetAnimationString());
        return 1;
    }

    //坐骑下马

    int CommandHorseDown(int iIndex)
    {
        
        // The character must accept the dismount first.
        int iResult = m_Char.HorseDismount();
        if (iResult == 0)
        {
            return iResult;
        }
        
        // Each dismount while uses remain spends one and schedules horse release 90 frames later.
        if (m_i32HorseNum > 0)
        {
			m_iHorseDestoryFrame = m_iFrames + 90;
			m_i32HorseNum--;
        }
        m_aiHorse.HorseDismount(this);
        
        // m_blHorse follows the horse controller, and the local player's skill buttons return.
        m_blHorse = m_aiHorse.m_blEnable;
        
        //显示技能

        if ((m_Char.m_pBaseAttr[2] == 4) && (this == m_vjsSceneControl.m_jsRoleAI))
        {
	        m_vjsSceneControl.GetBattleUI().ShowSkills();
        }
        
        AnimationStop();
        AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
        m_pacCurrent = null;
        m_pi32acStartFrameCurrent = null;
        AnimationPlay(m_Char.CharGetAnimationString());
        return 1;
    }

    //坐骑移动

    int CommandHorseRun(int iIndex)
    {
        int iResult;


        // When the horse accepted the move or is already running, the destination is pushed far
        // along the same direction and sent again so the horse keeps going: role at (0,0) and
        // destination (2,3) give (2002, 3003).
        iResult = m_aiHorse.Move(this, m_DestPos);
        if ((iResult != 0) || (m_aiHorse.m_cHorse.m_pBaseAttr[2] == HORSE_CHAR_STATE_RUN))
        {

	        m_DestPos.y = m_vTransform.position.y;
	        m_DestPos.x += (m_DestPos.x - m_vTransform.position.x) * 1000;
	        m_DestPos.z += (m_DestPos.z - m_vTransform.position.z) * 1000;
	        //再次移动

    	    m_aiHorse.Move(this, m_DestPos);
	        
	    }
        
        // Only an accepted move switches the rider to the looping run animation.
        if (iResult != 0)
        {
            m_aiHorse.HorseMove();
            m_Char.m_pBaseAttr[4] = (int)CHAR_STATE.HORSE_RUN;
            AnimationStop();
            AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Loop);
            m_pacCurrent = null;
            m_pi32acStartFrameCurrent = null;
            AnimationPlay(m_Char.CharGetAnimationString());
        }
        return iResult;
    }

	private void CommondCastLongPressSkill()
	{
		if (m_blHorse != 0)
		{
			return;
		}
	    int iResult = 0;
	    if (m_cLongPressCombSystem == null)
	    {
	        return;
	    }
	    if (iResult == 0)
	    {
	        return;
	    }
	    iResult = m_cLongPressCombSystem.SkillCombSyetemAttack(null, 0, m_iFrames);

	    if (iResult != 0)
	    {
	
	        m_cLongPressCombSystem.SetMoveCurve(m_cCurve, m_cRotationCurve, m_iFrames);
	        AnimationStop();
	        AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
	        m_pacCurrent = null;
	        m_pi32acStartFrameCurrent = null;
	        AnimationPlay(m_Char.CharGetAnimationString());
	        
	        //技能预判
	        m_blSkillEnableControl = m_cLongPressCombSystem.SkillEnableControl();
	        if (m_blSkillEnableControl != 0)
	        {
	            m_DestPos = m_vTransform.position;
	            m_DestPos.x += m_vTransform.forward.x * 40.0f;
	            m_DestPos.z += m_vTransform.forward.z * 40.0f;
	        }
	        m_cSkillCombSystemCurrent = m_cLongPressCombSystem;
	        //技能起始方向设置
	        m_blSkillStartSetDirEnable = m_cSkillCombSystemCurrent.SkillStartSetDirEnable();
			StepProcessMove(iResult, 1);
	    }
	}


    private void RemoveDestId(ArrayList pArray)
   	{
   		int i;
   		// Roles in the array whose target is this role get their last target frame set to -1000,
   		// so their next target query searches again.
   		for (i = 0; i < pArray.Count; i++)
   		{
   			js_ai_role pAi = pArray[i] as js_ai_role;
   			if (pAi.m_DestId != this.m_u32Id)
   			{
   				continue;
   			}
   			pAi.m_i32LastUpdateDestFrames =  -1000;
   		}
   	}

    //删除

    public void UnInit()
    {
    	// Removes this role as anyone's target first, then releases owned objects; the role's
    	// model is destroyed last.
    	RemoveDestId(m_vjsSceneControl.m_pRoleArray);
    	RemoveDestId(m_vjsSceneControl.m_pMonsterArray);

    	m_piBattleEffect = null;
    	//装备

    	if (m_pcEquip != null)
    	{
            int i;
            // Equipment is walked over a fixed 10 slots.
            for (i = 0; i < 10; i++)
            {
                if (m_pcEquip[i] != null)
                {
                    m_pcEquip[i].UnInit();
                }
            }
            m_pcEquip = null;
    	}

    	//属性

    	if (m_Char != null)
    	{
    		m_Char.UnInit();
    		m_Char = null;
    	}
    	
    	//曲线

    	m_cCurve = null;
    	m_cRotationCurve = null;

    	//攻击

    	if (m_cAttackCombSystem != null)
    	{
    		m_cAttackCombSystem.UnInit();
    		m_cAttackCombSystem = null;
    	}
    	if ( m_cSpecialAttackCombSystem != null)
	{
		m_cSpecialAttackCombSystem.UnInit();
		m_cSpecialAttackCombSystem = null;
	}

    	//长按技能

    	if (m_cLongPressCombSystem != null)
    	{
    		m_cLongPressCombSystem.UnInit();
    		m_cLongPressCombSystem = null;
    	}

    	//捉人技能

		if (m_pcCatchCombSystem != null)
		{
		
			for (int j = 0; j < m_pcCatchCombSystem.Length; j++)
			{
				if (m_pcCatchCombSystem[j] != null)
				{
					m_pcCatchCombSystem[j].UnInit();
					m_pcCatchCombSystem[j] = null;
				}
			}
			m_pcCatchCombSystem = null;
		}
		
    	//技能

		if (m_pcSkillCombSystem != null)
		{
		   	for (int j = 0; j < m_pcSkillCombSystem.Length; j++)
			{
				if (m_pcSkillCombSystem[j] != null)
				{
					m_pcSkillCombSystem[j].UnInit();
					m_pcSkillCombSystem[j] = null;
				}
			}
		}
		m_pcSkillCombSystem = null;
		//坐骑技能

		if (m_pcHorseSkillCombSystem != null)
		{
		   	for (int j = 0; j < m_pcHorseSkillCombSystem.Length; j++)
			{
				if (m_pcHorseSkillCombSystem[j] != null)
				{
					m_pcHorseSkillCombSystem[j].UnInit();
					m_pcHorseSkillCombSystem[j] = null;
				}
			}
		}
		m_pcHorseSkillCombSystem = null;

		//坐骑攻击技能

		if (m_cHorseAttackCombSystem != null)
		{
			m_cHorseAttackCombSystem.UnInit();
			m_cHorseAttackCombSystem = null;
		}
		
		//进场技能

    	if (m_cIntoCombSystem != null)
    	{
    		m_cIntoCombSystem.UnInit();
    		m_cIntoCombSystem = null;
    	}
		//坐骑进场技能

    	if (m_cHorseIntoCombSystem != null)
    	{
    		m_cHorseIntoCombSystem.UnInit();
    		m_cHorseIntoCombSystem = null;
    	}
		
		//胜利升级技能

    	if (m_cLevelupCombSystem != null)
    	{
    		m_cLevelupCombSystem.UnInit();
    		m_cLevelupCombSystem = null;
    	}

    	//坐骑

        if(m_aiHorse)
        {
		   // The horse controller is shut down before its object is destroyed.
		   m_aiHorse.UnInit();
		   UnityEngine.Object.Destroy(m_Horse);
        }

		//技能指向性特效

        if (m_SkillSetDirEffect)
            UnityEngine.Object.Destroy(m_SkillSetDirEffect);
        //升级特效
        if (null != m_vLevelupEffect)
        {
        	GameUITool.Destroy ( m_vLevelupEffect );
			m_vLevelupEffect = null;
        }

		if (mReviveEffect != null)
		{
			GameUITool.Destroy(mReviveEffect);
			mReviveEffect = null;
		}

		//受击特效

		m_pHittedEffectArray.UnInit();
		// The hit-effect pool is released and dropped.
		m_pHittedEffectArray = null;

        //身影
        if (m_shadow)
        {
            UnityEngine.Object.Destroy(m_shadow);
        }
        
        if (m_MonsterHp)
        {
        	UnityEngine.Object.Destroy(m_MonsterHp);
        }
        	
        
        //ai命令生成
        if (m_AiCommandGenerator != null)
        {
        	m_AiCommandGenerator.UnInit();
        	m_AiCommandGenerator = null;
        }

        //死亡效果

        if (m_cDeadEffect != null)
        {
            m_cDeadEffect.UnInit();
            m_cDeadEffect = null;
        }
        
    	//死亡效果Obj
		if (m_DeadObjInst)
		{
			UnityEngine.Object.Destroy(m_DeadObjInst);
		}

        //销毁名字

		if (m_NameTransform)
		{
			UnityEngine.Object.Destroy(m_NameTransform.gameObject);
		}

        //主角模型销毁
        UnityEngine.Object.Destroy(this.m_vTransform.gameObject);
    }


   	//断线
   	public void	Disconnect()
   	{
        // Turning auto fight off is all a disconnect does here.
        m_blAutoFight = 0;
   	}
   	public void OnFingerTap(int fingerIndex, Vector3 fingerPos, int tapCount)
   	{

   		// In auto fight a single tap is not a move order: mounted it is ignored, on foot it only
   		// clicks the QTE; double taps fall through.
   		if (m_blHorse != 0)
   		{
   			if ((m_blAutoFight != 0) && (tapCount < 2))
   			{
   				return;
   			}
   		}
   		else 
   		{
   			if ((m_blAutoFight != 0) && (tapCount < 2))
   			{
   				m_cAttackCombSystem.SkillCombSyetemQteClick();
   				return;
   			}
   		}
   		if (m_AiInput != null)
   		{
   			// Taps need a count of at least 1 to reach the command path.
   			if (tapCount < 1)
   			{
                return;
   			}
   			// A pending mount, skill or special attack command is not overwritten by a tap.
   			if ((m_AiInput.m_AiCommandID == AI_COMMAND.HORSE_UP)
   				|| (m_AiInput.m_AiCommandID == AI_COMMAND.CAST_SKILL)
   				|| (m_AiInput.m_AiCommandID == AI_COMMAND.SPECIALATTACK))
   			{
   				return;
   			}
   			// The tap point is kept at the role's own height.
   			m_AiInput.m_DestPos = fingerPos;
   			m_AiInput.m_DestPos.y = m_vTransform.position.y;
   			//此处标记点击的次数，用于服务器同步

   			if (m_blHorse != 0)
   			{
   				m_AiInput.m_AiCommandID = AI_COMMAND.FINGER_TAP_HORSE;
                m_AiInput.m_TabCount = tapCount;
   			}
   			else
   			{
	   			//qte界面,只能触击
		   		if (m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.ATTACK)
		   		{
					m_cAttackCombSystem.SkillCombSyetemQteClick();
					if ((m_cAttackCombSystem.m_iQte == 1)
						&& (tapCount < 2))
					{
						return;
					}
		   		}
		        m_AiInput.m_TabCount = tapCount;
		   		m_AiInput.m_AiCommandID = AI_COMMAND.FINGER_TAP;
   			}
   			//防止按的地方过近，人物卡住了
   			float fDirZ = m_AiInput.m_DestPos.x - m_vTransform.position.x;
   			float fDirX = m_AiInput.m_DestPos.z - m_vTransform.position.z;
   			

			float fLength =  Mathf.Sqrt(fDirZ * fDirZ + fDirX * fDirX);
			if (fLength < 4)
			{
				m_AiInput.m_DestPos.x = m_vTransform.position.x + fDirZ/ fLength *4;
				m_AiInput.m_DestPos.z = m_vTransform.position.z + fDirX/ fLength *4;
			}
			// During a skill or special attack the existing destination is nudged 50 units toward
			// the tap, and the role faces it only when the skill allows control.
			if ((m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.SKILL)
				|| (m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.SPECIALATTACK))
			{
				
				Vector3 vDirPos;
				vDirPos.x = m_AiInput.m_DestPos.x - m_vTransform.position.x;
				vDirPos.z = m_AiInput.m_DestPos.z - m_vTransform.position.z;
				vDirPos.y = 0;
				vDirPos.Normalize();
				m_DestPos.x += vDirPos.x * 50;
				m_DestPos.z += vDirPos.z * 50;
				if (m_blSkillEnableControl != 0)
				{
					m_vTransform.LookAt(m_DestPos);
				}
			}
   			return;
   		}
   	}
   	public void OnFingerLongPress(int fingerIndex, Vector2 fingerPos)
   	{
        // Long presses are ignored during auto fight.
        if (m_blAutoFight != 0)
        {
            return;
        }
   	}

   	//滑动处理

   	public void OnFingerSwipe(int fingerIndex, int m_iOffsetX, int m_iOffsetZ)
   	{
	
   		
   		// The swipe offsets are added to the role's position. With an input object only a swipe
   		// command is queued, its mounted form when riding; without one a charge toward that point
   		// starts at once.
   		int iResult = 0;
   		if (m_AiInput != null)
   		{
	        m_AiInput.m_DestPos.x = m_vTransform.position.x + m_iOffsetX;
	        m_AiInput.m_DestPos.z = m_vTransform.position.z + m_iOffsetZ;
	        m_AiInput.m_DestPos.y = m_vTransform.position.y;

	        
	        m_AiInput.m_AiCommandID = AI_COMMAND.FINGER_SWIPE;
	        if (m_blHorse != 0)
	        {
	        	m_AiInput.m_AiCommandID = AI_COMMAND.FINGER_SWIPE_HORSE;
	        }

		}
		else
		{
	        m_DestPos.x = m_vTransform.position.x + m_iOffsetX;
	        m_DestPos.z = m_vTransform.position.z + m_iOffsetZ;
	        
	        m_DestPos.y = m_vTransform.position.y;

			iResult = CommandCastCharge(0);
			if (iResult == 0)
			{
			    return;
			}
            StepProcessMove(iResult, 1);

		}
   	}

	public void OnRobFlag(GameObject vFlag)
	{
	    // Starts capture: command and state both change, and the role faces the flag at its own
	    // height.
	    m_AiInput.m_AiCommandID = AI_COMMAND.ROB_FLAG;
	    m_Char.m_pBaseAttr[3] = (int)CHAR_STATE.ROB_FLAG;
	   
	    m_TempVector3.x = vFlag.transform.position.x;
	    m_TempVector3.y = m_vTransform.position.y;
	    m_TempVector3.z = vFlag.transform.position.z;
	    m_vTransform.LookAt(m_TempVector3);
	}
	
	//抢夺旗帜结束


	public void RobFlagEnd()
	{
		// Queues the end of capture; the state changes when the command is handled.
		m_AiInput.m_AiCommandID = AI_COMMAND.ROB_FLAG_END;
	}
	
	public bool IsRobFlag()
	{
		// True only for a role with an input object that is in the ROB_FLAG state.
		if (m_AiInput == null)
		{
			return false;
		}
		if (m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.ROB_FLAG)
		{
			return true;
		}
		return false;
	}

	//坐骑按钮

    public void ClickHandlerHorse()
    {
        // The local player's horse button is hidden on any press.
        if (this == m_vjsSceneControl.m_jsRoleAI)
        {
        	BattleUI pUI = m_vjsSceneControl.GetBattleUI();
       		pUI.horseButton.SetActive(false);
        }

        // With an input object only mounting is queued, and only while uses remain; dismounting
        // this way only happens without one.
        if (m_AiInput != null)
        {
        	if (m_blHorse == 0)
        	{
        		if (m_i32HorseNum <= 0)
        		{
        			return;
        		}
        		m_AiInput.m_AiCommandID = AI_COMMAND.HORSE_UP;
        	}
            return;
        }
    int iResult;


    	
        // Without an input object the mount or dismount runs now after its enable check.
        if (m_blHorse == 0)
        {
        	if (m_i32HorseNum <= 0)
        	{
        		return;
        	}
			iResult = HorseUpEnable(0);
            if (iResult == 0)
            {
                return;
            }
            iResult = CommandHorseUp(0);


        }
        else
        {
			iResult = HorseDownEnable(0);
            if (iResult == 0)
            {
                return;
            }
            iResult = CommandHorseDown(0);
        }


        //处理结果
        if (iResult != 0)
        {
            // Curves restart for the new state, but no movement step is taken here.
            StepProcessMove(iResult, 0);
        }
    }

    public void ClickHandlerFriend()
    {
        if (m_AiInput != null)
        {
        	
        	// Only roles with an input object and helper calls left can call a helper.
        	if (m_i32FriendNum <= 0)
        	{
        		return;
        	}
      if (this == m_vjsSceneControl.m_jsRoleAI)
        	{
        	BattleUI pUI = m_vjsSceneControl.GetBattleUI();
       		pUI.comradeButton.SetActive(false);
		}

        	// Raises the scene's m_CallFriend flag, spends one call and counts it.
        	m_vjsSceneControl.m_CallFriend = 1;
        	m_i32FriendNum--;
        	if (m_BattleOperate != null)
        	{
				m_BattleOperate.m_u32CallFriendNum++;
        	}
            return;
        }
        

    }


    //自动战斗

    public void ClickHandlerAutoFight()
    {
        // Single-player auto fight stays locked until the main task progress reaches the server's
        // opening value.
        if (Game.PlayerData.m_csFightData.m_blMultiPlayer == 0 && Game.PlayerData.m_csServerConfig.m_i32OpenAutoFight > Game.PlayerData.m_i32MainTaskProgress)
        {
            UI.PromptUI.ShowWarning(Game.CSStart.GetTipsInfo(ZM_TIPS_INFO.ZMT_GNKF_zidongzhandou));
            return;
        }

        cs_campaign_normal_data[] data = null;
        // Normal and elite fights look up their campaign progress; other fight types skip the VIP
        // test.
        switch ( Game.Battle.type )
        {
        case ZM_FIGHT_DATA_TYPE.NORMAL:
            data =  Game.PlayerData.m_pCampaignNormal;
            break;
        case ZM_FIGHT_DATA_TYPE.ELITE:
            data =  Game.PlayerData.m_pCampaignElite;
            break;
        }
        
        if ( null != data )
        {
            // On the stage matching the current progress of the chosen campaign, a VIP level below
            // the configured one blocks auto fight.
            if( BattleDataInfo.smallbattleindex ==  data [ BattleDataInfo.bigbattleindex ].m_i32LevelProgress )
            {
                int levelRequried = Game.PlayerData.VipPrerogative.GetOpenLevel ( VIPPrerogativeDesc.ExemptClearanceAutoFightOpenLevel );
                if ( Game.PlayerData.m_i32VipLevel < levelRequried )
                {
                    UI.PromptUI.ShowWarning ( Singleton<LanguageWrapper>.Instance.ChangeDynamicText ( DynamicTextType.auto_fight_open_after_clear, levelRequried.ToString() ) );
                    return;
                }
            }
            
        }

        // Toggles auto fight; for the local player the on-screen indicator tweens in or out.
        if (m_blAutoFight == 1)
        {
        	m_blAutoFight = 0;
            if ( this == m_vjsSceneControl.m_jsRoleAI)
            {
                UITweener tweenPostion = m_vjsSceneControl.GetBattleUI().m_kAutoFightDisplay.GetComponent<TweenPosition>();
                tweenPostion.Play( false );                
            }
        }
        else
        {
        	m_blAutoFight = 1;
            if ( this == m_vjsSceneControl.m_jsRoleAI)
            {                
                UITweener tweenPostion = m_vjsSceneControl.GetBattleUI().m_kAutoFightDisplay.GetComponent<TweenPosition>();
                tweenPostion.Play( true );
            }
        }
        

    }

    //技能按钮

    public void ClickHandlerSkill(int iIndex)
    {
        //处理技能
        if (iIndex == 0)
        {
        	// Buttons 0 and 1 both queue CAST_SKILL with their own index; button 2 queues
        	// SPECIALATTACK with index 0, stopping the special combo when not already in that
        	// state.
        	m_AiInput.m_AiCommandID = AI_COMMAND.CAST_SKILL;
        }
        else if (iIndex == 1)
	{
		m_AiInput.m_AiCommandID = AI_COMMAND.CAST_SKILL;
	}
	else if (iIndex == 2)
	{
		if (m_cSpecialAttackCombSystem == null)
		{
			return;
		}
		iIndex = 0;
		m_AiInput.m_AiCommandID = AI_COMMAND.SPECIALATTACK;
		if (m_Char.m_pBaseAttr[3] != (int)CHAR_STATE.SPECIALATTACK)
		{
			m_cSpecialAttackCombSystem.SkillCombSyetemStop();
			
		}
        	
	}
        
        // With an input object only the index is stored for the next StepProcess; otherwise the
        // skill casts now and a move step follows.
        if (m_AiInput != null)
        {
        	m_AiInput.m_Index = iIndex;


        }
        else
        {
	        if (CommandCastSkill(iIndex, null) != 0)
	        {
	            StepProcessMove(1, 1);
	        }

        }

    }



	/// <summary>
	/// Transform生成器
	/// </summary>
	/// <returns>The dest Transform base.</returns>
    	private Transform fnAiGetDestTransformBase()
    	{


		// Config type 2 targets the second monster when there are two or more, else the first,
		// with no distance test.
		if (m_jsRoleConfig.m_Type == 2)
		{
			if (m_pMonsterArray.Count > 1)
			{
				js_ai_role pAi = m_pMonsterArray[1] as js_ai_role;
				m_DestId = pAi.m_u32Id;
				return pAi.m_vTransform;
			}
			if (m_pMonsterArray.Count > 0)
			{
				js_ai_role pAi = m_pMonsterArray[0] as js_ai_role;
				m_DestId = pAi.m_u32Id;
				return pAi.m_vTransform;
			}

		}
		else
		{

			//友方
			ArrayList pArray;
			// Type 1 searches its friends, other types search monsters.
			if (m_jsRoleConfig.m_Type == 1)
			{
				pArray = m_pFriendArray;
			}
			else
			{
				pArray = m_pMonsterArray;
			}
			if (pArray != null)
			{
				if (pArray.Count > 0)
				{
					Transform DestTransform = null;
	            	//友方
					if (m_jsRoleConfig.m_Type == 1)
					{
						// Among friends the one missing the most HP wins; if all are at full HP
						// none is chosen and the role falls back to itself.
						int i32MaxHpDiff = 0;
						for (int i = 0; i < pArray.Count; i++)
						{
							js_ai_role pAi = pArray[i] as js_ai_role;
							int i32HpDiff = pAi.m_Char.GetMaxHp() - pAi.m_Char.GetHp();
							if (i32HpDiff > i32MaxHpDiff)
							{
				                DestTransform = pAi.m_vTransform;
				                m_DestId = pAi.m_u32Id;
				                i32MaxHpDiff =  i32HpDiff;
							}
						}
					}
					//敌方
					else
					{
		                //进行距离的处理

		                float fMinDistance = 10000000.0f;
		                // Among enemies the nearest point by squared XZ distance wins; roles with
		                // hit points are measured at each point, others at their root, and dead
		                // roles are skipped only in multiplayer.
		                for (int i = 0; i < pArray.Count; i++)
		                {
			                    js_ai_role pAi = pArray[i] as js_ai_role;
		                    	Transform pTarget = null;
		                    	//忽略死亡状态

		                    	if ((pAi.m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.DEAD) && (m_vjsSceneControl.m_csStart.m_PlayerData.m_csFightData.m_blMultiPlayer == 1))
		                    	{
		                    		continue;
		                    	}
		                    	if (pAi.m_pTransformHittedPoint != null)
		                    	{
			                    	for (int j = 0; j < pAi.m_pTransformHittedPoint.Length; j++)
			                    	{
				                    		pTarget = pAi.m_pTransformHittedPoint[j];
				                    		float fDistance = cCommon.DistanceSquareXZ(m_vTransform.position, pTarget.position);
					                        if (fDistance < fMinDistance)
					                        {
					                            DestTransform = pTarget;
					                            fMinDistance = fDistance;
					                            m_DestId = pAi.m_u32Id;
					                        }
				                    }
				                }
				                else
				                {
				                		pTarget = pAi.m_vTransform;
				                		float fDistance = cCommon.DistanceSquareXZ(m_vTransform.position, pTarget.position);
				                        if (fDistance < fMinDistance)
				                        {
				                            DestTransform = pTarget;
				                            fMinDistance = fDistance;
				                            m_DestId = pAi.m_u32Id;
				                        }
				                }
		                }

					}

                	if (DestTransform != null)
                	{
                		return DestTransform;
                	}

				}
			}

		}
		// With nothing found the role targets itself under its own id.
		m_DestId = m_u32Id;
		return m_vTransform;

    }
	private Transform fnAiGetTransform()
	{
		return m_vTransform;
	}
	/// <summary>
	/// Transform生成器
	/// </summary>
	/// <returns>The dest Transform.</returns>
	private Transform fnAiGetDestTransform()
	{
		// The search runs at most once every 10 frames; RemoveDestId forces an earlier one.
		if (m_iFrames - m_i32LastUpdateDestFrames >= 10)
		{
			m_DestTransform = fnAiGetDestTransformBase();
			m_i32LastUpdateDestFrames = m_iFrames;
		}
		return m_DestTransform;
	}


	private int fnAiCastSkillEnable(int iIndex)
	{
		// AI checks always test skills against the stored monster array.
		return CastSkillEnable(iIndex, m_pMonsterArray);
	}
	private int fnAiCastHorseSkillEnable(int iIndex)
	{
		return CastHorseSkillEnable(iIndex, m_pMonsterArray);
	}
	private int fnAiGetSkillFrames(int iIndex)
	{

		// Skill length comes from the combo's first character action name.
		return AnimationGetFrames(m_pcSkillCombSystem[iIndex].SkillCombSyetemGetCharActionName(0));
	}
	private int fnAiGetHorseSkillFrames(int iIndex)
	{

		return AnimationGetFrames(m_pcHorseSkillCombSystem[iIndex].SkillCombSyetemGetCharActionName(0));
	}

	private int fnAiCastAttackEnable(int iIndex)
	{

		// Type 1 roles test attacks on friends; others test monsters first and chests second.
		if (m_jsRoleConfig.m_Type == 1)
		{
			return CastAttackEnable(iIndex, m_pFriendArray);
		}
		else
		{
			if (CastAttackEnable(iIndex, m_pMonsterArray) != 0)
			{
				return 1;
			}

			if (m_pChestArray != null)
			{
				return CastAttackEnable(iIndex, m_pChestArray);
			}
		}
		return 0;

	}

	private int fnAiCastSpecialAttackEnable(int iIndex)
	{

		// Same target order as for normal attacks.
		if (m_jsRoleConfig.m_Type == 1)
		{
			return CastSpecialAttackEnable(iIndex, m_pFriendArray);
		}
		else
		{
			if (CastSpecialAttackEnable(iIndex, m_pMonsterArray) != 0)
			{
				return 1;
			}

			if (m_pChestArray != null)
			{
				return CastSpecialAttackEnable(iIndex, m_pChestArray);
			}
		}
		return 0;

	}
	private int fnAiGetAttackFrames(int iIndex)
	{
		// Attack length comes from the normal combo's first action.
		return AnimationGetFrames(m_cAttackCombSystem.SkillCombSyetemGetCharActionName(0));
	}

	private int fnAiCastChargeEnable(int iIndex)
	{
	    return CastChargeEnable(iIndex);
	}	
	private int fnAiGetChargeFrames(int iIndex)
	{
	    return AnimationGetFrames(m_Char.CharGetAnimationString((int)CHAR_ACTION.CHARGE, 0));
	}
	private int fnAiGetRunAfterFrames(int iIndex)
	{
	    return AnimationGetFrames(m_Char.CharGetAnimationString((int)CHAR_ACTION.RUN_AFTER, 0));
	}
	private int fnAiGetJumpinFrames(int iIndex)
	{
	    return AnimationGetFrames(m_Char.CharGetAnimationString((int)CHAR_ACTION.JUMPIN, 0));
	}
	private int fnAiGetIntoFrames(int iIndex)
	{
	    return AnimationGetFrames(m_Char.CharGetAnimationString((int)CHAR_ACTION.INTO, 0));
	}
	private int fnAiCastRollEnable(int iIndex)
	{
	    return CastRollEnable(iIndex);
	}
	//翻滚动作
	private int fnAiGetRollFrames(int iIndex)
	{
	    return AnimationGetFrames(m_Char.CharGetAnimationString((int)CHAR_ACTION.ROLL, 0));
	}
	//抓取动作

	private int fnAiCastCatchEnable(int iIndex)
	{
		int i;
		// Takes the first catch combo that can attack. If it is among the first three, the combo
		// is drawn at random from the first min(3, count), else that one is kept; the result is
		// its position plus 1, so position 0 still reads as success, or 0 when the chosen combo
		// fails.
		for (i = 0; i < m_pcCatchCombSystem.Length; i++)
		{
		    int iResult = m_pcCatchCombSystem[i].SkillCombSyetemCanAttack(m_pMonsterArray, 0, m_iFrames);
		    if (iResult != 0)
		    {
		        if (i <= 2)
		        {
					m_i32CatchCombSystemIndex = m_vjsSceneControl.m_Random.GetRandom(Math.Min(3, m_pcCatchCombSystem.Length));
		        }
		        else
		        {
		            m_i32CatchCombSystemIndex = i;
		        }
				iResult = CastCatchEnable(m_i32CatchCombSystemIndex);
		        if (iResult != 0)
		        {
		            return (i+1); //需要，不要去掉
		        }
		        return 0;
		    }
		}
		return 0;
	}

	private int fnAiGetCatchFrames(int iIndex)
	{
	    // Catch length follows the combo currently picked.
	    return AnimationGetFrames(m_pcCatchCombSystem[m_i32CatchCombSystemIndex].SkillCombSyetemGetCharActionName(0));
	}


	private int fnAiGetHittedFrames(int iIndex)
	{
	    return AnimationGetFrames(m_Char.CharGetAnimationString());
	}

		//坐骑上去

	private int fnAiGetHorseUpFrames(int iIndex)
	{
	
	    // Mount and dismount lengths come from the HORSE action with the mount or dismount
	    // sub-index.
	    return AnimationGetFrames(m_Char.CharGetAnimationString((int)CHAR_ACTION.HORSE, HORSE_ACTION_MOUNT));
	}
	//坐骑下马

	private int fnAiGetHorseDownFrames(int iIndex)
	{
	    return AnimationGetFrames(m_Char.CharGetAnimationString((int)CHAR_ACTION.HORSE, HORSE_ACTION_DISMOUNT));
	}


	private int fnAiGetVictoryFrames(int iIndex)
	{
		// Index 1 asks for the level-up victory animation, anything else the plain win.
		if  (iIndex == 1)
		{
	    		return AnimationGetFrames(m_Char.CharGetAnimationString((int)CHAR_ACTION.VICTORY_LEVELUP, 0));
		}
	    	return AnimationGetFrames(m_Char.CharGetAnimationString((int)CHAR_ACTION.WIN, 0));
	}

	private int fnAiGetIdleFrames(int iIndex)
	{
	    return AnimationGetFrames(m_Char.CharGetAnimationString((int)CHAR_ACTION.IDLE, 0));
	}
	private int fnAiGetWeakFrames(int iIndex)
	{
		return AnimationGetFrames(m_Char.CharGetAnimationString((int)CHAR_ACTION.WEAK, 0));
	}
	private int fnAiGetWeakOutFrames(int iIndex)
	{
		return AnimationGetFrames(m_Char.CharGetAnimationString((int)CHAR_ACTION.WEAKOUT, 0));
	}
	private int fnAiHorseUpEnable(int iIndex)
	{
	    return HorseUpEnable(iIndex);
	}
	private int fnAiHorseDownEnable(int iIndex)
	{
	    return HorseDownEnable(iIndex);
	}

	private int fnAiHorseAttackEnable(int iIndex)
	{
		// Horse attacks test monsters first, then chests.
		if (HorseAttackEnable(iIndex, m_pMonsterArray) != 0)
		{
			return 1;
		}

		return  HorseAttackEnable(iIndex, m_pChestArray);
	}
	private int fnAiJumpoutEnable(int iIndex)
	{
        return JumpoutEnable(iIndex);
    	}
    	private int fnAiRoleAiEnable(int iIndex)
    	{
    		return m_blAutoFight;
    	}

	private int fnAiAttackNewPosEnable(int iIndex)
	{
		// Whether the normal combo allows a new destination mid-attack.
		return m_cAttackCombSystem.SkillCombSyetemNewPosEnable();
	}
	private int fnAiSpecialAttackNewPosEnable(int iIndex)
	{
		// Without a special combo no new position is allowed.
		if (m_cSpecialAttackCombSystem == null)
		{
			return 0;
		}
		return m_cSpecialAttackCombSystem.SkillCombSyetemNewPosEnable();
	}

	//奔跑结束

	private int fnAiRunEnable(int iIndex)
	{
	    return RunEnable(iIndex);
	}
	//坐骑奔跑结束

	private int fnAiHorseRunEnable(int iIndex)
	{
	    return cCharacter.CharHorseRunEnable(m_Char);
	}
	private int fnAiCatchEnd(int iIndex)
	{
		// After a catch, HP rises by max HP times battle attribute 19 plus passive attribute 13,
		// in hundredths of a percent: 3000 with max HP 10000 heals 3000. Always returns 0.
		if (m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.CATCH)
		{
			int iTempHp = m_Char.m_pBattleAttr[19].Get();
			if (m_Char.m_PassiveSkill != null)
			{
	            iTempHp += m_Char.m_PassiveSkill.m_pPassiveSkillBattleAttr[13].Get();
			}

			m_Char.ModifyHp((int)(m_Char.GetMaxHp() * (0.0001f * iTempHp)));
		}
		return 0;
	}

	private int fnAiIsBeHitted()
	{
		// Reports a forced hit once and clears it; HittedProcess sets 1 for hits and 2 for catches
		// when a generator exists.
		if (m_iForeState != 0)
		{
			m_iForeState = 0;
		    return 1;
		}
		return 0;
	}
	private int fnAiIsBeCatched()
	{
		// Caught means in HITTED state from a catch combo.
		if  ((m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.HITTED) && (m_vSkillCombType == SKILL_COMB_TYPE.CATCH))
		{
		    return 1;
		}
		return 0;
	}

	private void UpdateCatchPosition(Transform vTransform, Transform vSrcTransform)
	{
		// Baked path: this frame's offset is turned by the facing, dy forward and dx to the right,
		// so facing +z gives (src.x + dx, src.z + dy). The Animation path uses the Bip001 bone's
		// XZ. Height is kept.
		if (m_MeshBraker != null)
		{
			int iAnimationFrames = m_iAnimationFrames;
			if (iAnimationFrames >= m_pMeshCurrent.Length)
			{
				iAnimationFrames = m_pMeshCurrent.Length - 1;
			}
			float dx = m_pVector2Current[iAnimationFrames].x;
			float dy = m_pVector2Current[iAnimationFrames].y;
			
			m_TempVector3.x = vSrcTransform.position.x + m_vTransform.forward.x * dy + m_vTransform.forward.z * dx;
			m_TempVector3.z = vSrcTransform.position.z + m_vTransform.forward.z * dy - m_vTransform.forward.x * dx;
		}
		else
		{
			m_TempVector3.x = m_vTransformBip001.position.x;
			m_TempVector3.z = m_vTransformBip001.position.z;
		}
		
		m_TempVector3.y = vTransform.position.y;
		vTransform.position = m_TempVector3;
	}
	



	//死亡判断


	private int fnAiIsDead()
	{

		// Zero HP kills the role unless it is in the HORSE state; a caught role is first placed
		// where the catch animation leaves it, then cleared as anyone's target.
		if ((m_Char.GetHp() <= 0) && (m_Char.m_pBaseAttr[3] != (int)CHAR_STATE.HORSE))
		{
			if (m_MeshBraker != null || m_vTransformBip001 != null)
			{
				if ((m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.HITTED) && (m_vSkillCombType == SKILL_COMB_TYPE.CATCH))
				{
					UpdateCatchPosition(m_vTransform, m_vTransform);
				}
			}
			m_Char.m_pBaseAttr[3] = (int)CHAR_STATE.DEAD;
			RemoveDestId(m_vjsSceneControl.m_pRoleArray);
			RemoveDestId(m_vjsSceneControl.m_pMonsterArray);
			return 1;
	    }
	    return 0;
	}


	private int fnAiIsWalkRange()
	{
		// Compares squared XZ distance with the squared stop distance to avoid a square root.
		if (cCommon.DistanceSquareXZ(m_vTransform.position, m_DestPos) < m_StopRunDistence * m_StopRunDistence)
		{
			return 1;
		}
		return 0;
	}

	private int fnAiIsAnimationStop()
	{
		if (AnimationIsPlaying() != 0)
		{
			return 0;
		}

		return 1;
	}


	//判断是否需要反方向移动

	private int fnAiIsBackWalkRange()
	{
		// Looks only at the first monster, which also becomes the destination; returns 1 when it
		// cannot be attacked and is within m_BackOffDistence.
		if (m_pMonsterArray.Count <= 0)
		{
			return 0;
		}
		js_ai_role pAi = m_pMonsterArray[0] as js_ai_role;
		m_DestPos = pAi.m_vTransform.position;
		if ((pAi.CanBeAttack() == 0) && (cCommon.DistanceSquareXZ(m_vTransform.position, pAi.m_vTransform.position) < m_BackOffDistence * m_BackOffDistence))
		{
			return 1;
		}
		return 0;
	}

	//雇佣远程判断跑步距离

	private int fnAiIsRunStopRange()
	{
		// For base attribute 2 of 4, 5 or 6 running stops once the animation pass is over and the
		// destination is within 4 units (16 squared).
		if ((m_Char.m_pBaseAttr[2] == 4) || (m_Char.m_pBaseAttr[2] == 5) || (m_Char.m_pBaseAttr[2] == 6))
		{
		    if (AnimationIsPlaying() != 0)
		    {
		        return 0;
		    }
			if (cCommon.DistanceSquareXZ(m_vTransform.position, m_DestPos) > 16)
			{
				return 0;
			}
			return 1;
		}
		return 0;
	}
	private int fnAiIsQteAttack()
	{
		return m_cAttackCombSystem.m_blQteSkill;	
	}
	private cAiCommand fnAiGetInput()
	{
	    // A missing input object or one holding END means no player command.
	    if (m_AiInput == null || m_AiInput.m_AiCommandID == AI_COMMAND.END)
	    {
	        return null;
	    }
	    return m_AiInput;
	}

	//朝向最近的敌方


	private int fnAiLookatEnemy()
	{
		// Facing goes to the cached target, which may be a hit point rather than the root.
		if (m_pMonsterArray.Count > 0)
		{
			m_vTransform.LookAt(fnAiGetDestTransform());
			return 1;
		}
		return 0;
	}

	//朝向目标


	private int fnAiLookAtPoint(float x, float y, float z)
	{
		// Faces the point at the role's own height so it stays upright.
		m_TempVector3.x = x;
		m_TempVector3.y = m_vTransform.position.y;
		m_TempVector3.z = z;
		m_vTransform.LookAt(m_TempVector3);
	    return 1;
	}
	private int fnAiGetEnemyNum(float fRadius)
	{
		//范围内的敌方数量
		int iNum = 0;

		// Counts living monsters strictly inside fRadius by squared XZ distance.
		if ((m_pMonsterArray != null) && (m_pMonsterArray.Count > 0))
        {
	        float fDistanceSquare = fRadius * fRadius;
	        iNum = 0;
			for (int i = 0; i < m_pMonsterArray.Count; i++)
	        {
	       		js_ai_role pAi = m_pMonsterArray[i] as js_ai_role;
	        	
	        	//忽略死亡状态
	        	if (pAi.m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.DEAD)
	        	{
	        		continue;
	        	}

	        	float fDistance = cCommon.DistanceSquareXZ(m_vTransform.position, pAi.m_vTransform.position);
	                if (fDistance < fDistanceSquare)
	                {
	                	iNum++;
	                }

	        }
		}
		return iNum;

	}
	private int fnAiGetEnemyTotalNum(float fRadius)
	{
		int iNum = 0;

		if ((m_pMonsterArray != null) && (m_pMonsterArray.Count > 0))
        	{
        		// Counts every monster, dead or alive; fRadius plays no part.
        		iNum = m_pMonsterArray.Count;
         	}
		return iNum;

	}
	//初始化
	
	public void Init(GameObject vObj, AI_ID iAiId, CHAR_STATE_MACHINE_TYPE iCharStateMachineType, AI_COMMAND_GENERATOR_ID iAiCommandId, uint uCharID, int i32DropIndex, cs_mesh_braker MeshBraker,
			csSceneControl vjsSceneControl, int blTeam, string vHorseSkinName, int iFrames, int vChestStateNum)
	{
		// These two go to the AI generator and change only for plain role fights of arena or
		// car-rob type, which skip the entry sequence.
		bool blFinishFirstInto = false;
		AI_STATE_MACHINE_ID defaultStateMachineID = AI_STATE_MACHINE_ID.NMS_WALK01;
	    	m_iFrames = iFrames;
		m_i32BornFrame = iFrames;
		m_iAiCommandId = iAiCommandId;
	    	m_jsRoleConfig = vObj.GetComponent<js_role_config>();
        	m_vCharacterController = vObj.GetComponent<CharacterController>();
        	m_fRadius = m_vCharacterController.radius;
	    	m_vTransform = vObj.transform;
	    	// Each role takes the next id from a scene counter.
	    	m_u32Id = vjsSceneControl.m_u32Id;
	    	vjsSceneControl.m_u32Id++;

		// A named born point, when it exists in the scene, sets start position and rotation.
		if (m_jsRoleConfig.m_szBornPoint != null)
		{
			GameObject pBornObj = GameObject.Find(m_jsRoleConfig.m_szBornPoint);
			if (pBornObj != null)
			{
				m_vTransform.position = pBornObj.transform.position;
				m_vTransform.rotation = pBornObj.transform.rotation;
			}
		}
		//受击点

		if ((m_jsRoleConfig.m_pHittedPointNameList != null) && (m_jsRoleConfig.m_pHittedPointNameList.Length > 0))
		{
			// Hit and collide points are child transforms looked up by the names in the config.
			m_pTransformHittedPoint = new Transform[m_jsRoleConfig.m_pHittedPointNameList.Length];
			for (int i = 0; i < m_pTransformHittedPoint.Length; i++)
			{
				m_pTransformHittedPoint[i] = m_vTransform.FindChild(m_jsRoleConfig.m_pHittedPointNameList[i]);

			}
		}
		//碰撞点

		if ((m_jsRoleConfig.m_pCollidePointNameList != null) && (m_jsRoleConfig.m_pCollidePointNameList.Length > 0))
		{
			m_pTransformCollidePoint = new Transform[m_jsRoleConfig.m_pCollidePointNameList.Length];
			for (int i = 0; i < m_pTransformCollidePoint.Length; i++)
			{
				m_pTransformCollidePoint[i] = m_vTransform.FindChild(m_jsRoleConfig.m_pCollidePointNameList[i]);

			}
		}

		//战斗数据
		cs_packet_fight_data pDate = null;
		cs_packet_event_config pConfig  = null;
		if (null != vjsSceneControl.m_csStart)
		{
		        // Server fight data and config are read when the scene has a start object; the
		        // combo window converts milliseconds to frames.
		        pDate = vjsSceneControl.m_csStart.m_PlayerData.m_csFightData;
		        pConfig = vjsSceneControl.m_csStart.m_PlayerData.m_csServerConfig;
	            //连击时间
	            m_iDuration =(int)( dbc.m_Table.GetFightCombDuration((uint)m_iCombo.Get()) * 30 / 1000);
	    	}

		m_AiId = iAiId;
		m_MeshBraker = MeshBraker;
        	m_vjsSceneControl = vjsSceneControl;
		//网格破碎
		if (m_MeshBraker != null)
		{
			// Baked meshes need the filters of the mesh children; the horse weapon child also
			// becomes m_HorseWeapon.
			Transform vTransform = m_vTransform.FindChild("mesh");
			if (vTransform)
			{
				m_MeshFilterNormal = vTransform.gameObject.GetComponentInChildren<MeshFilter>();
			}
			vTransform = m_vTransform.FindChild("mesh_weapon");
			if (vTransform)
			{
				m_MeshFilterWeapon = vTransform.gameObject.GetComponentInChildren<MeshFilter>();
			}
			
			vTransform = m_vTransform.FindChild("mesh_horseweapon");
			if (vTransform)
			{
				m_MeshFilterHorseWeapon = vTransform.gameObject.GetComponentInChildren<MeshFilter>();
				m_HorseWeapon = vTransform.gameObject;
			}
		}
		else
		{
		    // Animation roles keep the Bip001 bone for catch positioning.
		    m_vTransformBip001 = m_vTransform.FindChild("Bip001");
		}
		// Starts with the horse weapon skin reset and the horse weapon hidden.
		cCommon.SetRoleHorseWeaponSkin(100, vObj);
		if (m_HorseWeapon)
		{
			m_HorseWeapon.SetActive(false);
		}
		//受击特效

		m_pHittedEffectArray = new c_effect_list();
		m_pHittedEffectArray.Init(m_vjsSceneControl.m_pHittedEffectStore);

		//技能指向性特效

		if (m_jsRoleConfig.m_SkillSetDirEffect)
		{
		    m_SkillSetDirEffect = cCommon.ObjectInstantiate(m_jsRoleConfig.m_SkillSetDirEffect, 0);
		}
        //走路速度

		m_fWalkSpeed = m_jsRoleConfig.m_fWalkSpeed;
		//奔跑速度

		m_fRunSpeed = m_jsRoleConfig.m_fRunSpeed;
        //走路旋转速度

		m_fWalkRotationSpeed = m_jsRoleConfig.m_fWalkRotationSpeed;
		//奔跑旋转速度

		m_fRunRotationSpeed = m_jsRoleConfig.m_fRunRotationSpeed;

		//停止跑动的距离

		m_StopRunDistence = m_jsRoleConfig.m_StopRunDistence;
		//反方向移动

		m_BackOffDistence = m_jsRoleConfig.m_BackOffDistence;

		//释放技能
		GameObject[] pObj;
		cs_skill[] pcsSkillBattle = null;
		cs_skill[] pcsFashionSkillBattle;
		cs_skill[] pcsNormalAttack = null;
		pcsFashionSkillBattle = null;
		pObj = m_jsRoleConfig.m_pSkillList;
		// Skill objects default to the config list; server data may replace them.
		int i32Num = pObj.Length;

		//曲线

		m_cCurve = new cCurve();
		m_cRotationCurve = new cCurve();
		
		m_piBattleEffect = new int[4];

		//初始化属性
		m_Char = new cCharacter();
		m_Char.Init();
		m_Char.m_aiRole = this;

		//两种进场方式的进场

		if (((UnityEngine.Animation)m_vTransform.animation)["into"] == null)
		{
			// Entry animation is into when the model has that clip, else BZ.
			m_Char.SetIntoActionName("BZ");
		}
		else
		{
			m_Char.SetIntoActionName("into");
		}
		switch (iCharStateMachineType)
		{
		case CHAR_STATE_MACHINE_TYPE.ROLE:
		case CHAR_STATE_MACHINE_TYPE.ROLE_FRIEND:
		case CHAR_STATE_MACHINE_TYPE.ROLE_ARENA:
		{
		    // Role types get the array StepProcess merges monsters and chests into.
		    m_pTempArray = new ArrayList();
                // Roles ignore hits for 90 frames after a daodi hit.
                m_iInvincibleFrame = 90;
                m_DefaultCharState = CHAR_STATE.IDLE;
                m_DefaultAiCommand = AI_COMMAND.IDLE;
                if (iCharStateMachineType == CHAR_STATE_MACHINE_TYPE.ROLE_FRIEND)
                {
                    m_DefaultCharState = CHAR_STATE.JUMPIN;
                    m_DefaultAiCommand = AI_COMMAND.JUMPIN;
                }
                else if (iCharStateMachineType == CHAR_STATE_MACHINE_TYPE.ROLE)
                {
                    m_pHunEffect2Array = new c_effect_list();
                    m_pHunEffect2Array.Init(m_vjsSceneControl.m_pHunEffectStore);
                    // Plain roles in arena or car-rob fights start idle and skip the entry; other
                    // plain roles enter with INTO.
                    if ((pDate != null)
                    	&& ((pDate.m_u32Type == ZM_FIGHT_DATA_TYPE.ARENA)
                        	|| (pDate.m_u32Type == ZM_FIGHT_DATA_TYPE.CAR_ROB)))
                    {
                        m_DefaultCharState = CHAR_STATE.IDLE;
                        m_DefaultAiCommand = AI_COMMAND.IDLE;
                        defaultStateMachineID = AI_STATE_MACHINE_ID.RM_IDLE01;
                        blFinishFirstInto = true;
                    }
                    else
                    {
                        m_DefaultCharState = CHAR_STATE.INTO;
                        m_DefaultAiCommand = AI_COMMAND.INTO;
                    }
                }
		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.ID] = (int)uCharID;
		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.LEVEL] = 1;
		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.ROLE_TYPE] = (int)iCharStateMachineType;
		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] = (int)m_DefaultCharState;
		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.HORSE_STATE] = 0;
		m_Char.m_pBaseAttr[5] = 0;
		m_Char.m_pBaseAttr[6] = 0;

		// Level-1 formulas fill the attributes first and the backup is taken; server data below
		// overwrites both.
		InitRoleBattleAttr(m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.LEVEL], m_Char.m_pBattleAttr);
		m_Char.UpdateBackup();

		//外部服务器
		if (pDate != null)
		{
			cs_fight_role[] pcsFightRole;
			// Arena roles and team 1 read the enemy roster, others their own.
			if ((iCharStateMachineType == CHAR_STATE_MACHINE_TYPE.ROLE_ARENA)
		        || m_i32TeamIndex == 1)
			{
				pcsFightRole = pDate.m_pcsEnemyFightRole;
			}
			else
			{
				pcsFightRole = pDate.m_pcsFightRole;
			}
			m_FightRole = pcsFightRole[uCharID];
            // Duration in seconds becomes frames.
            m_i32FightFrames = (int)m_FightRole.m_i32Duration * 30;
			m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.LEVEL] = m_FightRole.m_i32RoleLevel;
			InitRoleBattleAttr(m_Char.m_pBattleAttr, m_FightRole);
			m_Char.UpdateBackup();
			m_Char.m_pBattleAttr[(int)CHAR_BATTLE_ATTR_TYPE.LUCKY].Set(m_FightRole.m_i32Lucky);

			//竞技场的血量比较低，峡谷战也用竞技场的规则
			if ( (pDate.m_u32Type == ZM_FIGHT_DATA_TYPE.ARENA)
			     || (pDate.m_u32Type == ZM_FIGHT_DATA_TYPE.CAR_ROB) )
			{
				// Arena and car-rob HP scale by a percent: max HP 10000 with 50 gives 5000, and
				// current HP is refilled to it.
				m_Char.SetMaxHp(m_Char.GetMaxHp() * pConfig.m_i32ArenaRoleMaxHpProb/100);
				m_Char.SetHp(m_Char.GetMaxHp());
			}

			//恢复类型
			if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.QIN_GUARD)
			{
				m_Char.m_pBattleAttr[(int)CHAR_BATTLE_ATTR_TYPE.SP_RESTORE].Set(pConfig.m_u16QinNaSPRestore);
			}
			else
			{
				//回复角色SP
				m_Char.m_pBattleAttr[(int)CHAR_BATTLE_ATTR_TYPE.SP_RESTORE].Set(pConfig.m_i32SpRecover);
			}
            	        //加速类型
			m_Char.m_pBattleAttr[(int)CHAR_BATTLE_ATTR_TYPE.SPURT_COST_SP].Set(pConfig.m_u16QinNaSpurtConsumSP);
			//施放技能消耗类型
			m_Char.m_pBattleAttr[(int)CHAR_BATTLE_ATTR_TYPE.SKILL_SP_COST].Set(pConfig.m_i32CatchSpCost);
			//抓取血量恢复倍率
			m_Char.m_pBattleAttr[(int)CHAR_BATTLE_ATTR_TYPE.CATCH_HP_PROB].Set(pConfig.m_i32CatchHpRecoverProb);
			//翻滚消耗类型
			m_Char.m_pBattleAttr[(int)CHAR_BATTLE_ATTR_TYPE.ROLL_COST_SP].Set(pConfig.m_i32RollSpCost);
			// Fight type 0 starts with a fixed SP; others turn on initial SP recovery.
			if ((int)pDate.m_u32Type == 0)
			{
				m_Char.m_pBattleAttr[(int)CHAR_BATTLE_ATTR_TYPE.SP].Set(pConfig.m_i32NormalLevelSp);
			}
			else
			{
				m_Char.m_blInitSpRecover.Set(1);
			}
			
			int i;
			for (i = 0; i < m_FightRole.m_i32PassiveSkillNum; i++)
			{
				m_Char.PassiveSkillAdd(m_FightRole.m_pcsPassiveSkill[i], m_FightRole.m_pcsPassiveSkillBase[i], m_iFrames, this);
			}
			pObj = m_FightRole.m_pSkillList;
			i32Num = m_FightRole.m_pSkillList.Length;
			pcsSkillBattle = m_FightRole.m_pcsSkill;
			pcsFashionSkillBattle = m_FightRole.m_pcsFashionSkill;
			pcsNormalAttack = m_FightRole.m_pcsNormalAttack;
			//坐骑数量
			if (m_FightRole.m_blEnableHorse == 0)
			{
				// Roles without a horse get no uses; others get one, with timing set from the
				// server and horse passives added.
				m_i32HorseNum = 0;
			}
			else
			{
				m_i32HorseNum = 1;

				// Mount time scale is 100 except in arena and car-rob fights.
				int i32TimeScale = 100;
				if ((pDate.m_u32Type == ZM_FIGHT_DATA_TYPE.ARENA)
					|| (pDate.m_u32Type == ZM_FIGHT_DATA_TYPE.CAR_ROB))
				{
					i32TimeScale = pConfig.m_u16MountTimeScale;
				}
				m_Char.HorseSetParam(m_FightRole.m_i32FightDuration, m_FightRole.m_i32InvincibleDuration, i32TimeScale);


				for (i = 0; i < m_FightRole.m_i32HorseSkillNum; i++)
				{
					m_Char.PassiveSkillAdd(m_FightRole.m_pcsHorsePassiveSkill[i], m_FightRole.m_pcsHorsePassiveSkillBase[i], m_iFrames, this);
				}
			}
			if (iCharStateMachineType == CHAR_STATE_MACHINE_TYPE.ROLE)
			{
			    cs_campaign_fight_answer pData;
			    pData = vjsSceneControl.m_csStart.m_PlayerData.m_CampaignFightAnswer;
			    // Campaign status entries adjust the role: 1 sets HP and 3 sets MP as a fraction
			    // of max in ten-thousandths (2500 means 25%), 2 sets SP restore directly, 4
			    // updates skill cooldowns.
			    int iNum = pData.m_i32StatusCount;
			    for (i = 0; i < iNum; i++)
			    {
			        switch (pData.m_pi32Status[i])
			        {
			        case 1:
			            
			            //当前HP

						m_Char.SetHp((int)(((float)m_Char.GetMaxHp()) * pData.m_pi32P1[i]/10000));

			            break;
			        case 2:
			            
			            //怒气
			            m_Char.m_pBattleAttr[(int)CHAR_BATTLE_ATTR_TYPE.SP_RESTORE].Set(pData.m_pi32P1[i]);
			            break;
			        case 3:
			            
			            //Mp
						m_Char.m_pBattleAttr[(int)CHAR_BATTLE_ATTR_TYPE.MP].Set((int)(((float)m_Char.m_pBattleAttr[(int)CHAR_BATTLE_ATTR_TYPE.MAX_MP].Get()) * pData.m_pi32P1[i] / 10000));

			            break;
			        case 4:		
			            
			            //技能CD
						cCommon.UpdateSkillCd(pcsSkillBattle, (uint)pData.m_pi32P1[i], pData.m_pi32P2[i]);
						cCommon.UpdateSkillCd(pcsFashionSkillBattle, (uint)pData.m_pi32P1[i], pData.m_pi32P2[i]);
						break;
			        }
			    }
			}

		// Passives react to entering a normal level once the setup is done.
		m_Char.PassiveSkillOnEvent((int)PASSIVE_SKILL_EVENT.ENTER_NORMAL_LEVEL, m_iFrames);
		}
		}
		break;
		case CHAR_STATE_MACHINE_TYPE.MONSTER:
		case CHAR_STATE_MACHINE_TYPE.MONSTER_ELITE:
		{
		    // Monsters get no invincibility window and start running.
		    m_iInvincibleFrame = 0;
                m_DefaultCharState = CHAR_STATE.RUN;
                m_DefaultAiCommand = AI_COMMAND.RUN;
                m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.ID] = (int)uCharID;
                m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.DROP_INDEX] = i32DropIndex;
		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.LEVEL] = 1;
		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.ROLE_TYPE] = (int)iCharStateMachineType;
		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] = (int)m_DefaultCharState;
		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.HORSE_STATE] = 0;
		m_Char.m_pBaseAttr[5] = 0;
		m_Char.m_pBaseAttr[6] = 0;

		InitMonsterBattleAttr(m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.LEVEL], m_Char.m_pBattleAttr);
		m_Char.UpdateBackup();

		//外部服务器

		if (pDate != null)
		{
			cs_fight_monster [] pcsFightMonster;

			if (blTeam != 0)
			{
				pcsFightMonster = pDate.m_pcsFightTeam;
			}
			else
			{
				pcsFightMonster = pDate.m_pcsFightMonster;
			}
			m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.LEVEL] = pcsFightMonster[uCharID].m_i32Level;
			InitMonsterBattleAttr(m_Char.m_pBattleAttr, pcsFightMonster[uCharID], 0);
			m_Char.UpdateBackup();
		}
		}
		break;
		case CHAR_STATE_MACHINE_TYPE.MONSTER_BOSS:
		case CHAR_STATE_MACHINE_TYPE.MONSTER_GOD:
		{

		    // Bosses walk in, except generator BOSS_P01_1, which enters with INTO.
		    m_iInvincibleFrame = 0;
                m_DefaultCharState = CHAR_STATE.WALK;
                m_DefaultAiCommand = AI_COMMAND.WALK;
                if (m_iAiCommandId == AI_COMMAND_GENERATOR_ID.BOSS_P01_1)
                {
                    m_DefaultCharState = CHAR_STATE.INTO;
                    m_DefaultAiCommand = AI_COMMAND.INTO;
                }
		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.ID] = (int)uCharID;
		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.DROP_INDEX] = i32DropIndex;
		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.LEVEL] = 1;
		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.ROLE_TYPE] = (int)iCharStateMachineType;
		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] = (int)m_DefaultCharState;
		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.HORSE_STATE] = 0;
		m_Char.m_pBaseAttr[5] = 0;
		m_Char.m_pBaseAttr[6] = 0;
		InitMonsterBossBattleAttr(m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.LEVEL], m_Char.m_pBattleAttr);
		//外部服务器

		if (pDate != null)
		{
			cs_fight_monster [] pcsFightMonster;

			if (blTeam != 0)
			{
				pcsFightMonster = pDate.m_pcsFightTeam;
			}
			else
			{
				pcsFightMonster = pDate.m_pcsFightMonster;
			}
			m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.LEVEL] = pcsFightMonster[uCharID].m_i32Level;
			if (iCharStateMachineType == CHAR_STATE_MACHINE_TYPE.MONSTER_GOD)
			{
				// A god monster starts at the server's m_i32GodHp; other bosses start full.
				InitMonsterBattleAttr(m_Char.m_pBattleAttr, pcsFightMonster[uCharID], pDate.m_i32GodHp);
			}
			else
			{
				InitMonsterBattleAttr(m_Char.m_pBattleAttr, pcsFightMonster[uCharID], 0);
			}
			m_Char.UpdateBackup();
		}
		}
		break;
		case CHAR_STATE_MACHINE_TYPE.CHEST:
		{
                // Chests only record their type and drop index.
                m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.ROLE_TYPE] = (int)iCharStateMachineType;
                m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.DROP_INDEX] = i32DropIndex;
		} 
		break;
		}

		if (pConfig != null)
		{
			// Fight probability is read from the server table at the role's level.
			m_Char.m_u32FightProb.Set((int)pConfig.m_u32FightProb[m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.LEVEL]]);
		}

		//普通攻击技能

		m_cAttackCombSystem = new csSkillCombSystem();
		m_cAttackCombSystem.Init(this, SKILL_COMB_TYPE.NORMAL_ATTACK, m_jsRoleConfig.m_pAttackList, pcsNormalAttack, m_jsRoleConfig.m_pSmokeList,m_vTransform);


	    	// An empty fashion skill array counts as none, so no special combo is built.
	    	if ((pcsFashionSkillBattle != null) && (pcsFashionSkillBattle.Length == 0))
	    	{
	    		pcsFashionSkillBattle = null;
	    	}

		//专属技能

        	if (pcsFashionSkillBattle != null)
        	{
			m_cSpecialAttackCombSystem = new csSkillCombSystem();
        	}

		m_pcsFashionSkill = pcsFashionSkillBattle;
		GameObject[] pTempSpecialAttackObj = null;
        int i32SpecialAttackIndex = m_jsRoleConfig.m_i32SpecialAttackIndex;
	cs_skill[] pcsTempSpecialSkill = new cs_skill[1];
	// With server data, fashion skills and more than two skills, the special attack list is chosen
	// by the first fashion skill's level minus 1, from 0 to 9; any other value keeps the first
	// list.
	if ((pDate != null) && (pcsFashionSkillBattle != null) && (i32Num > 2))
	{
		i32SpecialAttackIndex = pcsFashionSkillBattle[0].m_i32SkillLevel - 1;
		pcsTempSpecialSkill[0] = pcsFashionSkillBattle[0];
	}
	pTempSpecialAttackObj = m_jsRoleConfig.m_pSpecialAttackList;
	switch (i32SpecialAttackIndex)
	{
	case 0:
		pTempSpecialAttackObj = m_jsRoleConfig.m_pSpecialAttackList;
		break;
	case 1:
		pTempSpecialAttackObj = m_jsRoleConfig.m_pSpecialAttack2List;
		break;
	case 2:
		pTempSpecialAttackObj = m_jsRoleConfig.m_pSpecialAttack3List;
		break;
	case 3:
		pTempSpecialAttackObj = m_jsRoleConfig.m_pSpecialAttack4List;
		break;
	case 4:
		pTempSpecialAttackObj = m_jsRoleConfig.m_pSpecialAttack5List;
		break;
	case 5:
		pTempSpecialAttackObj = m_jsRoleConfig.m_pSpecialAttack6List;
		break;
	case 6:
		pTempSpecialAttackObj = m_jsRoleConfig.m_pSpecialAttack7List;
		break;
	case 7:
		pTempSpecialAttackObj = m_jsRoleConfig.m_pSpecialAttack8List;
		break;
	case 8:
		pTempSpecialAttackObj = m_jsRoleConfig.m_pSpecialAttack9List;
		break;
	case 9:
		pTempSpecialAttackObj = m_jsRoleConfig.m_pSpecialAttack10List;
		break;
	}
	if (m_cSpecialAttackCombSystem != null)
	{
	m_cSpecialAttackCombSystem.Init(this, SKILL_COMB_TYPE.SPECIAL_ATTACK, pTempSpecialAttackObj, pcsTempSpecialSkill, null, m_vTransform);
	}

        //长按技能

        	m_cLongPressCombSystem = new csSkillCombSystem();
        	// Long-press and horse attack combos are always created.
        	m_cLongPressCombSystem.Init(this, SKILL_COMB_TYPE.LONGPRESS_SKILL, m_jsRoleConfig.m_pLongPressList, null, null, m_vTransform);

		//坐骑普通攻击技能

		m_cHorseAttackCombSystem = new csSkillCombSystem();
		m_cHorseAttackCombSystem.Init(this, SKILL_COMB_TYPE.HORSE_ATTACK, m_jsRoleConfig.m_pHorseAttackList, null, null, m_vTransform);

		//进场技能

		if (iCharStateMachineType == CHAR_STATE_MACHINE_TYPE.ROLE_FRIEND)
		{
			// Helpers use their own entry list; other roles use the common one, and each is built
			// only when its list is not empty.
			if (m_jsRoleConfig.m_pFriendIntoList.Length > 0)
			{
				m_cIntoCombSystem = new csSkillCombSystem();
				m_cIntoCombSystem.Init(this, SKILL_COMB_TYPE.NORMAL_SKILL, m_jsRoleConfig.m_pFriendIntoList, null, null, m_vTransform);
			}
		}
		else if (m_jsRoleConfig.m_pIntoList.Length > 0)
		{
			m_cIntoCombSystem = new csSkillCombSystem();
			m_cIntoCombSystem.Init(this, SKILL_COMB_TYPE.NORMAL_SKILL, m_jsRoleConfig.m_pIntoList, null, null, m_vTransform);
		}
		
		//坐骑进场技能

		if (m_jsRoleConfig.m_pHorseIntoList.Length > 0)
		{
			m_cHorseIntoCombSystem = new csSkillCombSystem();
			m_cHorseIntoCombSystem.Init(this, SKILL_COMB_TYPE.NORMAL_SKILL, m_jsRoleConfig.m_pHorseIntoList, null, null, m_vTransform);
		}

		//胜利升级技能

		if (m_jsRoleConfig.m_pLevelupList.Length > 0)
		{
			m_cLevelupCombSystem = new csSkillCombSystem();
			m_cLevelupCombSystem.Init(this, SKILL_COMB_TYPE.NORMAL_SKILL, m_jsRoleConfig.m_pLevelupList, null, null, m_vTransform);
		}

		//抓人技能

		if (m_jsRoleConfig.m_pCatchList.Length > 0)
		{
			// One catch combo per catch object, each given a one-element object array.
			GameObject[] pCatchObj = new GameObject[1];
			m_pcCatchCombSystem = new csSkillCombSystem[m_jsRoleConfig.m_pCatchList.Length];
			for (int i = 0; i < m_jsRoleConfig.m_pCatchList.Length; i++)
			{
				pCatchObj[0] = m_jsRoleConfig.m_pCatchList[i];
				m_pcCatchCombSystem[i] = new csSkillCombSystem();
				m_pcCatchCombSystem[i].Init(this, SKILL_COMB_TYPE.CATCH, pCatchObj, null, null, m_vTransform);
			}
			// Starts on a random catch combo.
			m_i32CatchCombSystemIndex = m_vjsSceneControl.m_Random.GetRandom(m_pcCatchCombSystem.Length);
			pCatchObj = null;
		}

		//释放技能


		if (i32Num > 0)
		{
			// One combo per skill object, paired with the matching server skill entry when a table
			// exists; null objects leave null slots.
			GameObject[] pObject = new GameObject[1];
			m_pcSkillCombSystem = new csSkillCombSystem[i32Num];
			for (int i = 0; i < i32Num; i++)
			{
				if (pObj[i] == null)
				{
					continue;
				}
				pObject[0] = pObj[i];
				if (pcsSkillBattle != null)
				{
					pcsTempSpecialSkill[0] = pcsSkillBattle[i];
				}
				else
				{
					pcsTempSpecialSkill = null;
				}
				m_pcSkillCombSystem[i] = new csSkillCombSystem();
				m_pcSkillCombSystem[i].Init(this, SKILL_COMB_TYPE.NORMAL_SKILL, pObject, pcsTempSpecialSkill, null, m_vTransform);
			}
			pObject = null;
		}
		

		//坐骑技能

		i32Num = m_jsRoleConfig.m_pHorseSkillList.Length;
		// Horse skills come from the config list and are paired by position with the same server
		// skill table.
		pObj = m_jsRoleConfig.m_pHorseSkillList;
		if (i32Num > 0)
		{
			GameObject[] pObject = new GameObject[1];
			m_pcHorseSkillCombSystem = new csSkillCombSystem[i32Num];
			for (int i = 0; i < i32Num; i++)
			{
				if (pObj[i] == null)
				{
					continue;
				}
				pObject[0] = pObj[i];
				if (pcsSkillBattle != null)
				{
					pcsTempSpecialSkill[0] = pcsSkillBattle[i];
				}
				else
				{
					pcsTempSpecialSkill = null;
				}
				m_pcHorseSkillCombSystem[i] = new csSkillCombSystem();
				m_pcHorseSkillCombSystem[i].Init(this, SKILL_COMB_TYPE.NORMAL_SKILL, pObject, pcsTempSpecialSkill, null, m_vTransform);
			}
			pObject = null;
		}
		//当前位置
		m_DestPos = m_vTransform.position;
		if (vHorseSkinName != null)
		{
			// The horse prefab loads by skin name from the horse bundle and is placed on the role.
			m_Horse = csCommon.LoadObject(cs_asset_bundle.m_HorseBundle, "prefabs/char/fight/horse/", vHorseSkinName) as GameObject;
            m_Horse = UnityEngine.Object.Instantiate(m_Horse, m_vTransform.position, m_vTransform.rotation) as GameObject;
            // Parented under MainCity_City when the scene has it.
            GameObject pTerrainCity = GameObject.Find("MainCity_City");
            if (null != pTerrainCity)
            {
                m_Horse.transform.parent = pTerrainCity.transform;
            }

			// The horse starts hidden and is known to the character.
			m_aiHorse = m_Horse.GetComponent<js_ai_horse>();
			m_aiHorse.Init(vHorseSkinName);
			m_aiHorse.gameObject.SetActive(false);
			m_Char.m_aiHorse = m_aiHorse;
			
			// The mount point is the Dummy001 bone reached through Bip001, pelvis and spine.
			m_HorseDummyTransform = m_Horse.transform.FindChild("Bip001");
			m_HorseDummyTransform = m_HorseDummyTransform.FindChild("Bip001 Pelvis");
			m_HorseDummyTransform = m_HorseDummyTransform.FindChild("Bip001 Spine");
			m_HorseDummyTransform = m_HorseDummyTransform.FindChild("Dummy001");


		}
        //创建AI

        switch (m_AiId)
        {
        // Only role AI types get an input object, starting at END so no command is pending.
        case AI_ID.ROLE_NORMAL:
        	m_AiInput = new cAiCommand();
        	m_AiInput.m_AiCommandID = AI_COMMAND.END;
            break;
        case AI_ID.ROLE_FRIEND:
        case AI_ID.ROLE_ARENA:
        	m_AiInput = new cAiCommand();
        	m_AiInput.m_AiCommandID = AI_COMMAND.END;
            break;
        case AI_ID.MONSTER_NORMAL:
            	break;
        case AI_ID.MONSTER_BOSS:
            	break;
        case AI_ID.MONSTER_GOD:
            	break;
        }
        
        //公共的
        if (m_AiId == AI_ID.ROLE_NORMAL || 
        	m_AiId == AI_ID.ROLE_FRIEND || 
        	m_AiId == AI_ID.ROLE_ARENA ||
        	m_AiId == AI_ID.MONSTER_NORMAL || 
        	m_AiId == AI_ID.MONSTER_BOSS ||
        	m_AiId == AI_ID.MONSTER_GOD)
        {
        	// Roles and monsters get a command generator; chests do not.
        	m_AiCommandGenerator = new cs_ai_command();
        }

        //创造ai指令

        if (m_AiCommandGenerator != null)
		{
			// The generator reads this role only through these delegates, for targets,
			// permissions, animation lengths and states.
			m_AiCommandGenerator.m_FnGetDestTransform = new FnGetDestTransform(fnAiGetDestTransform);
			m_AiCommandGenerator.m_FnGetTransform = new FnGetDestTransform(fnAiGetTransform);
            	//判断释放技能
			m_AiCommandGenerator.m_FnCastSkillEnable = new FnCastSkillEnable(fnAiCastSkillEnable);
			m_AiCommandGenerator.m_FnCastHorseSkillEnable = new FnCastSkillEnable(fnAiCastHorseSkillEnable);
            	//判断攻击
			m_AiCommandGenerator.m_FnCastAttackEnable = new FnCastSkillEnable(fnAiCastAttackEnable);
			m_AiCommandGenerator.m_FnCastSpecialAttackEnable = new FnCastSkillEnable(fnAiCastSpecialAttackEnable);
            	//判断蓄力状态
			m_AiCommandGenerator.m_FnCastChargeEnable = new FnCastSkillEnable(fnAiCastChargeEnable);
            	//判断翻滚状态
			m_AiCommandGenerator.m_FnCastRollEnable = new FnCastSkillEnable(fnAiCastRollEnable);
			//捉取
			m_AiCommandGenerator.m_FnCastCatchEnable = new FnCastSkillEnable(fnAiCastCatchEnable);

        	//奔跑
			m_AiCommandGenerator.m_FnRunEnable = new FnCastSkillEnable(fnAiRunEnable);
        	//坐骑奔跑
			m_AiCommandGenerator.m_FnHorseRunEnable = new FnCastSkillEnable(fnAiHorseRunEnable);
        	//坐骑上去
			m_AiCommandGenerator.m_FnHorseUpEnable = new FnCastSkillEnable(fnAiHorseUpEnable);
        	//坐骑下马
			m_AiCommandGenerator.m_FnHorseDownEnable = new FnCastSkillEnable(fnAiHorseDownEnable);
        	//坐骑普通攻击
			m_AiCommandGenerator.m_FnHorseAttackEnable = new FnCastSkillEnable(fnAiHorseAttackEnable);
            	//退场
            m_AiCommandGenerator.m_FnJumpoutEnable = new FnCastSkillEnable(fnAiJumpoutEnable);
            //角色自动战斗状态

            m_AiCommandGenerator.m_FnRoleAiEnable = new FnCastSkillEnable(fnAiRoleAiEnable);
            	//抓人结束可以恢复HP
			m_AiCommandGenerator.m_FnCatchEnd = new FnGetSkillFrames(fnAiCatchEnd);
            	//得到技能帧数
			m_AiCommandGenerator.m_FnGetSkillFrames = new FnGetSkillFrames(fnAiGetSkillFrames);
			m_AiCommandGenerator.m_FnGetHorseSkillFrames = new FnGetSkillFrames(fnAiGetHorseSkillFrames);
            	//得到攻击帧数
			m_AiCommandGenerator.m_FnGetAttackFrames = new FnGetSkillFrames(fnAiGetAttackFrames);
            	//得到蓄力帧数
			m_AiCommandGenerator.m_FnGetChargeFrames = new FnGetSkillFrames(fnAiGetChargeFrames);
            	//得到翻滚帧数
			m_AiCommandGenerator.m_FnGetRollFrames = new FnGetSkillFrames(fnAiGetRollFrames);
			//得到抓取帧数
			m_AiCommandGenerator.m_FnGetCatchFrames = new FnGetSkillFrames(fnAiGetCatchFrames);
            	//得到受击帧数
			m_AiCommandGenerator.m_FnGetHittedFrames = new FnGetSkillFrames(fnAiGetHittedFrames);
            	//坐骑上去帧数
			m_AiCommandGenerator.m_FnGetHorseUpFrames = new FnGetSkillFrames(fnAiGetHorseUpFrames);
            	//坐骑下马帧数
			m_AiCommandGenerator.m_FnGetHorseDownFrames = new FnGetSkillFrames(fnAiGetHorseDownFrames);
            	//刚刚完成跑步帧数
            	m_AiCommandGenerator.m_FnGetRunAfterFrames = new FnGetSkillFrames(fnAiGetRunAfterFrames);
            	//进场帧数
            	m_AiCommandGenerator.m_FnGetJumpinFrames = new FnGetSkillFrames(fnAiGetJumpinFrames);
                //进场帧数
            	m_AiCommandGenerator.m_FnGetIntoFrames = new FnGetSkillFrames(fnAiGetIntoFrames);
                //获胜帧数
            	m_AiCommandGenerator.m_FnGetVictoryFrames = new FnGetSkillFrames(fnAiGetVictoryFrames);
                //站立帧数
            	m_AiCommandGenerator.m_FnGetIdleFrames = new FnGetSkillFrames(fnAiGetIdleFrames);
            	//虚弱帧数
            	m_AiCommandGenerator.m_FnGetWeakFrames = new FnGetSkillFrames(fnAiGetWeakFrames);
           		//虚弱解除帧数
				m_AiCommandGenerator.m_FnGetWeakOutFrames = new FnGetSkillFrames(fnAiGetWeakOutFrames);
				
            	//是否收到强制指令
			m_AiCommandGenerator.m_FnIsBeHitted = new FnIsTrue(fnAiIsBeHitted);
            	//是否死亡
			m_AiCommandGenerator.m_FnIsDead = new FnIsTrue(fnAiIsDead);
            //是否运动到了位置
            	m_AiCommandGenerator.m_FnIsWalkRange = new FnIsTrue(fnAiIsWalkRange);
            	//是否动作停止
			m_AiCommandGenerator.m_FnIsAnimationStop = new FnIsTrue(fnAiIsAnimationStop);

			//是否反向移动

			m_AiCommandGenerator.m_FnIsBackWalkRange = new FnIsTrue(fnAiIsBackWalkRange);

			//处理雇佣兵运动停止

			m_AiCommandGenerator.m_FnIsRunStopRange = new FnIsTrue(fnAiIsRunStopRange);

			//QTE判断

			m_AiCommandGenerator.m_FnIsQteAttack = new FnIsTrue(fnAiIsQteAttack);

			//得到输入命令

			m_AiCommandGenerator.m_FnGetInput = new FnGetInput(fnAiGetInput);
            	//朝向最近的怪物
            	m_AiCommandGenerator.m_FnLookatEnemy = new FnIsTrue(fnAiLookatEnemy);
            	//被抓取
            	m_AiCommandGenerator.m_FnIsBeCatched = new FnIsTrue(fnAiIsBeCatched);
            	//得到附近敌方人数
            	m_AiCommandGenerator.m_FnGetEnemyNum = new FnGetEnemyNum(fnAiGetEnemyNum);
            	m_AiCommandGenerator.m_FnGetEnemyTotalNum = new FnGetEnemyNum(fnAiGetEnemyTotalNum);
            	//观察指定点
                m_AiCommandGenerator.m_FnLookAtPoint = new FnLookAtPoint(fnAiLookAtPoint);
           		// AI base data is looked up by the generator id.
           		cs_ai_base pAiBase = dbc.m_TableAi.GetNpcBaseById((uint)iAiCommandId);

            	//开始初始化
			m_AiCommandGenerator.Init(iAiCommandId, m_DefaultAiCommand, blFinishFirstInto, defaultStateMachineID, pAiBase);
		}
		//不使用外部数据
		if (pDate == null)
		{
			// Without server data the dress and weapon skins come from the config.
			cCommon.SetRoleDressSkin(m_jsRoleConfig.m_BoneDressIndex, vObj);
			cCommon.SetRoleWeaponSkin(m_jsRoleConfig.m_BoneWeaponIndex, vObj);
		}
		if (m_vjsSceneControl.m_blGuildFight)
		{
			// Guild fights start with full MP.
			m_Char.m_pBattleAttr[(int)CHAR_BATTLE_ATTR_TYPE.MP].Set(m_Char.m_pBattleAttr[(int)CHAR_BATTLE_ATTR_TYPE.MAX_MP].Get());
		}

        AnimationStop();
        // In endless horse fights the player role queues a mount at once.
        if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS)
        {
        	if (iCharStateMachineType == CHAR_STATE_MACHINE_TYPE.ROLE)
	        {
	        	m_AiInput.m_AiCommandID = AI_COMMAND.HORSE_UP;
	        }
        }

	if (m_AiId == AI_ID.CHEST)
	{
	    // Chest stage names are stored in reverse: with 4 stages the array is break4, break3,
	    // break2, break1 and break1 plays first; each hit then plays the previous entry until
	    // break4.
	    m_ChestStateNum = vChestStateNum;
	    m_pszChestState = new string[m_ChestStateNum];
	    for (i32Num = 1; i32Num <= m_ChestStateNum; i32Num++)
	    {
	        m_pszChestState[m_ChestStateNum - i32Num] = "break" + i32Num;
	    }
	    AnimationSetWrapMode(m_pszChestState[m_ChestStateNum - 1], WrapMode.Once);
            m_pacCurrent = null;
            m_pi32acStartFrameCurrent = null;
	    AnimationPlay(m_pszChestState[m_ChestStateNum - 1]);
	}
	else
	{
	    AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Loop);
            m_pacCurrent = null;
            m_pi32acStartFrameCurrent = null;
	    AnimationPlay(m_Char.CharGetAnimationString());
	}
	//血条高度
	if (m_shadow)
	{
		// HP bar base is 0.1 with a shadow, else 0.
		m_fHpPosY = 0.1f;
	}
	else
	{
		m_fHpPosY = 0;
	}
	// For base attribute 2 of 4, 5 or 6 or team 1 the bar is raised 1.45; otherwise the controller
	// height replaces it, and the config height only applies without a controller.
	if ((m_Char.m_pBaseAttr[2] == 6) || (m_i32TeamIndex == 1) || (m_Char.m_pBaseAttr[2] == 4) || (m_Char.m_pBaseAttr[2] == 5))
	{
		m_fHpPosY += 1.45f;
	}
	else if (null != m_vCharacterController) 
	{
		m_fHpPosY = m_vCharacterController.height;
	}
	else
	{
		m_fHpPosY += m_jsRoleConfig.m_fHpPosY;
	}
	// A first StepProcessMove starts the curves for the initial state without moving.
	StepProcessMove(1, 0);
    }
    //得到受击原地动作

    private float[] GetHittedMoveStep(int iIndex)
    {
        return m_vjsSceneControl.GetHittedMoveStep(iIndex);
    }
    //更新名字坐标

    public void UpdateNamePosition()
    {

    	// Places the name label 2.5 units above the role's root in screen space; skipped without
    	// an enabled main camera, a name label or the name UI.
    	if (null == Camera.main || ! Camera.main.enabled )
    	{
    		return;
    	}
        if ( ( null == m_NameTransform)
             || ( null == UI.NameUI ) )
        {
            return;
        }

        //得到3维坐标

        Vector3 vPosWorld = m_vTransform.position;
        vPosWorld.y += 2.5f;
        //换算成屏幕坐标

        Vector2 vPosScreen = Camera.main.WorldToScreenPoint(vPosWorld);
        //更新位置

        UI.NameUI.NamePositionUpdate(m_NameTransform, vPosScreen);

    }


	private void UpdatePlayerName()
	{
		// Name and guild data come from server fight data; without it the label keeps its text.
		if ((null != m_NameTransform) && (m_FightRole != null))
		{
			PlayerName pName = m_NameTransform.gameObject.GetComponent<PlayerName>();
			if (null != pName)
			{
				pName.UpdateName(new cs_player_name_info (m_FightRole.m_szName, m_FightRole.m_szGuildName, m_FightRole.m_u16GuildRank, m_FightRole.m_i16GuildMemRank));
			}
		}
	}
	//怪物血量进度条
	public void SetMonsterHp(GameObject vMonsterHp)
	{
		// The bar's hp_1 child supplies the material whose texture offset shows HP; m_i32Hp starts
		// at 0 so the first update draws it.
		m_MonsterHp = vMonsterHp;
		m_vHpMaterial = (m_MonsterHp.transform.FindChild("hp_1")).renderer.material;
		m_i32Hp = 0;
		m_fHpHeight = m_vHpMaterial.GetTextureOffset("_MainTex").y;
	}
	
	private void UpdateShadowAndMonstHp()
	{
		if (m_MonsterHp)
		{
			// A dead or zero-HP role loses its bar, except in guild fights.
			if ((m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.DEAD) || (m_Char.GetHp() == 0))
			{
				if (!m_vjsSceneControl.m_blGuildFight)
				{
					UnityEngine.Object.Destroy(m_MonsterHp);
					m_MonsterHp = null;
					return;
				}
			}
		
			Vector3 vPos = m_vTransform.position;
			//只有怪物有血量
			vPos.y = m_fHpPosY;
			m_MonsterHp.transform.position = vPos;
			
			int i32Hp = m_Char.GetHp();
			if (m_i32Hp != i32Hp)
			{
                m_i32Hp = i32Hp;
				// The texture offset slides with HP: full gives 0, half 0.25, empty 0.5.
				m_TempVector2.x = 0.5f -  0.5f  *m_i32Hp/m_Char.GetMaxHp() ;
				m_TempVector2.y = m_fHpHeight;
				m_vHpMaterial.SetTextureOffset("_MainTex", m_TempVector2);                
			}
		}
	}
    /// 更新抓取的目标点
    private void UpdateCatchPos()
    {
        // Only a catching role pulls a victim; the point lies the curve's distance behind it along
        // its facing.
        if (m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] != (int)CHAR_STATE.CATCH)
        {
            return;
        }
        float fDis = m_cCurve.Get(m_iFrames);
        m_aiCatchDstPos.x = m_vTransform.position.x - fDis * m_vTransform.forward.x;
        m_aiCatchDstPos.z = m_vTransform.position.z - fDis * m_vTransform.forward.z;
    }

	//运动，碰撞处理
	private void CanMoveBase(Vector3 vPosition, float fRadius)
	{
		float fAdd;
        float fRadiusSquare;
        float fSrcRadiusSquare;
        float fSrcPosX;
        float fSrcPosZ;
		
        // fDirPos points from this role to the obstacle, and m_vDirCharMove is the planned step.
        float fDirPosX = vPosition.x - m_vPosition.x;
        float fDirPosZ = vPosition.z - m_vPosition.z;												
        
	        fAdd = m_fRadius + fRadius;
	        fRadiusSquare = fAdd * fAdd;
	        fSrcPosX = m_vDirCharMove.x - fDirPosX;
	        fSrcPosZ = m_vDirCharMove.z - fDirPosZ;
	        float fSrcPosLengthSquare = fSrcPosX * fSrcPosX + fSrcPosZ * fSrcPosZ;
	        // If the end of the step is outside the combined radius there is no contact.
	        if (fSrcPosLengthSquare >= fRadiusSquare)
	        {
	            return;
	        }
	        float fCharPosLengthSquare = fDirPosX * fDirPosX + fDirPosZ * fDirPosZ;
	        // Already moving away from or past the obstacle: the step stays as it is.
	        if (fCharPosLengthSquare <= fSrcPosLengthSquare)
	        {   

	            return;
	        }
	        
	        // A second contact in the same move ends the adjustment; callers then block the move.
	        m_vDirChangeNum++;
	        if (m_vDirChangeNum >= 2)
	        {
				return;
	        }
	        
	        
	        // Removes part of the step along the direction to the obstacle. Self at origin,
	        // obstacle at (1,0) and step (1,0) end at the obstacle centre; the cross term is 0 and
	        // the factor sqrt(1 × 1) = 1, so the step becomes (0,0).
	        fCharPosLengthSquare =  1.0f / fCharPosLengthSquare;
	        fAdd = fDirPosZ * fSrcPosX - fDirPosX * fSrcPosZ;
	        fSrcRadiusSquare = fAdd * fAdd;
	        fSrcRadiusSquare *= fCharPosLengthSquare;
	        fAdd = Mathf.Sqrt((m_vDirCharMove.x * m_vDirCharMove.x + m_vDirCharMove.z * m_vDirCharMove.z - fSrcRadiusSquare) * fCharPosLengthSquare);
	        m_vDirCharMove.x -= fAdd * fDirPosX;
	        m_vDirCharMove.z -= fAdd * fDirPosZ;
	        
		
	}

	private bool CanMove(ArrayList pArray)
	{

		// Skips itself and, in multiplayer, dead roles; tests each body and its collide points,
		// and a second contact stops the role for 5 frames.
		for (int i = 0; i < pArray.Count; i++)
		{
			int j;
			js_ai_role pAi = pArray[i] as js_ai_role;
			Transform pTransform = pAi.m_vTransform;
			if (m_u32Id == pAi.m_u32Id)
			{
				continue;
			}
			//服务器
			if ((pAi.m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.DEAD) && (m_vjsSceneControl.m_csStart.m_PlayerData.m_csFightData.m_blMultiPlayer == 1))
			{
				continue;
			}

			CanMoveBase(pTransform.position, pAi.m_fRadius);
			if (m_vDirChangeNum >= 2)
			{
				m_vStopMoveFrames = 5;
				return false;
			}

			if (pAi.m_pTransformCollidePoint == null)
			{
				continue;
			}

			for (j = 0; j < pAi.m_pTransformCollidePoint.Length; j++)
			{
				CanMoveBase(pAi.m_pTransformCollidePoint[j].position, pAi.m_jsRoleConfig.m_fCollideRadius[j]);
				if (m_vDirChangeNum >= 2)
				{
					m_vStopMoveFrames = 5;
					return false;
				}
			}
		}
		return true;
	}
	private bool CanMove2(Vector3[] vpPos)
	{
		// Static obstacles pack x, z and radius into x, y and z of each vector; null means no
		// obstacles.
		if (vpPos == null)
		{
			return true;
		}

        	int i;
        	for (i = 0; i < vpPos.Length; i++)

        	{
        		Vector3 vTemp;
        		
        		vTemp.x = vpPos[i].x;
        		vTemp.y = 0;
        		vTemp.z = vpPos[i].y;
        		CanMoveBase(vTemp, vpPos[i].z);
        		if (m_vDirChangeNum >= 2)
        		{
        			return false;
        		}

        	}
        	return true;
	}
	//移动
    private void CharacterMove(Vector3 Dir, float fSpeed)
    {
        // Speed is added to the move total before any check, so blocked moves count too.
        m_fMove += fSpeed;        
        // Any step faster than 0.18 clears the stop and skip counters.
        if (fSpeed > 0.18f)
        {
        	m_vStopMoveFrames = 0;
        	m_vSkipCollideTestFramse = 0;
        }
        // During a stop nothing moves and role collision runs again once the stop ends.
        if (m_vStopMoveFrames > 0)
        {
        	//为了防止卡墙，设置让人物停止几帧
        	m_vStopMoveFrames--;
        	m_vSkipCollideTestFramse = 0;
        	return;
        }
        if (Dir.x == 0 && Dir.z == 0)
        {
            return;
        }
        
        //任何位置都能碰撞检测
        m_vPosition = m_vTransform.position;
        // The planned step is direction times speed on XZ.
        m_vDirCharMove.x = Dir.x * fSpeed;
        m_vDirCharMove.z = Dir.z * fSpeed;

//场景边界

		if ((m_vjsSceneControl.m_CollideBorder != null) && (m_vjsSceneControl.m_CollideBorder.Length == 2))
		{
			// The two border points bound x by [0].x and [1].x and z by [1].y and [0].y, each
			// shrunk by the radius; a step that would cross is cut to end on the limit.
			float fLimit;
			if (m_vDirCharMove.x > 0)
			{
				fLimit = m_vjsSceneControl.m_CollideBorder[1].x - m_fRadius;
				if (m_vPosition.x + m_vDirCharMove.x > fLimit)
				{
					m_vDirCharMove.x = fLimit - m_vPosition.x;				
				}
			}
			else if (m_vDirCharMove.x < 0)
			{
				fLimit = m_vjsSceneControl.m_CollideBorder[0].x + m_fRadius;
				if (m_vPosition.x + m_vDirCharMove.x < fLimit)
				{
					m_vDirCharMove.x = fLimit - m_vPosition.x;					
				}
			}

			if (m_vDirCharMove.z > 0)
			{
				fLimit = m_vjsSceneControl.m_CollideBorder[0].y - m_fRadius;
				if (m_vPosition.z + m_vDirCharMove.z > fLimit)
				{
					m_vDirCharMove.z = fLimit - m_vPosition.z;					
				}
			}
			else if (m_vDirCharMove.z < 0)
			{
				fLimit = m_vjsSceneControl.m_CollideBorder[1].y + m_fRadius;
				if (m_vPosition.z + m_vDirCharMove.z < fLimit)
				{
					m_vDirCharMove.z = fLimit - m_vPosition.z;					
				}
			}

		}
		m_vDirChangeNum = 0;
		// Role, monster and chest collision runs only when no contact-free test happened in the
		// last 5 moves; static obstacles are tested every move.
		if (m_vSkipCollideTestFramse == 0)
		{
            if (!CanMove(m_vjsSceneControl.m_pMonsterArray))
            {
                return;
            }
            if (!CanMove(m_vjsSceneControl.m_pRoleArray))
            {
                return;
            }
            if (!CanMove(m_vjsSceneControl.m_pChestArray))
            {
                return;
            }  
            
			if (m_vDirChangeNum == 0)
			{
				m_vSkipCollideTestFramse = 5;
			}
		}
		else
		{
			m_vSkipCollideTestFramse--;
		}

		if (!CanMove2(m_vjsSceneControl.m_CollideList))
		{
			return;
		}

        //计算坐标
		if (float.IsNaN(m_vDirCharMove.x) || float.IsNaN(m_vDirCharMove.z))
		{
			return;
		}
		// A step beyond ±100 on an axis is dropped to 0 on that axis.
		if ((m_vDirCharMove.x < -100) || (m_vDirCharMove.x > 100))
		{
			m_vDirCharMove.x = 0;
		}
		if ((m_vDirCharMove.z < -100) || (m_vDirCharMove.z > 100))
		{
			m_vDirCharMove.z = 0;
		}
		m_vTransform.Translate(m_vDirCharMove, Space.World);
    	
	
    }

    //负责动作切换

    private void StepProcessMove(int iEvent, int iProcessMove)
    {
		// Height snaps to 0.1 with a shadow or 0 without before anything else.
		m_TempVector3 = m_vTransform.position;
		if (m_shadow)
        	{
            		m_TempVector3.y = 0.1f;
        	}
        	else
		{
			m_TempVector3.y = 0;
		}
		m_vTransform.position = m_TempVector3;


	    // Only when a new action began (iEvent nonzero) are the move and turn curves restarted for
	    // the current state.
	    if (iEvent != 0)
	    {
	        switch (m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE])
	        {

	        // Standing and entry states clear both curves.
	        case (int)CHAR_STATE.IDLE:
	        case (int)CHAR_STATE.JUMPIN:
	        case (int)CHAR_STATE.JUMPOUT:
	        case (int)CHAR_STATE.INTO:
	            //清除
	            m_cCurve.Start(0, m_iFrames);
	            m_cRotationCurve.Start(0, m_iFrames);
	            break;
	        case (int)CHAR_STATE.WALK:
	            m_cCurve.Start(m_fWalkSpeed, m_iFrames);
	            m_cRotationCurve.Start(m_fWalkRotationSpeed, m_iFrames);
	            break;
	        case (int)CHAR_STATE.BACKWALK:
	            m_cCurve.Start(-m_fWalkSpeed, m_iFrames);
	            m_cRotationCurve.Start(m_fWalkRotationSpeed, m_iFrames);
	            break;
			case (int)CHAR_STATE.RUN:
	            m_cCurve.Start(m_fRunSpeed, m_iFrames);
	            m_cRotationCurve.Start(m_fRunRotationSpeed, m_iFrames);
	            break;
	        case (int)CHAR_STATE.ATTACK:
	            m_cAttackCombSystem.SetMoveCurve(m_cCurve, m_cRotationCurve, m_iFrames);
	            break;
            //暴气珠攻击

            case (int)CHAR_STATE.SPECIALATTACK:
                m_cSpecialAttackCombSystem.SetMoveCurve(m_cCurve, m_cRotationCurve, m_iFrames);
                break;
	        //得到运动状态当前的角色运动
	        case (int)CHAR_STATE.HITTED:
	            // An unknown hit animation (index equal to the list length) stands still;
	            // otherwise the knockback table for the hit type plays over its length in frames,
	            // scaled by the hit and config ratios.
	            if (m_iHittedIndex == m_jsRoleConfig.m_HittedNameList.Length)
	            {
	                m_cCurve.Start(0, m_iFrames);
	            }
	            else
	            {
	                m_cCurve.Start(GetHittedMoveStep(m_iHittedMoveType), GetHittedMoveStep(m_iHittedMoveType).Length, GetHittedMoveStep(m_iHittedMoveType).Length / 30f, m_fHittedMoveRatio * m_jsRoleConfig.m_fHittedMoveStepRatio, GetHittedMoveStep(m_iHittedMoveType).Length, m_iFrames);
	            }
	            m_cRotationCurve.Start(0, m_iFrames);
	            break;
	        case (int)CHAR_STATE.ROLL:
	            // Roll, charge and run-after play configured step tables over their animation's
	            // duration.
	            m_cCurve.Start(m_jsRoleConfig.m_fRoleRollMoveStep, m_jsRoleConfig.m_fRoleRollMoveStep.Length, AnimationGetDuration(m_Char.CharGetAnimationString()), 1.0f, AnimationGetFrames(m_Char.CharGetAnimationString()), m_iFrames);
	            m_cRotationCurve.Start(0, m_iFrames);
	            break;
	        case (int)CHAR_STATE.CHARGE:
	            m_cCurve.Start(m_jsRoleConfig.m_fRoleChargeMoveStep, m_jsRoleConfig.m_fRoleChargeMoveStep.Length, AnimationGetDuration(m_Char.CharGetAnimationString()), 1.0f, AnimationGetFrames(m_Char.CharGetAnimationString()), m_iFrames);
	            m_cRotationCurve.Start(0, m_iFrames);
                break;
		case (int)CHAR_STATE.RUNAFTER:
	            m_cCurve.Start(m_jsRoleConfig.m_fRoleRunAfterMoveStep, m_jsRoleConfig.m_fRoleRunAfterMoveStep.Length, AnimationGetDuration(m_Char.CharGetAnimationString()), 1.0f, AnimationGetFrames(m_Char.CharGetAnimationString()), m_iFrames);
	            m_cRotationCurve.Start(0, m_iFrames);
                break;
	        //死亡
	        case (int)CHAR_STATE.DEAD:
	            m_cCurve.Start(0, m_iFrames);
	            m_cRotationCurve.Start(0, m_iFrames);        
                break;
	        // Skill and catch movement comes from the combo systems, so nothing restarts here.
	        case (int)CHAR_STATE.SKILL:
	            //在技能施放过程中动
	            break;
	        case (int)CHAR_STATE.CATCH:
	            //在技能施放过程中动
	            break;
	        case (int)CHAR_STATE.HORSE:
	            //在坐骑影响过程中动
	            switch (m_aiHorse.m_cHorse.m_pBaseAttr[2])
	            {
	            case HORSE_CHAR_STATE_IDLE:
	                m_cCurve.Start(0, m_iFrames);
	                m_cRotationCurve.Start(0, m_iFrames);
	                break;
	            case HORSE_CHAR_STATE_RUN:
	                m_cCurve.Start(m_aiHorse.m_cHorse.m_pBaseAttr[4], m_iFrames);
	                m_cRotationCurve.Start(m_aiHorse.m_cHorse.m_pBaseAttr[5], m_iFrames);
	                break;
	            case HORSE_CHAR_STATE_MOUNT:
	                m_cCurve.Start(m_jsRoleConfig.m_pfMountHorseMoveStep, m_jsRoleConfig.m_pfMountHorseMoveStep.Length, AnimationGetDuration(m_Char.CharGetAnimationString()), 1.0f, AnimationGetFrames(m_Char.CharGetAnimationString()), m_iFrames);
	                m_cRotationCurve.Start(0, m_iFrames);
	                break;
	            case HORSE_CHAR_STATE_DISMOUNT:
	                m_cCurve.Start(m_jsRoleConfig.m_pfDismountHorseMoveStep, m_jsRoleConfig.m_pfDismountHorseMoveStep.Length, AnimationGetDuration(m_Char.CharGetAnimationString()), 1.0f, AnimationGetFrames(m_Char.CharGetAnimationString()), m_iFrames);
	                m_cRotationCurve.Start(0, m_iFrames);
	                break;
	            default:
	                //保持静止
	                break;
	            }
	            break;
	        default:
	            //other
	            m_cCurve.Start(0, m_iFrames);
	            m_cRotationCurve.Start(0, m_iFrames);
	            break;
	        }
	    }
        
        //不需要移动处理的

        if (iProcessMove == 0)
        {
            // iProcessMove 0 stops after the curve restart.
            return;
        }
	    int i;

		//修改朝向
		float fCurrentRotationSpeed = m_cRotationCurve.GetOffset(m_iFrames);
		int blMove = 1;
		// With a turn offset or a skill start direction, the role turns toward the destination at
		// 30, or the curve offset times m_fSpeedControl, then times 360.
		if ((fCurrentRotationSpeed != 0) || (m_blSkillStartSetDirEnable != 0))
		{
			m_DestPos.y = m_vTransform.position.y;
			float fRotationSpeed;
			if (m_blSkillStartSetDirEnable != 0)
			{
				fRotationSpeed = 30.0f;
			}
			else
			{
				fRotationSpeed = m_fSpeedControl * fCurrentRotationSpeed;
			}
			fRotationSpeed *= 360.0f;
			cCommon.RotationToPoint(m_vTransform, m_DestPos, fRotationSpeed);

		}
		//在动作中不支持更换方向
		if (m_cRotationCurve.IsSpeed() != 0)
		{
		    // While the turn curve has speed the role only advances when within 30 degrees of the
		    // destination.
		    float fAngle = Vector3.Angle(m_vTransform.forward, m_DestPos - m_vTransform.position);
		    if (fAngle > 30)
		    {
		        blMove = 0;
		    }
		    else
		    {
		        blMove = 1;
		    }
		}
	        // A pending pull is applied once, divided by 30, and cleared.
	        if ((m_PullSpeed != 0) && (m_jsRoleConfig.m_blCanBeInterrupt))
	        {
	            CharacterMove(m_PullDir, m_PullSpeed/30.0f);
	            m_PullSpeed = 0;
	        }

		//处理运动
        float fCurrent = m_cCurve.GetOffset(m_iFrames);
        
		if (blMove != 0)
		{
		    // A caught role is pinned to its catcher, copying its rotation and standing at the
		    // catcher's pull point at its own height; other hits slide along m_HittedDir.
		    if (m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] == (int)CHAR_STATE.HITTED)
		    {
		        if (m_vSkillCombType == SKILL_COMB_TYPE.CATCH)
		        {
		            if (m_aiCatchRole.m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] == (int)CHAR_STATE.CATCH)
		            {
						m_vTransform.rotation = m_aiCatchRole.m_vTransform.rotation;
                m_vTransform.position = m_aiCatchRole.m_aiCatchPos;
                //跟随抓取者移动
                m_TempVector3.x = m_aiCatchRole.m_aiCatchDstPos.x;
                m_TempVector3.y = m_vTransform.position.y;
                m_TempVector3.z = m_aiCatchRole.m_aiCatchDstPos.z;
                m_vTransform.position = m_TempVector3;
		            }
		        }
		        else if (m_fSpeedControl * fCurrent != 0)
		        {
							CharacterMove(m_HittedDir, fCurrent);
		        }
		    }
	        else
	        {
	        	// Back-off reverses walking until 30 frames after it began, then ends.
	        	if ((m_blBackOff != 0)
		        	&& (m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] == (int)CHAR_STATE.WALK))
		        {

		        	if ((m_iBackOffStartFrame + 30) < m_iFrames)
		        	{
		        		m_iBackOffStartFrame = 0;
		        		m_blBackOff = 0;
		        	}
		        	else
		        	{
		        		fCurrent = -fCurrent;
		        	}
		        }
	            // Non-hit movement goes along the current facing.
	            if (m_fSpeedControl * fCurrent != 0)
			{
	            		CharacterMove(m_vTransform.forward, fCurrent);
			}
		}

		}

		//技能移动处理


		//抓人

		if (m_pcCatchCombSystem != null)
		{
		    // Every combo system takes its own movement step every frame, whether running or not.
		    for (i = 0; i < m_pcCatchCombSystem.Length; i++)
		    {
		        m_pcCatchCombSystem[i].SkillCombSyetemStepProcessMove();
		    }
		}


		m_cAttackCombSystem.SkillCombSyetemStepProcessMove();
		m_cLongPressCombSystem.SkillCombSyetemStepProcessMove();
		m_cHorseAttackCombSystem.SkillCombSyetemStepProcessMove();
		if (m_cIntoCombSystem != null)
		{
			m_cIntoCombSystem.SkillCombSyetemStepProcessMove();
		}
		if (m_cHorseIntoCombSystem != null)
		{
			m_cHorseIntoCombSystem.SkillCombSyetemStepProcessMove();
		}
		if (m_cLevelupCombSystem != null)
		{
			m_cLevelupCombSystem.SkillCombSyetemStepProcessMove();
		}


		//专属技能

		if (m_cSpecialAttackCombSystem != null)
		{
		    m_cSpecialAttackCombSystem.SkillCombSyetemStepProcessMove();
		}

        if (m_pcSkillCombSystem != null)
        {
            for (i = 0; i < m_pcSkillCombSystem.Length; i++)
            {
            	if (m_pcSkillCombSystem[i] != null)
            	{
                	m_pcSkillCombSystem[i].SkillCombSyetemStepProcessMove();
                }
            }
        }

	    if (m_pcHorseSkillCombSystem != null)
	    {
	        for (i = 0; i < m_pcHorseSkillCombSystem.Length; i++)
	        {
	        	if (m_pcHorseSkillCombSystem[i] != null)
	        	{
	            	m_pcHorseSkillCombSystem[i].SkillCombSyetemStepProcessMove();
	            }
	        }
	    }

		// Afterwards the HP bar follows and the horse moves with the rider.
		UpdateShadowAndMonstHp();
		//坐骑的运动跟随
		if (m_aiHorse)
		{
			m_aiHorse.StepProcessMove(this);
		}

    }
    //20帧受击音效

    private void Hitted20Audio()
    {
        // Plays the first and second configured sounds when present.
        if (m_jsRoleConfig.m_pacHitted20 != null && m_jsRoleConfig.m_pacHitted20.Length > 0)
        {
                	Audior.PlayOneShot(m_vTransform.audio,m_jsRoleConfig.m_pacHitted20[0]);
        }
        if (m_jsRoleConfig.m_pacHitted20 != null && m_jsRoleConfig.m_pacHitted20.Length > 1)
        {
                	Audior.PlayOneShot(m_vTransform.audio,m_jsRoleConfig.m_pacHitted20[1]);
        }
    }

    //技能中断

    private void AttackInterrupt(int blInterrupt, int blInterruptSkill)
    {
        //中断攻击技能
        m_cAttackCombSystem.SkillCombSyetemStop(blInterrupt);
        //中断长按技能
	        if (m_cLongPressCombSystem != null)
	        {
	            m_cLongPressCombSystem.SkillCombSyetemStop(blInterrupt);
	        }
        // blInterruptSkill decides whether numbered skills stop too; blInterrupt is passed to
        // every stop call.
        if (blInterruptSkill != 0)
        {
            if (m_pcSkillCombSystem != null)
            {
                for (int i = 0; i < m_pcSkillCombSystem.Length; i++)
                {
                	if (m_pcSkillCombSystem[i] != null)
                	{
                    	m_pcSkillCombSystem[i].SkillCombSyetemStop(blInterrupt);
                    }
                }
            }
        }
    }
    private void GetHittedIndex(string vHittedActionName)
    {

	    	// Defaults to the list length, meaning no match, then takes the first equal name.
	    	m_iHittedIndex = m_jsRoleConfig.m_HittedNameList.Length;
	    	for (int i = 0; i < m_jsRoleConfig.m_HittedNameList.Length; i++)
	   	{
	        	if (m_jsRoleConfig.m_HittedNameList[i] == vHittedActionName)
	 
	        	{
		            	m_iHittedIndex = i;
		            	break;
		        }
    	    }
    }
    private void SetHittedAudio()
    {

	    // Indices 0 to 5 pick sound sets; any other index leaves the current cues.
	    switch (m_iHittedIndex)

	    {
	    case 0:
	        m_pacCurrent = m_jsRoleConfig.m_pacHitted01;
	        m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameHitted01;
	        break;
	    case 1:
	        m_pacCurrent = m_jsRoleConfig.m_pacHitted02;
	        m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameHitted02;
	        break;
	    case 2:
	        m_pacCurrent = m_jsRoleConfig.m_pacHitted03;
	        m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameHitted03;
	        break;
	    case 3:
	        m_pacCurrent = m_jsRoleConfig.m_pacHitted04;
	        m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameHitted04;
	        break;
	    case 4:
	        m_pacCurrent = m_jsRoleConfig.m_pacHitted05;
	        m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameHitted05;
	        break;
	    case 5:
	        m_pacCurrent = m_jsRoleConfig.m_pacHitted06;
	        m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameHitted06;
	        break;
	    }
    }


    public int PullProcess(cCharacter vChar, Transform vSkillBaseTransform, float vPullSpeed)
    {
        // Stores a unit XZ direction away from the skill origin and the speed for the next move
        // step; always returns 0.
        m_PullDir.x = m_vTransform.position.x - vSkillBaseTransform.position.x;
		m_PullDir.y = 0;
		m_PullDir.z = m_vTransform.position.z - vSkillBaseTransform.position.z;        
		//修正移动值
		m_PullDir.Normalize();
        m_PullSpeed = vPullSpeed;
        return 0;
    }


    /// <summary>
    /// Hitteds the process base.
    /// </summary>
    /// <returns>The process base.</returns>
    /// <param name="vType">V type， -1：无敌不改变动作 0：强制过程 1：正常过程.</param>
    /// <param name="vSkillBaseTransform">V skill base transform.</param>
    /// <param name="vHittedActionName">V hitted action name.</param>
    /// <param name="blEnableAudio">Bl enable audio.</param>
	public int HittedProcessBase(int vType, Transform vSkillBaseTransform, string vHittedActionName, bool blEnableAudio)
	{
		
		// Type -1 keeps the current action and only plays the hit sound; other types interrupt
		// combos, record the knockback direction and play the hit animation. Battle effect 2
		// nonzero returns 1 at once.
		if (vType == -1)
		{
			m_iForeState = 0;
			if (m_piBattleEffect[2] != 0)
			{
				return 1;
			}

			if (blEnableAudio)
			{
			    Hitted20Audio();
			}
		}
		else
		{
			if (m_piBattleEffect[2] != 0)
			{
			    m_iForeState = 0;
				return 1;
			}
			int i32OverType = 1;
            // A dead role is cleared as a target and its combos are interrupted with 0.
            if (m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.DEAD)
            {
                RemoveDestId(m_vjsSceneControl.m_pRoleArray);
                RemoveDestId(m_vjsSceneControl.m_pMonsterArray);

                i32OverType = 0;
            }

	        AttackInterrupt(i32OverType, 1);
		//更新受击无敌时间
		if (string.Compare(vHittedActionName, "daodi") == 0)
		{
			// A daodi hit starts the invincibility window tested in HittedProcess.
			m_iLastHittedFrame = m_iFrames;
		}
		//计算受击方向
		m_HittedDir.x = m_vTransform.position.x - vSkillBaseTransform.position.x;
		m_HittedDir.y = 0;
		m_HittedDir.z = m_vTransform.position.z - vSkillBaseTransform.position.z;        
		//修正移动值
		m_HittedDir.Normalize();
		AnimationStop();
		// A dead role does not start a hit animation.
		if (m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] == (int)CHAR_STATE.DEAD)
		{
		}
		else
		{
			AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
	        	if (blEnableAudio)
	        	{
	            		SetHittedAudio();
	        	}
			AnimationPlay(m_Char.CharGetAnimationString());
		}

		// Restarts the curves for the hit state without moving.
		StepProcessMove(1, 0);

		}
		return 0;
	}

	public int HittedProcess(cCharacter vChar, int[] pSkillBattleAttr, Transform vSkillBaseTransform, string vHittedActionName,
        int vHittedEffectIndex, int viFramesAfterStart, string vDeadActionName, SKILL_COMB_TYPE vSkillCombType, float fHittedMoveRatio, float fDamageProb,
        bool blEnableAudio)

	{
	    
        int i32ResultId;
        int i32Temp = 0;
        bool blCatch = false;
		// No hits land once the battle ended for this role.
		if (m_blEnd)
		{
			return 0;
		}

		GetHittedIndex(vHittedActionName);
		// Hit move type comes from the config by hit index, 0 when out of range.
		if (m_iHittedIndex < m_jsRoleConfig.m_pfHittedMoveStepIndex.Length)
		{
		    m_iHittedMoveType = m_jsRoleConfig.m_pfHittedMoveStepIndex[m_iHittedIndex];
		}
		else
		{
		    m_iHittedMoveType = 0; 
		}
		m_fHittedMoveRatio = fHittedMoveRatio;

		cs_c_battle_damage_sample pDamageSample;
        // Mounted: no damage during horse invincibility frames; otherwise damage is sampled and
        // applied with no hit animation.
        if (m_blHorse != 0)
        {
            //坐骑不被攻击

            if (m_Char.m_i32HorseInvincibleFrames.Get() > 0)
            {
                return 0;
            }
            m_blBattleEffectEnable = 1;

            //攻击采样

            pDamageSample = cCommon.SampleAttack(vChar, pSkillBattleAttr, m_Char, (uint)m_iFrames, fDamageProb);

            //伤害计算
            cCharacter.CharAttack(vChar, pSkillBattleAttr, m_Char, m_piBattleEffect, vHittedActionName, viFramesAfterStart, vDeadActionName, 0, fDamageProb);

            //对角色采样进行修正
            if (pDamageSample != null)
            {
                // The sample's damage is replaced by the value the damage step wrote.
                pDamageSample.m_u32Damage = (uint)m_piBattleEffect[0];
            }
            
            //为了保持和原来的采样一致，所以在这加上

            if (m_piBattleEffect[2] != 0 || (vChar.m_aiRole.m_jsRoleConfig.m_Type == 1))
            {
                // Stops when battle effect 2 is set or the attacker's config type is 1.
                return 1;
            }

            if (blEnableAudio)
            {
                Hitted20Audio();
            }
        }
        else if ((m_AiId == AI_ID.MONSTER_BOSS) || (m_AiId == AI_ID.MONSTER_GOD))
		{
            //抓取

	        if (vSkillCombType == SKILL_COMB_TYPE.CATCH)
	        {

	            // A caught boss disables its collider and records the catcher, which starts
	            // updating its pull point.
	            cCharacter.CharCatch(vChar, m_Char, m_piBattleEffect, vHittedActionName, viFramesAfterStart, vDeadActionName);
	            blCatch = true;

				if (m_vCharacterController)
				{
					m_vCharacterController.enabled=false;
				}

	            m_aiCatchRole = vChar.m_aiRole;
	            m_aiCatchRole.m_aiCatchPos = vChar.m_aiRole.m_vTransform.position;
	            vChar.m_aiRole.UpdateCatchPos();
	            if (m_AiCommandGenerator != null)
	            {
	                m_iForeState = 2;
	            }
		            AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
			        if (blEnableAudio)
			        {
			            SetHittedAudio();
			        }
		            AnimationPlay(m_Char.CharGetAnimationString());

		            StepProcessMove(1, 0);
	        }
	        else
	        {
                m_blBattleEffectEnable = 1;

                i32ResultId = -1;

                i32Temp = 0;
                // A god monster not already hit reacts with shouji2 or shouji3 only when that clip
                // exists.
                if ((m_AiId == AI_ID.MONSTER_GOD) && (m_Char.m_pBaseAttr[3] != (int)CHAR_STATE.HITTED))
                {
	                if ((vHittedActionName == "shouji2") || (vHittedActionName == "shouji3"))
	                {
	                	AnimationState vAnimationState = m_vTransform.animation[vHittedActionName] as AnimationState;
	                	if (vAnimationState != null)
	                	{
	                		i32ResultId = 1;
	                		i32Temp = 1;
	                	}

	                }
	            }

                //采样

                pDamageSample = cCommon.SampleAttack(vChar, pSkillBattleAttr, m_Char, (uint)m_iFrames, fDamageProb);

                //战斗属性计算

                cCharacter.CharAttack(vChar, pSkillBattleAttr, m_Char, m_piBattleEffect, vHittedActionName, viFramesAfterStart, vDeadActionName, i32Temp, fDamageProb);

	            //对采样进行修正

	            if (pDamageSample != null)
	            {
	        	    pDamageSample.m_u32Damage = (uint)m_piBattleEffect[0];
	            }
		
           		// Attackers of config type 1 stop here with no reaction on this role.
           		if (vChar.m_aiRole.m_jsRoleConfig.m_Type == 1)
			{
				return 1;
			}

	            //强制接口
	            if (m_AiCommandGenerator != null)
	            {
	                m_iForeState = 1;
	            }
	            //执行受击动作

	        	if (HittedProcessBase(i32ResultId, vSkillBaseTransform, vHittedActionName, blEnableAudio) == 1)
	        	{
	        		return 1;
	        	}   	
	        }
	    }
	    else if (m_AiId == AI_ID.CHEST)
	    {
		// Chests show no battle effect and step through their break stages.
		m_blBattleEffectEnable = 0;
		if (m_ChestStateNum > 1)
		{
		    m_ChestStateNum--;
		    AnimationSetWrapMode(m_pszChestState[m_ChestStateNum - 1], WrapMode.Once);
		    if (m_ChestStateNum == 1)
		    {
		        // The last stage marks the chest dead and clears it as a role's target.
		        m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] = (int)CHAR_STATE.DEAD;

				//剩下一个移除队列操作
				RemoveDestId(m_vjsSceneControl.m_pRoleArray);
		    }
		    else if (blEnableAudio)
		    {
                m_pacCurrent = m_jsRoleConfig.m_pacHitted01;
                m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameHitted01;
		    }
		    AnimationPlay(m_pszChestState[m_ChestStateNum - 1]);
		}
	    }
		else
	    {
			// Hits inside the invincibility window are ignored: with 90 frames and a daodi hit at
			// frame 100, hits through frame 190 do nothing.
			if (m_iLastHittedFrame + m_iInvincibleFrame >= m_iFrames)
		    {
		        return 0;
		    }


		    // The character's defence rule picks the reaction type and 0 blocks the hit.
		    i32ResultId = cCharacter.CharDefenseEnable(m_Char);
		    if (i32ResultId == 0)
		    {
		        return 0;
		    }
			//不可被打断或正在夺旗时，不播放受击动作
			if ((m_jsRoleConfig.m_blCanBeInterrupt == false)
				|| (IsRobFlag()))
			{
		    		// Roles that cannot be interrupted, or are capturing a flag, take damage
		    		// without a hit animation.
		    		i32ResultId = -1;
			}
		    m_blBattleEffectEnable = 1;

			
		    //抓取

	        if (vSkillCombType == SKILL_COMB_TYPE.CATCH)
	        {
                // A catch records a damage sample in the first free slot, one whose frame is 0,
                // with the role's current HP as damage.
                if (m_Char.m_aiRole.m_pDamageSample != null)
                {
                	cs_c_battle_damage_sample[] vpSample = m_Char.m_aiRole.m_pDamageSample;
                	int i;
                	for (i = 0; i < vpSample.Length; i++)
                	{
                		if (vpSample[i].m_u32Frames == 0)
                		{
                			break;
                		}
                	}
                	if (i < vpSample.Length)
                	{
				vpSample[i].m_u32Frames = (uint)m_iFrames;
				vpSample[i].m_u32AttackMax = 0;
				vpSample[i].m_u32Damage = (uint)m_Char.GetHp();
				vpSample[i].m_u32Distance = 0;
				vpSample[i].m_i32Hp = m_Char.GetHp();
                	}
                }
		// The catch then disables the collider and ties this role to its catcher.
		cCharacter.CharCatch(vChar, m_Char, m_piBattleEffect, vHittedActionName, viFramesAfterStart, vDeadActionName);
		blCatch = true;

		if (m_vCharacterController)
		{
			m_vCharacterController.enabled = false;
		}

		m_aiCatchRole = vChar.m_aiRole;
		m_aiCatchRole.m_aiCatchPos = vChar.m_aiRole.m_vTransform.position;
		vChar.m_aiRole.UpdateCatchPos();
		if (m_AiCommandGenerator != null)
		{
		    m_iForeState = 2;
		}
	        }
	        else
	        {
	            // i32Temp 1 lets the damage step change the action; 0 when no hit animation will
	            // play.
	            i32Temp = 1;
	            if (i32ResultId == -1)
	            {
				    i32Temp = 0;
	            }


                //采样

                pDamageSample = cCommon.SampleAttack(vChar, pSkillBattleAttr, m_Char, (uint)m_iFrames, fDamageProb);
				cCharacter.CharAttack(vChar, pSkillBattleAttr, m_Char, m_piBattleEffect, vHittedActionName, viFramesAfterStart, vDeadActionName, i32Temp, fDamageProb);



	            //对采样进行修正

	            if (pDamageSample != null)
	            {
	        	    pDamageSample.m_u32Damage = (uint)m_piBattleEffect[0];
	            }
		
           		if (vChar.m_aiRole.m_jsRoleConfig.m_Type == 1)
			{
				return 1;
			}

				//强制接口
				if (m_AiCommandGenerator != null)
				{
				    // Raises the forced-hit flag only when a generator exists.
				    m_iForeState = 1;
				}
	        }
	        

			//执行受击动作

		        if (HittedProcessBase(i32ResultId, vSkillBaseTransform, vHittedActionName, blEnableAudio) == 1)
		        {
		        	return 1;
		        }
		}
        //设置死亡值

        if ((m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.DEAD) || (blCatch))
        {
        	//计算死亡数量

              m_i32DeadNum.Set(m_i32DeadNum.Get() + 1);
              // Death or catch counts a death here and a kill for the attacker, plus statistics.
              vChar.m_aiRole.m_i32KillNum.Set(vChar.m_aiRole.m_i32KillNum.Get() + 1);
              if (m_BattleOperate != null)
              {
                    m_BattleOperate.m_u32DeadNum++;
              }
              if (vChar.m_aiRole.m_BattleOperate != null)
              {
                    // Bosses count as boss kills only when the attacker has no next-stage object;
                    // roles are not counted; other kinds count as monster kills.
                    if ((m_AiId == AI_ID.MONSTER_BOSS) || (m_AiId == AI_ID.MONSTER_GOD))
                    {
						if (vChar.m_aiRole.m_NextStageObj == null)
						{
                                			vChar.m_aiRole.m_BattleOperate.m_u32BossDeadCount++;
                            			}
                    }
                    else if ((m_AiId == AI_ID.ROLE_NORMAL)
                              || (m_AiId == AI_ID.ROLE_FRIEND)
                              || (m_AiId == AI_ID.ROLE_ARENA) )
                    {
                            //己方的人不处理
                    }
                    else
                    {
                            vChar.m_aiRole.m_BattleOperate.m_u32MonsterDeadCount++;

                    }
              }

	    	// Normal deaths use the death sounds; catches use the hit sounds when audio is
	    	// enabled.
	    	if (vSkillCombType != SKILL_COMB_TYPE.CATCH)
	    	{
                m_pacCurrent = m_jsRoleConfig.m_pacDead;
                m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameDead;
	        }
	        else if (blEnableAudio)
	        {
	            SetHittedAudio();

	        }
		// Cue playback restarts for the chosen set without restarting the animation.
		m_i32acStep = 0;
		m_i32acMaxStep = 0;
		if (m_pacCurrent != null)
		{
			m_i32acMaxStep = m_pacCurrent.Length;
		}
        }
        else
        {
            if ((vHittedEffectIndex >= 0) && (m_AiId != AI_ID.CHEST))
            {
                // Non-chest roles show a hit effect at most once per 15 frames; a hit inside that
                // window has its shown damage zeroed.
                if (m_iFrames - m_i32LastHittedEffectFrame > 15)
                {
                    m_pHittedEffectArray.PlayEffect(vHittedEffectIndex, m_vTransform.position, m_vTransform.rotation);
                    m_i32LastHittedEffectFrame = m_iFrames;
                }
                else
                {
                    m_piBattleEffect[0] = 0;
                }
            }
        }
        // Every accepted hit counts, and the combo type is kept for the catch and death checks.
        m_iHitted.Set(m_iHitted.Get() + 1);
        
		//技能类型设置

		m_vSkillCombType = vSkillCombType;

		//设置杀手

		if (m_vjsSceneControl.m_csStart.m_PlayerData.m_csFightData.m_blMultiPlayer == 1)
		{
			// In multiplayer the last attacker is kept as the killer.
			m_Killer = vChar.m_aiRole;
		}

	    return 1;
	}
	//判断是否可以被攻击
	private int CanBeAttack()
	{
		// Catching and dead roles cannot be attacked.
		if ((m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] == (int)CHAR_STATE.CATCH)
			|| (m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] == (int)CHAR_STATE.DEAD))
		{
			return 0;
		}
		return 1;
	}

	public void SetDead()
	{
		// Skipped after the battle ended or when HP is already 0.
		if (m_blEnd)
		{
			return;
		}
		if (m_Char.GetHp() == 0)
		{
			return;
		}
		//坐骑下马

		CommandHorseDown(0);
		// Dismounts, forces the dead1 animation name and state, and updates the HP bar.
		m_Char.SetDeadActionName("dead1");
		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] = (int)CHAR_STATE.DEAD;
		UpdateShadowAndMonstHp();
	}
	public void SetVictory()
	{
		// Victory is queued for the next StepProcess; the win sound plays only for the player's
		// own role.
		m_AiInput.m_AiCommandID = AI_COMMAND.VICTORY;
		if (this.m_vTransform.name == Game.PlayerData.m_szRoleName)
		{
			UI.PlaySound("BattleWin");
		}
	}

	public void SetVictoryLevelup()
	{

        //得到特效

        GameObject pObj = csCommon.LoadObject(cs_asset_bundle.m_EffectBundle, "prefabs/effect/", "role_levelup_fx") as GameObject;
        // The level-up effect is created when its prefab loads, and the level-up command is
        // queued.
        if (pObj)
        {
            m_vLevelupEffect = UnityEngine.Object.Instantiate(pObj, m_vTransform.position, m_vTransform.rotation) as GameObject;
            if ((m_vLevelupEffect) && (m_vLevelupEffect.animation))
            {
                m_vLevelupEffect.animation.Play();
            }

        }
        //播放升级动作

		m_AiInput.m_AiCommandID = AI_COMMAND.VICTORY_LEVELUP;
	}
	public void SetVictoryOut()
	{
		// Queues the victory exit.
		m_AiInput.m_AiCommandID = AI_COMMAND.VICTORY_OUT;
	}

	/// <summary>
	/// 复活处理
	/// </summary>
	/// <returns>The resurrection.</returns>
	/// <param name="i32Type">0:位置，1：血量，2：全部.</param>
	/// <param name="vResurrectTransform">Resurrect transform.</param>
	public void SetResurrection(int i32Type, Transform vResurrectTransform)
	{
		// Counts the revive and rebuilds passive and horse passive skills from server data.
		if(m_BattleOperate!=null)
		m_BattleOperate.m_u32ReviveNum++;
		m_Char.PassiveSkillDestory();
		int iPassiveIndex;
		for (iPassiveIndex = 0; iPassiveIndex < m_FightRole.m_i32PassiveSkillNum; iPassiveIndex++)
		{
			m_Char.PassiveSkillAdd(m_FightRole.m_pcsPassiveSkill[iPassiveIndex], m_FightRole.m_pcsPassiveSkillBase[iPassiveIndex], m_iFrames, this);
		}
		for (iPassiveIndex = 0; iPassiveIndex < m_FightRole.m_i32HorseSkillNum; iPassiveIndex++)
		{
			m_Char.PassiveSkillAdd(m_FightRole.m_pcsHorsePassiveSkill[iPassiveIndex], m_FightRole.m_pcsHorsePassiveSkillBase[iPassiveIndex], m_iFrames, this);
		}

		// Type 0 only moves the role to the given transform; other types refill SP and show the
		// revive effect.
		if (i32Type == 0)
		{
			if (vResurrectTransform != null)
			{
				m_vTransform.position = vResurrectTransform.position;
				m_vTransform.rotation = vResurrectTransform.rotation;
			}
		}
		else
		{
			//计算恢复了多少
			
			if (m_BattleOperate != null)
			{
				m_BattleOperate.m_SpBase.m_u32RecoverCount++;
				// Recovered amount is max minus current, taken before the refill.
				m_BattleOperate.m_SpBase.m_u32RecoverTotal += (uint)(m_Char.m_pBattleAttr[2].Get() - m_Char.m_pBattleAttr[5].Get());
	        	}
			m_Char.m_pBattleAttr[5].Set(m_Char.m_pBattleAttr[2].Get());
			SetReviveEffect();
		}
		//恢复站立状态
		m_Char.m_pBaseAttr[3]= (int)CHAR_STATE.IDLE;  
		// Always returns to IDLE and refills MP and HP, with the recovered amounts counted first.
		if (m_BattleOperate != null)
		{
		m_BattleOperate.m_MpBase.m_u32RecoverCount++;
		m_BattleOperate.m_MpBase.m_u32RecoverTotal += (uint)(m_Char.m_pBattleAttr[1].Get() - m_Char.m_pBattleAttr[4].Get());	
	
		m_BattleOperate.m_HpBase.m_u32RecoverCount++;
		m_BattleOperate.m_HpBase.m_u32RecoverTotal += (uint)(m_Char.m_pBattleAttr[0].Get() - m_Char.m_pBattleAttr[3].Get());
		}	
		
		m_Char.m_pBattleAttr[4].Set(m_Char.m_pBattleAttr[1].Get());
		m_Char.SetHp(m_Char.GetMaxHp());
		
		s_SetFashionWeaponActive(false);
		//播放站立动作
		AnimationStop();
		AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Loop);
		m_pacCurrent = null;
		m_pi32acStartFrameCurrent = null;

		AnimationPlay(m_Char.CharGetAnimationString());
        // A role with a horse gets one use back and the horse reset and hidden.
        if (m_aiHorse)
        {
            m_i32HorseNum = 1;
            m_aiHorse.Init(null);
            m_aiHorse.gameObject.SetActive(false);
        }
		// The generator restarts in its default command with the entry already done, in RM_IDLE01.
		m_AiCommandGenerator.Init(m_AiCommandGenerator.m_ID, m_AiCommandGenerator.m_vDefaultAiCommand, true, AI_STATE_MACHINE_ID.RM_IDLE01, null);
	}
	
	private void SetReviveEffect()
	{
		// Any previous revive effect is destroyed before a new one loads.
		if (null != mReviveEffect)
		{
			GameUITool.DestroyImmediate(mReviveEffect);
			mReviveEffect = null;
		}
	
		mReviveEffect = UnityEngine.Object.Instantiate(
			  csCommon.LoadObject(cs_asset_bundle.m_EffectBundle, "prefabs/effect/", "role_revive_fx"),
	        m_vTransform.position, m_vTransform.rotation) as GameObject;
	
		if (null != mReviveEffect && null != mReviveEffect.animation)
		{
			mReviveEffect.animation.Play();
		}		
		
	}

	//无敌帧数设置

    	public void SetGodModFrames(int iFrames)
    	{
        	// Hit immunity is stored on the character as a frame count.
        	m_Char.m_iHittedEnableFrames.Set(iFrames);
    	}

	//时装武器处理

    	private void s_SetFashionWeaponActive(bool vblActive)
    	{
    		// Without a fashion weapon nothing changes; otherwise the fashion weapon and the
    		// normal weapons show opposite to each other.
    		if (m_FashionWeapon == null)
    		{
    			return;
    		}
    		m_FashionWeapon.SetActive(vblActive);
    		m_Weapon.SetActive(!vblActive);
    		if (m_Weapon1)
    		{
    			m_Weapon1.SetActive(!vblActive);
    		}
    		
    	}
	//帧运动

	/// <summary>
	/// Steps the process.
	/// </summary>
	/// <returns>The process.</returns>
	/// <param name="vFrames">V frames.</param>
	/// <param name="pMonsterArray">P monster array.</param>
	/// <param name="pFriendArray">P friend array.</param>
	/// <param name="pChestArray">P chest array.</param>
	public void StepProcess(int vFrames, ArrayList pMonsterArray, ArrayList pFriendArray, ArrayList pChestArray)
	{
		//变更显示的图层

		int i32DisplayState = 0;
		int i32Num = 0;

		int iCastSkillNum = 0;
		// Target lists are stored for the fn* delegates and the commands of this frame.
		m_iFrames = vFrames;
		m_pMonsterArray = pMonsterArray;
		m_pFriendArray = pFriendArray;
		m_pChestArray = pChestArray;
		ArrayList vAiArray;
		if (m_jsRoleConfig.m_Type == 1)
		{
			vAiArray = pFriendArray;
		}
		else
		{
			vAiArray = pMonsterArray;
			// When chests exist, non-friend roles target one merged list of monsters followed by
			// chests.
			if (m_pChestArray != null)
			{
				if (m_pChestArray.Count > 0) 
				{
					int i;
					m_pTempArray.Clear();
					for (i = 0; i < m_pMonsterArray.Count; i++)
					{
						m_pTempArray.Add(m_pMonsterArray[i]);
					}
					for (i = 0; i < m_pChestArray.Count; i++)
					{
						m_pTempArray.Add(m_pChestArray[i]);
					}
					vAiArray = m_pTempArray;
				}
			}
		}

		// Animation advances even for dead roles so death clips play out.
		AnimationStep();

		      //死亡处理

		if ( (m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] == (int)CHAR_STATE.DEAD) || m_blEnd)
		{

			// Dead or finished roles only update the HP bar and release a used-up horse once its
			// release frame passed.
			UpdateShadowAndMonstHp();
			//赶跑坐骑
			if ((m_aiHorse != null) && (m_aiHorse.m_cHorse != null) && (m_i32HorseNum <= 0) && (m_iHorseDestoryFrame < m_iFrames))
			{
				m_aiHorse.UnInit();
			}
			return;
		}

		// Character timers, passives and hit effects advance before any command.
		m_Char.UpdateFrames(m_iFrames);
		//被动技能驱动
		m_Char.PassiveSkillStepProcess(m_iFrames);
		//受击特效

		m_pHittedEffectArray.StepProcess(m_vTransform.position, m_vTransform.rotation);

		//重置战斗效果状态

		m_blBattleEffectCombo = 0;

		//连击计算
		m_blCastSkill = false;
		// The combo resets once its window lapses: with m_iDuration 30 and the last hit at frame
		// 100, it resets at frame 131 and the finished-combo count rises.
		if ((m_iLastAttackFrame + m_iDuration < m_iFrames) && (m_iCombo.Get() > 0))
		{
		    m_iCombo.Set(0);
		    m_iDuration = (int)(dbc.m_Table.GetFightCombDuration((uint)m_iCombo.Get()) * 30 / 1000);
			m_i32AttackCombNum.Set(m_i32AttackCombNum.Get() + 1);
		}

		// Base attribute 2 equal to 4 clears the out-of-SP flag each frame; 5 counts down its stay
		// and queues JUMPOUT when it runs out.
		if (m_Char.m_pBaseAttr[2] == 4)
		{
			m_blOutOfSp = 0;
		}
		else if (m_Char.m_pBaseAttr[2] == 5)
		{
			m_i32FightFrames--;
			if (m_i32FightFrames < 0)
			{
				m_AiInput.m_AiCommandID = AI_COMMAND.JUMPOUT;
			}
		}
		// Roles without a generator, such as chests, stop after the upkeep above. i32DisplayState
		// records whether a new action started and goes to StepProcessMove at the end, so curves
		// restart only then.
		if (m_AiCommandGenerator != null)
		{
		    cAiCommand pAiCommand = m_AiCommandGenerator.Generator(vFrames);
		    if (pAiCommand != null)
		    {
		        switch (pAiCommand.m_AiCommandID)
		        {
		        // Walking only restarts the animation when the state changes; repeated WALK
		        // commands just move the destination.
		        case AI_COMMAND.WALK:
		            m_DestPos = pAiCommand.m_DestPos;
		            if (m_Char.m_pBaseAttr[3] != (int)CHAR_STATE.WALK)
		            {
		            s_SetFashionWeaponActive(false);
		                AnimationStop();
		                m_Char.m_pBaseAttr[3] = (int)CHAR_STATE.WALK;
		                AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Loop);
                        m_pacCurrent = m_jsRoleConfig.m_pacWalk;
                        m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameWalk;
		                AnimationPlay(m_Char.CharGetAnimationString());
		                i32DisplayState = 1;
		            }
		            break;
		        //反向移动

		        case AI_COMMAND.BACKWALK:
		            m_DestPos = pAiCommand.m_DestPos;
		            if (m_Char.m_pBaseAttr[3] != (int)CHAR_STATE.BACKWALK)
		            {
		                AnimationStop();
		                m_Char.m_pBaseAttr[3] = (int)CHAR_STATE.BACKWALK;
		                AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Loop);
                        m_pacCurrent = null;
                        m_pi32acStartFrameCurrent = null;
		                AnimationPlay(m_Char.CharGetAnimationString());
		                i32DisplayState = 1;
		            }
		            break;
		        // Index -1 takes the server-synced aim point as the destination; other indices aim
		        // 50 units ahead and cast, counting skill calls for slots 0 and other slots
		        // separately.
		        case AI_COMMAND.CAST_SKILL:
		            if (pAiCommand.m_Index == -1)
		            {
		                m_TempVector3.x = pAiCommand.m_DestPos.x - m_vTransform.position.x;
		                m_TempVector3.z = pAiCommand.m_DestPos.z - m_vTransform.position.z;
		                m_TempVector3.y = 0;
		                m_TempVector3.Normalize();
		                m_DestPos.x += m_TempVector3.x * 50;
		                m_DestPos.z += m_TempVector3.z * 50;
		                //服务器同步的射击点

		                m_DestPos = pAiCommand.m_DestPos;
		            }
		            else
		            {
		            s_SetFashionWeaponActive(false);
		                m_DestPos = m_vTransform.position;
		                m_DestPos.x += m_vTransform.forward.x * 50;
		                m_DestPos.z += m_vTransform.forward.z * 50;
		                m_blEnablePosNew = 0;
                        m_pacCurrent = null;
                        m_pi32acStartFrameCurrent = null;
                        
                        //记录施放前法力
                        int i32MpBack = m_Char.GetMp();

		                i32DisplayState = CommandCastSkill(pAiCommand.m_Index, vAiArray);
		                if (i32DisplayState != 0)
		                {
		              		if (m_BattleOperate != null)
		              		{
		              				if (pAiCommand.m_Index == 0)
		              				{
		              					m_BattleOperate.m_Skill1Attack.m_u32PlayerAttackCountTotal++;
									cCommon.UpdateSkillCallFrame(m_BattleOperate, 0, (uint)m_iFrames, this, i32MpBack);
		              				}
		              				else
		              				{
		              					m_BattleOperate.m_Skill2Attack.m_u32PlayerAttackCountTotal++;
		              					cCommon.UpdateSkillCallFrame(m_BattleOperate, 1, (uint)m_iFrames, this, i32MpBack);
		              				}
		              		  	}
		                }

		            }
		            break;
                // Weak and weak-out states start once; repeats are ignored.
                case AI_COMMAND.WEAK:   //虚弱
                    if (m_Char.m_pBaseAttr[3] != (int)CHAR_STATE.WEAK)
                    {
					    AnimationStop();
					    m_Char.m_pBaseAttr[3] = (int)CHAR_STATE.WEAK;
					    AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Loop);
					    m_pacCurrent = m_jsRoleConfig.m_pacWeak;
					    m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameWeak;
					    AnimationPlay(m_Char.CharGetAnimationString());
					    i32DisplayState = 1;
                    }
                    break;
                case AI_COMMAND.WEAKOUT:    //虚弱解除
                    if (m_Char.m_pBaseAttr[3] != (int)CHAR_STATE.WEAKOUT)
                    {
					    AnimationStop();
					    m_Char.m_pBaseAttr[3] = (int)CHAR_STATE.WEAKOUT;
					    AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
					    m_pacCurrent = null;
					    m_pi32acStartFrameCurrent = null;
					    AnimationPlay(m_Char.CharGetAnimationString());
					    i32DisplayState = 1;
                    }
                    break;
		        case AI_COMMAND.RUN:
		            m_DestPos = pAiCommand.m_DestPos;
		            m_blEnablePosNew = 0;
		            //转变动作
		            if (m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] != (int)CHAR_STATE.RUN)
		            {
		            s_SetFashionWeaponActive(false);
		                AnimationStop();
		                m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] = (int)CHAR_STATE.RUN;
		                AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Loop);
						// The run sound set is drawn at random among those configured: three when
						// a third exists, two when only a second does.
						int i32Index = 0;
						if (m_jsRoleConfig.m_pacRun3.Length > 0)
						{
							i32Index = m_vjsSceneControl.m_Random.GetRandom(3);
						}
						else if (m_jsRoleConfig.m_pacRun2.Length > 0)
						{
							i32Index = m_vjsSceneControl.m_Random.GetRandom(2);
						}

						if (i32Index == 2)
						{
							m_pacCurrent = m_jsRoleConfig.m_pacRun3;
							m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameRun3;
						}
						else if (i32Index == 1)
						{
							m_pacCurrent = m_jsRoleConfig.m_pacRun2;
							m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameRun2;
						}
						else
						{
                        	m_pacCurrent = m_jsRoleConfig.m_pacRun;
                        	m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameRun;
						}				
                       AnimationPlay(m_Char.CharGetAnimationString());
		                i32DisplayState = 1;
		            }
		            break;
		        case AI_COMMAND.RUNAFTER:
		            m_DestPos = pAiCommand.m_DestPos;
		            m_blEnablePosNew = 0;
		            if (m_Char.m_pBaseAttr[3] != (int)CHAR_STATE.RUNAFTER)
		            {
		                AnimationStop();
		               m_Char.m_pBaseAttr[3] = (int)CHAR_STATE.RUNAFTER;
		                AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
                        m_pacCurrent = m_jsRoleConfig.m_pacRunAfter;
                        m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameRunAfter;
		                AnimationPlay(m_Char.CharGetAnimationString());
		                i32DisplayState = 1;
		            }
		            break;
		        case AI_COMMAND.ATTACK:
		            // Index -1 only stores a new destination for later; other indices start a
		            // normal attack and fire the passive attack event on success.
		            if (pAiCommand.m_Index == -1)
		            {
		                m_DestPosNew = pAiCommand.m_DestPos;
		                m_blEnablePosNew = 1;
		            }
		            else
		            {
		            s_SetFashionWeaponActive(false);
		                m_DestPos = pAiCommand.m_DestPos;
		                i32DisplayState = CommandCastAttack(pAiCommand.m_Index, vAiArray);
		                if (i32DisplayState != 0)
		                {
		                    m_Char.PassiveSkillOnEvent((int)PASSIVE_SKILL_EVENT.ATTACK, m_iFrames);
		               	  if (m_BattleOperate != null)
		              		{
								m_BattleOperate.m_NormalAttack.m_u32PlayerAttackCountTotal++;
		              		}
		                }
		            }
		            break;
		        case AI_COMMAND.SPECIALATTACK:
		            if (pAiCommand.m_Index == -1)
		            {
		                m_DestPosNew = pAiCommand.m_DestPos;
		                m_blEnablePosNew = 1;
		            }
		            else
		            {
		            	// Special attack statistics count only a start, not continued hits.
		            	bool blStartState = false;
		                m_DestPos = pAiCommand.m_DestPos;
		                if (m_Char.m_pBaseAttr[3] != (int)CHAR_STATE.SPECIALATTACK)
		                {
		                	blStartState = true;
		                }
						int i32MpBack = m_Char.GetMp();
		                i32DisplayState = CommandCastSpecialAttack(pAiCommand.m_Index, vAiArray);
		                if ((i32DisplayState != 0) && (m_BattleOperate != null) && blStartState)
		                {
							m_BattleOperate.m_DressSkillAttack.m_u32PlayerAttackCountTotal++;
							cCommon.UpdateSkillCallFrame(m_BattleOperate, 2, (uint)m_iFrames, this, i32MpBack);
						}
		            }
		            break;
		        case AI_COMMAND.HITTED:
		            s_SetFashionWeaponActive(false);
		            i32DisplayState = 1;
		            break;
		        case AI_COMMAND.IDLE:
		            // Leaving the horse state resets the horse weapon skin and hides it.
		            if (m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.HORSE)
		            {
						cCommon.SetRoleHorseWeaponSkin(100, m_vTransform.gameObject);
						if (m_HorseWeapon)
						{
							m_HorseWeapon.SetActive(false);
						}
		            }
		            if (m_Char.m_pBaseAttr[3] != (int)CHAR_STATE.IDLE)
		            {
		            s_SetFashionWeaponActive(false);
		                AnimationStop();
		                m_Char.m_pBaseAttr[3] = (int)CHAR_STATE.IDLE;
		                AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Loop);
                        m_pacCurrent = null;
                        m_pi32acStartFrameCurrent = null;
		                AnimationPlay(m_Char.CharGetAnimationString());
		                i32DisplayState = 1;
		            }
		            break;
		        // Entry always restarts its animation and fires the entry combo when there is one.
		        case AI_COMMAND.INTO:
                		AnimationStop();
                		m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] = (int)CHAR_STATE.INTO;
                		AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
                        m_pacCurrent = null;
                        m_pi32acStartFrameCurrent = null;
                		AnimationPlay(m_Char.CharGetAnimationString());
                        if (m_cIntoCombSystem != null)
                        {
					m_cIntoCombSystem.SkillCombSyetemAttack(vAiArray, 0, m_iFrames);
                	  		}
                		i32DisplayState = 1;

		            break;
		            case AI_COMMAND.JUMPIN:
		            
                        // A first JUMPIN plays the jump-in and fires the horse entry combo;
                        // repeats fire the normal entry combo instead.
                        if (m_Char.m_pBaseAttr[3] != (int)CHAR_STATE.JUMPIN)
                        {
                        s_SetFashionWeaponActive(false);
		                AnimationStop();
		                m_Char.m_pBaseAttr[3] = (int)CHAR_STATE.JUMPIN;
		                AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
                m_pacCurrent = null;
                m_pi32acStartFrameCurrent = null;
		                AnimationPlay(m_Char.CharGetAnimationString());
		                i32DisplayState = 1;
		                
						if (m_cHorseIntoCombSystem != null)
						{
							m_cHorseIntoCombSystem.SkillCombSyetemAttack(vAiArray, 0, m_iFrames);
                		}
                	}
                	else if (m_cIntoCombSystem != null)
                	{
					m_cIntoCombSystem.SkillCombSyetemAttack(vAiArray, 0, m_iFrames);
                	}
		            

		            break;
		        case AI_COMMAND.JUMPOUT:
		            if (m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] != (int)CHAR_STATE.JUMPOUT)
		            {
		                AnimationStop();
		                m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] = (int)CHAR_STATE.JUMPOUT;
		                AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
                        m_pacCurrent = null;
                        m_pi32acStartFrameCurrent = null;
		                AnimationPlay(m_Char.CharGetAnimationString());
		                i32DisplayState = 1;
		              

		            }
		            break;
		        // Each charge also draws a new catch combo for the follow-up catch.
		        case AI_COMMAND.CHARGE:
					s_SetFashionWeaponActive(false);
		            m_DestPos = pAiCommand.m_DestPos;
		            m_blEnablePosNew = 0;
		            i32DisplayState = CommandCastCharge(0);
		            m_i32CatchCombSystemIndex = m_vjsSceneControl.m_Random.GetRandom(m_pcCatchCombSystem.Length);
		            break;
		        case AI_COMMAND.ROLL:
				s_SetFashionWeaponActive(false);
		            m_DestPos = pAiCommand.m_DestPos;
		            m_blEnablePosNew = 0;
		            i32DisplayState = CommandCastRoll(0);
		            break;
		        case AI_COMMAND.CATCH:
		            m_DestPos = pAiCommand.m_DestPos;
		            m_blEnablePosNew = 0;
		            i32DisplayState = CommandCastCatch(pAiCommand.m_Index);
					if ((i32DisplayState != 0) && (m_BattleOperate != null))
					{
						m_BattleOperate.m_u32PlayerCatchCount ++;
					}
		            break;
		        case AI_COMMAND.HORSE_UP:
					s_SetFashionWeaponActive(false);
		            i32DisplayState = CommandHorseUp(0);
					// Endless horse fights mount with no time limit.
					if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS)
					{
						m_Char.m_i32HorseFrames.Set(Int32.MaxValue);
					}
        				m_iHorseUpFrame = m_iFrames;
		            break;
		        case AI_COMMAND.HORSE_IDLE:
		            i32DisplayState = CommandHorseIdle(0);
		            break;
		        case AI_COMMAND.HORSE_DOWN:
		            i32DisplayState = CommandHorseDown(0);
 					// Dismounting in endless horse mode ends the battle for this role.
 					if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS)
                  		  	{
                        			m_blEnd = true;
                  		  	}					
					if ((i32DisplayState != 0) && (m_BattleOperate != null))
					{

						// Ride time is frames since mounting: up at 300 and down at 480 gives 180;
						// a minimum of 0 is treated as unset.
						int i32Time = m_iFrames - m_iHorseUpFrame;
						m_BattleOperate.m_u32RidingTimeTotal += (uint)i32Time;
						if (m_BattleOperate.m_u32RidingTimeMax < i32Time)
						{
							m_BattleOperate.m_u32RidingTimeMax = (uint)i32Time;

						}
						if (m_BattleOperate.m_u32RidingTimeMin == 0)
						{
							m_BattleOperate.m_u32RidingTimeMin = (uint)i32Time;

						}
						else if (m_BattleOperate.m_u32RidingTimeMin > i32Time)
						{
							m_BattleOperate.m_u32RidingTimeMin = (uint)i32Time;
						}
						m_BattleOperate.m_u32RidingDownCount++;
					}
		            break;
		        case AI_COMMAND.HORSE_RUN:
		            m_DestPos = pAiCommand.m_DestPos;
		            m_blEnablePosNew = 0;
		            i32DisplayState = CommandHorseRun(0);
		            break;
		        case AI_COMMAND.HORSE_SKILL:
                    // Faces the command point, then aims 1000 units ahead.
                    m_vTransform.LookAt(pAiCommand.m_DestPos);
					m_DestPos = m_vTransform.position;
                    m_DestPos.x += m_vTransform.forward.x * 1000.0f;
                    m_DestPos.z += m_vTransform.forward.z * 1000.0f;
                    
		            m_blEnablePosNew = 0;
                    m_pacCurrent = null;
                    m_pi32acStartFrameCurrent = null;
		            i32DisplayState = CommandCastHorseSkill(pAiCommand.m_Index, vAiArray);
		            if ((i32DisplayState != 0) && (m_BattleOperate != null))
		            {
						m_BattleOperate.m_HorseAttack.m_u32PlayerAttackCountTotal++;
		            }
		            break;
		        case AI_COMMAND.VICTORY:
		        	s_SetFashionWeaponActive(false);
		        	// Victory forces a dismount first, spending a use and scheduling horse release
		        	// when uses remain.
		        	if (m_blHorse != 0)
				{
		            if (m_i32HorseNum > 0)
		            {
            				m_iHorseDestoryFrame = m_iFrames + 90;
		                	m_i32HorseNum--;
				}
					m_Char.HorseDismount();
					m_aiHorse.HorseDismount(this);
					m_blHorse = m_aiHorse.m_blEnable;
					cCommon.SetRoleHorseWeaponSkin(100, m_vTransform.gameObject);
					if (m_HorseWeapon)
					{
						m_HorseWeapon.SetActive(false);
					}
				}
		            m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] = (int)CHAR_STATE.VICTORY;
		            AnimationStop();
		            AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
                    m_pacCurrent = m_jsRoleConfig.m_pacWin;
                    m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameWin;
		            AnimationPlay(m_Char.CharGetAnimationString());

		            i32DisplayState = 1;
		            break;
		        case AI_COMMAND.VICTORY_IDLE:
		            m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] = (int)CHAR_STATE.VICTORY_IDLE;
		            AnimationStop();
		            AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Loop);
                    m_pacCurrent = null;
                    m_pi32acStartFrameCurrent = null;
		            AnimationPlay(m_Char.CharGetAnimationString());

		            i32DisplayState = 1;
		            break;
		        case AI_COMMAND.VICTORY_LEVELUP:
		            m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] = (int)CHAR_STATE.VICTORY_LEVELUP;
		            AnimationStop();
		            AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
                    m_pacCurrent = m_jsRoleConfig.m_pacWinLevelup;
                    m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameWinLevelup;
		            AnimationPlay(m_Char.CharGetAnimationString());
                    if (m_cLevelupCombSystem != null)
                    {
					m_cLevelupCombSystem.SkillCombSyetemAttack(vAiArray, 0, m_iFrames);
                	}

		            i32DisplayState = 1;
		            break;
		        case AI_COMMAND.VICTORY_OUT:
		            m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] = (int)CHAR_STATE.VICTORY_OUT;
		            AnimationStop();
		            AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
                    m_pacCurrent = m_jsRoleConfig.m_pacWinOut;
                    m_pi32acStartFrameCurrent = m_jsRoleConfig.m_pi32acStartFrameWinOut;
		            AnimationPlay(m_Char.CharGetAnimationString());
		            i32DisplayState = 1;
		            break;
		        case AI_COMMAND.ROB_FLAG:
		            m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE]= (int)CHAR_STATE.ROB_FLAG;
		            
		            AnimationStop();
		            AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Loop);
                    m_pacCurrent = null;
                    m_pi32acStartFrameCurrent = null;
		            AnimationPlay(m_Char.CharGetAnimationString());

		            //更改状态

		            i32DisplayState = 1;
		            break;
		        // Death plays its clip when it exists or baked meshes are used, runs a full move
		        // step and ends the frame.
		        case AI_COMMAND.DEAD:
		        	s_SetFashionWeaponActive(false);
		        	AnimationStop();
		            if ((m_vTransform.animation[m_Char.CharGetAnimationString()] as AnimationState != null)
		            	|| (m_MeshBraker != null))
		            {
		            AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
                    m_pacCurrent = null;
                    m_pi32acStartFrameCurrent = null;

		            AnimationPlay(m_Char.CharGetAnimationString());
		            }

		            StepProcessMove(1, 1);
		            return;
		         }
		    }


			// Catch pull point and delayed destinations are handled after the command.
			UpdateCatchPos();
		    if (m_blEnablePosNew != 0)
		    {
		        // A stored destination applies while running, or during an attack or special
		        // attack whose combo allows a new position.
		        if (m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] == (int)CHAR_STATE.RUN ||
		            (m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] == (int)CHAR_STATE.ATTACK && fnAiAttackNewPosEnable(0) != 0) ||
		            (m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.STATE] == (int)CHAR_STATE.SPECIALATTACK && fnAiSpecialAttackNewPosEnable(0) != 0))
		        {
                    m_vTransform.LookAt(m_DestPosNew);
                    m_DestPos = m_DestPosNew;
                    m_blEnablePosNew = 0;
		        }
		    }

        //释放技能
        if (m_pcSkillCombSystem != null)
        {
            // Skill combos step with the statistics bucket set per slot: slot 0 to the first
            // skill, others to the second.
            for (i32Num = 0; i32Num < m_pcSkillCombSystem.Length; i32Num++)
            {
				if (m_pcSkillCombSystem[i32Num] != null)
				{
					if (m_BattleOperate != null)
					{
						if (i32Num == 0)
						{
							m_BattleAttackBase = m_BattleOperate.m_Skill1Attack;
						}
						else
						{
							m_BattleAttackBase = m_BattleOperate.m_Skill2Attack;
						}
					}
                    iCastSkillNum += m_pcSkillCombSystem[i32Num].SkillCombSyetemStepProcess(vAiArray);
                }
            }
            m_BattleAttackBase = null;
        }


        //释放坐骑技能
        if (m_pcHorseSkillCombSystem != null)
        {
          	  // Horse skills share one statistics bucket.
          	  if (m_BattleOperate != null)
			{
				m_BattleAttackBase = m_BattleOperate.m_HorseAttack;
			}
            
            for (i32Num = 0; i32Num < m_pcHorseSkillCombSystem.Length; i32Num++)
            {
				if (m_pcHorseSkillCombSystem[i32Num] != null)
				{
                    iCastSkillNum += m_pcHorseSkillCombSystem[i32Num].SkillCombSyetemStepProcess(vAiArray);
				}
            }
            m_BattleAttackBase = null;
        }
		//抓人技能

		if (m_pcCatchCombSystem != null)
		{
		    // Catch, entry and level-up combos step every frame; only catch hits add to the combo
		    // count.
		    for (i32Num = 0; i32Num < m_pcCatchCombSystem.Length; i32Num++)
		    {
		        iCastSkillNum += m_pcCatchCombSystem[i32Num].SkillCombSyetemStepProcess(vAiArray);
		    }
		}
		

		//进场、升级技能

		if (m_cIntoCombSystem != null)
		{
			m_cIntoCombSystem.SkillCombSyetemStepProcess(vAiArray);
		}
		if (m_cHorseIntoCombSystem != null)
		{
			m_cHorseIntoCombSystem.SkillCombSyetemStepProcess(vAiArray);
		}
		if (m_cLevelupCombSystem != null)
		{
			m_cLevelupCombSystem.SkillCombSyetemStepProcess(vAiArray);
		}

		//进行技能处理，不支持嵌套施放

		if (m_cAttackCombSystem != null)
		{
			// Normal and special attack combos step with their own statistics buckets.
			if (m_BattleOperate != null)
			{
				m_BattleAttackBase = m_BattleOperate.m_NormalAttack;
			}
			iCastSkillNum += m_cAttackCombSystem.SkillCombSyetemStepProcess(vAiArray);
			m_BattleAttackBase = null;
		}
		if (m_cSpecialAttackCombSystem != null)
		{
			if (m_BattleOperate != null)
			{
				m_BattleAttackBase = m_BattleOperate.m_DressSkillAttack;
			}
			iCastSkillNum += m_cSpecialAttackCombSystem.SkillCombSyetemStepProcess(vAiArray);
			m_BattleAttackBase = null;
		}

		//坐骑进行技能处理
		if ((m_aiHorse != null) && (m_aiHorse.m_cHorse != null))
		{
			//坐骑攻击
			if (m_BattleOperate != null)
			{
				m_BattleAttackBase = m_BattleOperate.m_HorseAttack;		
			}				
			// With a live horse, the horse attack is tried each frame; on success the horse state
			// becomes HORSE_ATTACK and its animation plays once.
			if (m_cHorseAttackCombSystem.SkillCombSyetemAttack(vAiArray, 0, m_iFrames) != 0)
			{
				m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.HORSE_STATE] = (int)CHAR_STATE.HORSE_ATTACK;
				i32DisplayState = 1;
				m_iLastAttackFrame = m_iFrames;
	    			AnimationStop();
				AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Once);
	    			m_pacCurrent = null;
	    			m_pi32acStartFrameCurrent = null;

	    			AnimationPlay(m_Char.CharGetAnimationString());
	    		}
	    		else if (m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.HORSE_STATE] == (int)CHAR_STATE.HORSE_ATTACK)
		    	{
		    		// When the horse attack animation ends, the horse state returns to HORSE_RUN
		    		// with a looping animation.
		    		if (AnimationIsPlaying() == 0)
		    		{
		    			i32DisplayState = 1;
		    			m_Char.m_pBaseAttr[(int)CHAR_ATTR_TYPE.HORSE_STATE] = (int)CHAR_STATE.HORSE_RUN;
						AnimationStop();
						AnimationSetWrapMode(m_Char.CharGetAnimationString(), WrapMode.Loop);
						m_pacCurrent = null;
						m_pi32acStartFrameCurrent = null;

						AnimationPlay(m_Char.CharGetAnimationString());
		    		}
		    	}
			m_aiHorse.StepProcess(this);
		    	// A used-up horse is released once its release frame has passed.
		    	if (m_i32HorseNum <= 0)
		    	{
					if (m_iHorseDestoryFrame < m_iFrames)
					{
						m_aiHorse.UnInit();
					}
				}
		    //发动连击
	        iCastSkillNum += m_cHorseAttackCombSystem.SkillCombSyetemStepProcess(vAiArray);
			m_BattleAttackBase = null;

		}
       
		//判断是否攻击状态中

		if (iCastSkillNum != 0)
		{
			// Hits from all combos add to the combo count, and the window is looked up again for
			// the new count.
			m_iCombo.Set(m_iCombo.Get() + iCastSkillNum);
			m_iDuration = (int)(dbc.m_Table.GetFightCombDuration((uint)m_iCombo.Get()) * 30 / 1000);

			m_blBattleEffectCombo = 1;

			//更新连击时间
			m_iLastAttackFrame = m_iFrames;
	    }

	    //处理位置

        StepProcessMove(i32DisplayState, 1);
		}
    }

}
