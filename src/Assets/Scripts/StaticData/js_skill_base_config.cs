using UnityEngine;

//技能基础部件

public class js_skill_base_config : MonoBehaviour
{
	//技能资源信息显示类

	public int 					m_MoveType;					// 0 无移动		1 旋转移动		2 随意移动  3已经移动到目标地点
	/// <summary>
	/// The frame fields here (m_iFrameNum, m_iEffectStartFrame, m_piFramesAfterStart,
	/// m_iRotationEnableAfterFrames) count frames, not seconds.
	/// </summary>
	public int					m_iFrameNum; 				// 技能块总共帧数
	public int					m_iDamageType;					// 0 不伤害 	1圆上所有物体	2方位上任意物体
	public int[]				m_pblJudgeDamageEnable;	

	public float				m_fJudgeAngle;			// 中心有效的方向夹角
	public float				m_fJudgeRadius; 		// 中心有效的方向半径
	
	public int					m_blCatch = 0;				// 抓取控制

	public int					m_blEnableSubObject = 0;	// 啓用子對象, 子对象为另一个技能

	//参考CSReferedDefine.cs SubObject宏
	public int					m_SubObjectSearchType;		// 子对象的搜索类型 0 当前朝向随机  1 最近的敌对目标
	/// <summary>
	/// Prefabs are referenced by name string, so renaming a prefab does not update this list.
	/// </summary>
	public string[]				m_SubObjectName;			// 子对象的预制名字
	
	public float				m_fPullSpeed = 10;		// 指定方向牵引速度
	public float				m_SubObjectMoveSpeed = 6;	// 攻击力转发体的转发速度	
	public float				m_SubObjectRotationSpeed = 1;	// 攻击力转发体的转发速度	
		
	public float				m_fSubObjectSearchRadius = 10;	// 子对象寻找目标半径
	
	public int					m_iRotationEnableAfterFrames = 10;
	public int					m_blSubObjectDestoryAfterHit = 1;							// 子對象碰撞後, 是否刪除
	public float				m_fSubObjectAttackRadius = 1.0f;	// 子对象攻击半径
	
	public GameObject			m_Effect;					// 施放时候的特效
	public int					m_iEffectStartFrame;		// 特效的起始帧时间点
	
	//被击相关的相关参数
	public string[]				m_EnemyActionName;
	public int[]				m_piFramesAfterStart;		// 被击帧起始延迟
	public float				m_fHittedMoveRatio = 1.0f;	// 被击的移动距离比例
	public GameObject			m_EnemyHittedEffect;		// 被击时的特效
	public string[]				m_EnemyDeadName;
	public float				m_fDamageProb = 1.0f;				//对发生效果的目标，伤害的概率，没有配或者为零都是不满足条件
}
