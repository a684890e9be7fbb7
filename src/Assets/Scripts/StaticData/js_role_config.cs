/*
 * Holds one role's tuning numbers, prefab and effect references, bone name lists and sound tables,
 * all set in the Unity inspector, and offers Copy to write most of them onto another instance of
 * the same component. Copy works field by field with plain assignment, so arrays and GameObject
 * references end up shared between source and target rather than duplicated. Nothing in the class
 * acts on the values beyond copying them. Fields that Copy does not assign keep whatever the
 * target already held.
 */
using UnityEngine;

/// <summary>
/// As a MonoBehaviour its public fields are serialized by Unity, so the initializers below are only
/// the values a freshly added component starts with; values saved on a prefab or scene object
/// replace them.
/// </summary>
public class js_role_config : MonoBehaviour
{
	//角色类型
	public int 						m_Type;//0 主角外形挂js_control， 其他模版外形挂这个脚本
	
	/// <summary>
	/// Copy carries all seven movement and distance values from here through m_AttackInterval, plus
	/// m_ShadowScale, m_fHpPosY and m_blCanBeInterrupt.
	/// </summary>
	public float					m_fWalkSpeed = 3;		// 行走速度
	public float					m_fRunSpeed = 6;		// 跑动速度
	public float					m_fWalkRotationSpeed = 30;		// 行走旋转速度
	public float					m_fRunRotationSpeed = 30;		// 跑动旋转速度
	public float					m_StopRunDistence = 8;		// 停止奔跑距离
	public float					m_BackOffDistence = 4;		// 撤退距离
	public float					m_AttackInterval = 3;		// 攻击间隔
	/// <summary>
	/// Not assigned in Copy, and neither are the four fields from m_fBossEnhanceHpProb to
	/// m_blBornEffect, so a target keeps its own values for all five.
	/// </summary>
	public string					m_szBornPoint;				// 默认出生位置
	public float					m_ShadowScale = 1;
	public float					m_fHpPosY = 2.0f;
	public bool						m_blCanBeInterrupt = true;
	public float					m_fBossEnhanceHpProb = 0.5f;			// 血量小于此概率，BOOS发出额外特效提醒
	public float					m_fBossEnableCatchedHpProb = 0.5f;		// 血量小于此概率，BOOS才能被扔出去
	public bool						m_blDisappear = true;				// 没有消失时间，角色消失了，但是其他角色动作都不能出
	public bool						m_blBornEffect = true;				// 没有出生特效块，角色出来的时候没有动作，但是可以移动
	 

	//模型，动画等
	public GameObject				m_Mesh;
	public GameObject				m_SkillSetDirEffect;					//指示方向的特效
											
	/// <summary>
	/// Attack prefabs, followed by eight int arrays numbered 1 to 8; Copy hands all nine arrays to
	/// the target by reference.
	/// </summary>
	public GameObject[]				m_pAttackList;
	public int[]					m_pi32Attack1Next;
	public int[]					m_pi32Attack2Next;
	public int[]					m_pi32Attack3Next;
	public int[]					m_pi32Attack4Next;	
	public int[]					m_pi32Attack5Next;
	public int[]					m_pi32Attack6Next;
	public int[]					m_pi32Attack7Next;
	public int[]					m_pi32Attack8Next;

	public int						m_i32SpecialAttackIndex;											// 0表示没有特殊序列 1-10表示第十个特殊序列
	/// <summary>
	/// Ten lists in all, this one and 2 to 10; Copy passes every one of them together with
	/// m_i32SpecialAttackIndex, so the target holds the same index and the same arrays.
	/// </summary>
	public GameObject[]				m_pSpecialAttackList;
	public GameObject[]				m_pSpecialAttack2List;
	public GameObject[]				m_pSpecialAttack3List;
	public GameObject[]				m_pSpecialAttack4List;
	public GameObject[]				m_pSpecialAttack5List;
	public GameObject[]				m_pSpecialAttack6List;
	public GameObject[]				m_pSpecialAttack7List;
	public GameObject[]				m_pSpecialAttack8List;
	public GameObject[]				m_pSpecialAttack9List;
	public GameObject[]				m_pSpecialAttack10List;
	
	public GameObject[]				m_pSmokeList;

	public GameObject[]				m_pSkillList;
	public GameObject[]				m_pCatchList;
	public GameObject[]				m_pLongPressList;

	public GameObject[]				m_pHorseList;
	public GameObject[]				m_pHorseAttackList;
	
	public GameObject[]				m_pIntoList;
	/// <summary>
	/// This list, m_pLevelupList, m_pHorseIntoList and m_pHorseSkillList are not assigned in Copy,
	/// unlike m_pIntoList, so a target keeps its own.
	/// </summary>
	public GameObject[]				m_pFriendIntoList;
	public GameObject[]				m_pLevelupList;
	
	public GameObject[]				m_pHorseIntoList;
	public GameObject[]				m_pHorseSkillList;
	
	
	/// <summary>
	/// Six bone name lists (normal and dead 1 to 5) plus m_pDeadEffectList; Copy shares all seven
	/// with the target.
	/// </summary>
	public string[]					m_pBoneNormalNameList;		//死亡效果挂在哪个节点上
	public string[]					m_pBoneDead1NameList;		//死亡效果挂在哪个节点上
	public string[]					m_pBoneDead2NameList;		//死亡效果挂在哪个节点上
	public string[]					m_pBoneDead3NameList;		//死亡效果挂在哪个节点上
	public string[]					m_pBoneDead4NameList;		//死亡效果挂在哪个节点上
	public string[]					m_pBoneDead5NameList;		//死亡效果挂在哪个节点上
	public GameObject[]				m_pDeadEffectList;					//死亡效果
	
	public string[]					m_HittedNameList;		// 不为空则复制名字
	public int[]					m_pfHittedMoveStepIndex;
	public float					m_fHittedMoveStepRatio;				// 复制后的移动距离
	public float[]					m_pfMountHorseMoveStep;
	public float[]					m_pfDismountHorseMoveStep;

	public int						m_BoneWeaponIndex;											// 0表示没有替换武器
	/// <summary>
	/// Copy passes m_BoneWeaponIndex with all five weapon lists, m_BoneDressIndex with all five
	/// dress lists, and the horse weapon index with its single list.
	/// </summary>
	public string[]					m_pBoneWeapon01NameList;		// 武器骨骼名字1
	public string[]					m_pBoneWeapon02NameList;		// 武器骨骼名字2
	public string[]					m_pBoneWeapon03NameList;		// 武器骨骼名字3
	public string[]					m_pBoneWeapon04NameList;		// 武器骨骼名字4
	public string[]					m_pBoneWeapon05NameList;		// 武器骨骼名字5
	
	public int						m_BoneDressIndex;											// 0表示没有替换武器
	public string[]					m_pBoneDress01NameList;		// 护甲骨骼名字1
	public string[]					m_pBoneDress02NameList;		// 护甲骨骼名字2
	public string[]					m_pBoneDress03NameList;		// 护甲骨骼名字3
	public string[]					m_pBoneDress04NameList;		// 护甲骨骼名字4
	public string[]					m_pBoneDress05NameList;		// 护甲骨骼名字5
	
	public int						m_BoneWeaponHorseIndex;										// 0表示没有替换武器
	public string[]					m_pBoneWeaponHorse01NameList;		// 骑马武器骨骼名字

	// 攻击碰撞识别相关字段
	public string[]					m_pHittedPointNameList;						// 碰撞点名称
	public string[]					m_pCollidePointNameList;						// 碰撞点名称
	
	public float[]					m_fCollideRadius; 								// 碰撞点半径，-1表示身体其他地方

	//右手通道的音效
	//普通部分
	public AudioClip[]				m_pacRun;
	public int[]					m_pi32acStartFrameRun;
	//时间用完之后
	public AudioClip[]				m_pacRun2;
	public int[]					m_pi32acStartFrameRun2;
	
	

	//攻击的时候的音效
	public AudioClip[]				m_pacRun3;
	public int[]					m_pi32acStartFrameRun3;

	//死亡之后的音效
	public AudioClip[]				m_pacRunAfter;
	public int[]					m_pi32acStartFrameRunAfter;

	//右手通道的音效
	//死亡
	public AudioClip[]				m_pacDead;
	public int[]					m_pi32acStartFrameDead;

	//受击之后的反应声音
	//硬抗
	public AudioClip[]				m_pacHitted01;
	public int[]					m_pi32acStartFrameHitted01;
	//走路
	public AudioClip[]				m_pacHitted02;
	public int[]					m_pi32acStartFrameHitted02;
	//火mo攻击
	public AudioClip[]				m_pacHitted03;
	public int[]					m_pi32acStartFrameHitted03;
	//冰冻攻击
	public AudioClip[]				m_pacHitted04;
	public int[]					m_pi32acStartFrameHitted04;
	//冰冻攻击
	public AudioClip[]				m_pacHitted05;
	public int[]					m_pi32acStartFrameHitted05;
	//投掷道具
	public AudioClip[]				m_pacHitted06;
	public int[]					m_pi32acStartFrameHitted06;
	//左手通道的音效
	
	//走路
	public AudioClip[]				m_pacWalk;
	public int[]					m_pi32acStartFrameWalk;


	//技能准备的声音
	//角色自己关联技能的音效
	public AudioClip[]				m_pacWeak;
	public int[]					m_pi32acStartFrameWeak;


	//闪躲的声音
	//复制角色关联技能的音效
	public AudioClip[]				m_pacRoll;
	public int[]					m_pi32acStartFrameRoll;


	//胜利
	public AudioClip[]				m_pacWin;
	public int[]					m_pi32acStartFrameWin;

	//胜利升级
	public AudioClip[]				m_pacWinLevelup;
	public int[]					m_pi32acStartFrameWinLevelup;

	//胜利出现
	public AudioClip[]				m_pacWinOut;
	public int[]					m_pi32acStartFrameWinOut;

	//被扔出去
	public AudioClip[]				m_pacHitted20;
	public int[]					m_pi32acStartFrameHitted20;		
	
	/// <summary>
	/// Each instance gets its own ten-entry array from these initializers unless serialized data
	/// replaces it; the three tables start with equal contents but are separate arrays until Copy
	/// points the target's fields at the source's, after which element edits show on both roles.
	/// </summary>
	public float[]		m_fRoleRollMoveStep = new float[]{ 0.0f, 0.5f, 1.3f, 2.1f, 2.9f, 3.7f, 4.5f, 5.0f, 5.5f, 6.0f };
	public float[]		m_fRoleChargeMoveStep = new float[]{ 0.0f, 0.5f, 1.3f, 2.1f, 2.9f, 3.7f, 4.5f, 5.0f, 5.5f, 6.0f };
	public float[]		m_fRoleRunAfterMoveStep = new float[]{ 0.0f, 0.5f, 1.3f, 2.1f, 2.9f, 3.7f, 4.5f, 5.0f, 5.5f, 6.0f };
		
	/// <summary>
	/// Writes this component's values into vjsRoleConfig, so data flows from this to the argument,
	/// never the reverse. A null argument throws NullReferenceException at the first assignment,
	/// before anything is written, and passing this itself changes nothing.
	/// </summary>
	public void Copy( js_role_config vjsRoleConfig )
	{
		vjsRoleConfig.m_Type = m_Type;
		
		vjsRoleConfig.m_fWalkSpeed = m_fWalkSpeed;		
		vjsRoleConfig.m_fRunSpeed = m_fRunSpeed;		
		vjsRoleConfig.m_fWalkRotationSpeed = m_fWalkRotationSpeed;		
		vjsRoleConfig.m_fRunRotationSpeed = m_fRunRotationSpeed;		
		vjsRoleConfig.m_StopRunDistence = m_StopRunDistence;		
		vjsRoleConfig.m_BackOffDistence = m_BackOffDistence;		
		vjsRoleConfig.m_AttackInterval = m_AttackInterval;		
		vjsRoleConfig.m_ShadowScale = m_ShadowScale;
		
		vjsRoleConfig.m_fHpPosY = m_fHpPosY;			
		vjsRoleConfig.m_blCanBeInterrupt = m_blCanBeInterrupt;
		
		// Both are object references, so the two roles now point at the same GameObjects; nothing
		// is instantiated here.
		vjsRoleConfig.m_Mesh = m_Mesh;
		vjsRoleConfig.m_SkillSetDirEffect = m_SkillSetDirEffect;
		
		// Arrays are assigned, not cloned: from here on source and target share each array, and
		// resizing or replacing one later needs a new array to keep them apart.
		vjsRoleConfig.m_pAttackList = m_pAttackList;
		vjsRoleConfig.m_pi32Attack1Next = m_pi32Attack1Next;
		vjsRoleConfig.m_pi32Attack2Next = m_pi32Attack2Next;
		vjsRoleConfig.m_pi32Attack3Next = m_pi32Attack3Next;
		vjsRoleConfig.m_pi32Attack4Next = m_pi32Attack4Next;
		vjsRoleConfig.m_pi32Attack5Next = m_pi32Attack5Next;
		vjsRoleConfig.m_pi32Attack6Next = m_pi32Attack6Next;
		vjsRoleConfig.m_pi32Attack7Next = m_pi32Attack7Next;
		vjsRoleConfig.m_pi32Attack8Next = m_pi32Attack8Next;
		
		vjsRoleConfig.m_i32SpecialAttackIndex = m_i32SpecialAttackIndex;
		vjsRoleConfig.m_pSpecialAttackList = m_pSpecialAttackList;
		vjsRoleConfig.m_pSpecialAttack2List = m_pSpecialAttack2List;
		vjsRoleConfig.m_pSpecialAttack3List = m_pSpecialAttack3List;
		vjsRoleConfig.m_pSpecialAttack4List = m_pSpecialAttack4List;
		vjsRoleConfig.m_pSpecialAttack5List = m_pSpecialAttack5List;
		vjsRoleConfig.m_pSpecialAttack6List = m_pSpecialAttack6List;
		vjsRoleConfig.m_pSpecialAttack7List = m_pSpecialAttack7List;
		vjsRoleConfig.m_pSpecialAttack8List = m_pSpecialAttack8List;
		vjsRoleConfig.m_pSpecialAttack9List = m_pSpecialAttack9List;
		vjsRoleConfig.m_pSpecialAttack10List = m_pSpecialAttack10List;
		
		vjsRoleConfig.m_pSmokeList = m_pSmokeList;
		
		vjsRoleConfig.m_pSkillList = m_pSkillList;
		vjsRoleConfig.m_pCatchList = m_pCatchList;
		vjsRoleConfig.m_pLongPressList = m_pLongPressList;
		
		vjsRoleConfig.m_pHorseList = m_pHorseList;
		vjsRoleConfig.m_pHorseAttackList = m_pHorseAttackList;
		
		vjsRoleConfig.m_pIntoList = m_pIntoList;
		
		vjsRoleConfig.m_pBoneNormalNameList = m_pBoneNormalNameList;
		vjsRoleConfig.m_pBoneDead1NameList = m_pBoneDead1NameList;
		vjsRoleConfig.m_pBoneDead2NameList = m_pBoneDead2NameList;
		vjsRoleConfig.m_pBoneDead3NameList = m_pBoneDead3NameList;
		vjsRoleConfig.m_pBoneDead4NameList = m_pBoneDead4NameList;
		vjsRoleConfig.m_pBoneDead5NameList = m_pBoneDead5NameList;
		vjsRoleConfig.m_pDeadEffectList = m_pDeadEffectList;
		
		vjsRoleConfig.m_HittedNameList = m_HittedNameList;
		vjsRoleConfig.m_pfHittedMoveStepIndex = m_pfHittedMoveStepIndex;
		vjsRoleConfig.m_fHittedMoveStepRatio = m_fHittedMoveStepRatio;
		vjsRoleConfig.m_pfMountHorseMoveStep = m_pfMountHorseMoveStep;
		vjsRoleConfig.m_pfDismountHorseMoveStep = m_pfDismountHorseMoveStep;
		
		vjsRoleConfig.m_BoneWeaponIndex = m_BoneWeaponIndex;
		vjsRoleConfig.m_pBoneWeapon01NameList = m_pBoneWeapon01NameList;
		vjsRoleConfig.m_pBoneWeapon02NameList = m_pBoneWeapon02NameList;
		vjsRoleConfig.m_pBoneWeapon03NameList = m_pBoneWeapon03NameList;
		vjsRoleConfig.m_pBoneWeapon04NameList = m_pBoneWeapon04NameList;
		vjsRoleConfig.m_pBoneWeapon05NameList = m_pBoneWeapon05NameList;
		
		vjsRoleConfig.m_BoneDressIndex = m_BoneDressIndex;
		vjsRoleConfig.m_pBoneDress01NameList = m_pBoneDress01NameList;
		vjsRoleConfig.m_pBoneDress02NameList = m_pBoneDress02NameList;
		vjsRoleConfig.m_pBoneDress03NameList = m_pBoneDress03NameList;
		vjsRoleConfig.m_pBoneDress04NameList = m_pBoneDress04NameList;
		vjsRoleConfig.m_pBoneDress05NameList = m_pBoneDress05NameList;
		
		vjsRoleConfig.m_BoneWeaponHorseIndex = m_BoneWeaponHorseIndex;
		vjsRoleConfig.m_pBoneWeaponHorse01NameList = m_pBoneWeaponHorse01NameList;
		
		vjsRoleConfig.m_pHittedPointNameList = m_pHittedPointNameList;
		vjsRoleConfig.m_pCollidePointNameList = m_pCollidePointNameList;
		vjsRoleConfig.m_fCollideRadius = m_fCollideRadius;
		
		// These overwrite the target's own initialized move-step tables with the source's arrays.
		vjsRoleConfig.m_fRoleRollMoveStep = m_fRoleRollMoveStep;
		vjsRoleConfig.m_fRoleChargeMoveStep = m_fRoleChargeMoveStep;
		vjsRoleConfig.m_fRoleRunAfterMoveStep = m_fRoleRunAfterMoveStep;
		
		

		vjsRoleConfig.m_pacRun = m_pacRun;	
		vjsRoleConfig.m_pi32acStartFrameRun = m_pi32acStartFrameRun;	
		vjsRoleConfig.m_pacRun2 = m_pacRun2;	
		vjsRoleConfig.m_pi32acStartFrameRun2 = m_pi32acStartFrameRun2;	
		vjsRoleConfig.m_pacRun3 = m_pacRun3;	
		vjsRoleConfig.m_pi32acStartFrameRun3 = m_pi32acStartFrameRun3;	
		

		vjsRoleConfig.m_pacRunAfter = m_pacRunAfter;	
		vjsRoleConfig.m_pi32acStartFrameRunAfter = m_pi32acStartFrameRunAfter;

		vjsRoleConfig.m_pacDead = m_pacDead;	
		vjsRoleConfig.m_pi32acStartFrameDead = m_pi32acStartFrameDead;
		
		//受击之后的反应声音
		//硬抗
		vjsRoleConfig.m_pacHitted01 = m_pacHitted01;	
		vjsRoleConfig.m_pi32acStartFrameHitted01 = m_pi32acStartFrameHitted01;
		//走路
		vjsRoleConfig.m_pacHitted02 = m_pacHitted02;	
		vjsRoleConfig.m_pi32acStartFrameHitted02 = m_pi32acStartFrameHitted02;
		//火mo
		vjsRoleConfig.m_pacHitted03 = m_pacHitted03;	
		vjsRoleConfig.m_pi32acStartFrameHitted03 = m_pi32acStartFrameHitted03;
		//被冻住
		vjsRoleConfig.m_pacHitted04 = m_pacHitted04;	
		vjsRoleConfig.m_pi32acStartFrameHitted04 = m_pi32acStartFrameHitted04;
		//投掷道具
		vjsRoleConfig.m_pacHitted05 = m_pacHitted05;	
		vjsRoleConfig.m_pi32acStartFrameHitted05 = m_pi32acStartFrameHitted05;

		
		//走路
		vjsRoleConfig.m_pacWalk = m_pacWalk;	
		vjsRoleConfig.m_pi32acStartFrameWalk = m_pi32acStartFrameWalk;

		vjsRoleConfig.m_pacWeak = m_pacWeak;	
		vjsRoleConfig.m_pi32acStartFrameWeak = m_pi32acStartFrameWeak;


		//闪躲的声音
		//复制角色关联技能的音效
		vjsRoleConfig.m_pacRoll = m_pacRoll;	
		vjsRoleConfig.m_pi32acStartFrameRoll = m_pi32acStartFrameRoll;

		vjsRoleConfig.m_pacWin = m_pacWin;	
		vjsRoleConfig.m_pi32acStartFrameWin = m_pi32acStartFrameWin;
		vjsRoleConfig.m_pacWinLevelup = m_pacWinLevelup;	
		vjsRoleConfig.m_pi32acStartFrameWinLevelup = m_pi32acStartFrameWinLevelup;
		vjsRoleConfig.m_pacWinOut = m_pacWinOut;	
		vjsRoleConfig.m_pi32acStartFrameWinOut = m_pi32acStartFrameWinOut;


		//最后出来
		//被扔出去
		vjsRoleConfig.m_pacHitted20 = m_pacHitted20;	
		vjsRoleConfig.m_pi32acStartFrameHitted20 = m_pi32acStartFrameHitted20;
	}
	
}
