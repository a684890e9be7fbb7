/*
 * Connects the battle flow to a csSceneControl it creates, and keeps the inspector settings that
 * controller can read through the reference passed to Init. Awake builds the controller and stores
 * its methods in the shared battle delegate list, Start initializes it with this component, and
 * Update drives it once per frame. Because Awake runs before Start, the delegates are reachable
 * before Init has run.
 */
using UnityEngine;

public class js_scene_control : MonoBehaviour 
{
	
	//临时
	public float					m_fGlobalTimeScale = 1.0f;
	public float					m_HunRotationSpeed = 2.0f;
	public float					m_HunMoveSpeed = 4.0f;
	public float					m_fCameraOffset = -16.0f;		// 摄像机碰撞偏移
	
	//临时
	public int						m_blMesh;
	
	public int						m_i32BossBornFrames;

	public int						m_CallFriend;						// 是否开启支援
	

	public js_collide_config		m_jsCollideConfig;
	public Vector2[]				m_CollideBorder;							// 边界
	
	public Vector3[]				m_CollideList;								// 具体物件
	
	
	
    public string[]					m_pHittedEffectName = new string[] {	"ms_SW", "ms_SiWang", "ms_SJ", 
		       														"SJ_dian", "SJ_huoyan", "shouhu_SJ" , "msE_jiaxie_s" };
	
    /// <summary>
    /// m_pHittedEffectName and this array both start with seven entries; the hun cache counts below
    /// hold two.
    /// </summary>
    public int[]					m_pi32HittedEffectCacheNum = new int[] {10, 10, 40, 5, 5, 5, 1};
	
	public int[]					m_pi32HunEffectCacheNum = new int[] { 20, 20 };
	
	//knock back range
	public float[]							m_pfHittedMoveStepType1;
	public float[]							m_pfHittedMoveStepType2;
	public float[]							m_pfHittedMoveStepType3;
	public float[]							m_pfHittedMoveStepType4;
	public float[]							m_pfHittedMoveStepType5;
	public float[]							m_pfHittedMoveStepType6;
	public float[]							m_pfHittedMoveStepType7;
	public float[]							m_pfHittedMoveStepType8;
	public float[]							m_pfHittedMoveStepType9;
	public float[]							m_pfHittedMoveStepType10;
	//临时
	
	//临时
	public csSceneControl 			m_vSceneControl;
	
	/// <summary>
	/// Each Awake assigns the delegate slots outright, so if a second js_scene_control wakes, the
	/// slots are rebound to its controller and the first one's are dropped. A delegate call that
	/// arrives before Start reaches a controller that has not yet had Init.
	/// </summary>
	void	Awake()
	{ 
		BattleControllerDelegates delegateList = Game.battleControllerData.battleSceneDelegates;
		m_vSceneControl = new csSceneControl();
		delegateList.Pause = new BattleControllerDelegates.BattlePause( m_vSceneControl.Pause );
		delegateList.Resume = new BattleControllerDelegates.BattleResume( m_vSceneControl.Resume );
		delegateList.SetAcceptInputMode = new BattleControllerDelegates.SetSceneAcceptInputMode( m_vSceneControl.SetAcceptInputMode ); 
		
		delegateList.CheckQTE = new BattleControllerDelegates.BattleGuideDelegateCheckQTE( m_vSceneControl.CheckQTE );
		delegateList.GetMonsters = new BattleControllerDelegates.BattleGuideDelegateGetMonsters( m_vSceneControl.FindMonsters );
		delegateList.GetMonstersInRadius = new BattleControllerDelegates.BattleGuideDelegateGetMonsterInRadius( m_vSceneControl.FindMonstersDist );
		delegateList.CheckManaPercent = new BattleControllerDelegates.BattleGuideDelegateCheckManaPercent( m_vSceneControl.ManaPercent );
		delegateList.CheckBossCast = new BattleControllerDelegates.BattleGuideDelegateBossCast( m_vSceneControl.CheckBossCastSkill );
		delegateList.CheckRide = new BattleControllerDelegates.BattleGuideDelegateCheckRide( m_vSceneControl.CheckRide );
		delegateList.ForceDestroyBoss = new BattleControllerDelegates.BattleGuideDelegateForceDestroyBoss( m_vSceneControl.BossForceDestory );
	}
	//临时
	
	// Use this for initialization
	void Start () 
	{
		// 这个对象要放到运行时manager节点下....
		
		m_vSceneControl.Init(this);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Unity calls Start before the first Update, so Init has always run by the time this first
		// executes.
		m_vSceneControl.UpdateProcess();
	}
	
	/// <summary>
	/// Forwards straight to the controller; it does no checks of its own.
	/// </summary>
	void ShowNextMonsterWave()
	{
		m_vSceneControl.ShowNextMonsterWave();
	}
	
	void OnDestroy() 
	{
	}
}
