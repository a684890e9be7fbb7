using UnityEngine;


//战斗后 此段皆为3D部件
//普通技能
public class js_skill_config : MonoBehaviour
{
	//出招限制
	public int					m_iCharMoveType;			// 角色移动时购技能发动类型	，0 中断  1等待上个动作 完成	2 色角色移动刷新技能开关  122 逐渐侦查进入等待  3 累加待机时间
	public int					m_iMoveType;				// 技能移动类型，0 不改变		1 移动到目标位置 	3 按照下一个技能的移动方向，移动到制定的位置
	public int					m_blEnableSetDir;			// 啓用設置方向
	
	public int 					m_iFrameNum; 				// 技能块总共帧数
	public int					m_iCastType;				// 技能的行为类型   0 普通攻击技能  1持续按下技能  2长按蓄力技能
	public float				m_fJudgeAngle = 30;			// 中心有效的方向夹角
	public float				m_fJudgeRadius = 4; 		// 中心有效的方向半径
	
	public float[]				m_pfMoveStep;

	public int[]				m_pblJudgeHittedEnable;	
	
	public float				m_fMoveStepRatio = 1.0f;	// 动作的移动距离的比例。
	
	public float				m_fRotationSpeed = 1.0f;	// 技能旋转速度，单位绝对化

	//技能起始构成
	public int					m_iFramesBeforeStart;		// 起始帧，前摇阶段
	public int					m_iFramesInStart;			// 起始帧，持续阶段 持续阶段可以被中断

	public int					m_iFramesInterrupt	= 65535;				// 持续阶段可以被中断
	
	public int					m_iFramesAfterStart;		// 起始帧，后摇阶段
	public int					m_iFrameComb;				// 技能可以连击的总时间 
	
	public string				m_CharActionName;

	/// <summary>
	/// Entries line up by position with m_piSkillBaseStartFrame and m_pszSkillBaseAttackPointName.
	/// </summary>
	public GameObject[]			m_pSkillBase;				//技能部件
	public int[]				m_piSkillBaseStartFrame;	//技能部件起始时间
	public string[]				m_pszSkillBaseAttackPointName;	//技能伤害计算点,  -1 表示使用模型本身模型原点

	public int					m_i32acAttackNum = 1;
	public AudioClip			m_acAttack;					// 释放技能声

	public GameObject			m_QteEffect;				// QTE特效
	public int					m_iQteEffectStartFrame;		// 起始帧时间点
	
	public string				m_AttackPointNameList;		// 骨骼节点挂载点
	public AudioClip[]			m_pacAttack;				

	//左手通道的音效
	public AudioClip[]			m_pacAttack2;		

	//左手通道的音效
	public AudioClip[]			m_pacAttack3;		
	public int[]				m_pi32acStartFrameAttack;		
}
