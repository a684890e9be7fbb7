/*
 * Runs one skill instance built from a skill prefab: it instantiates the prefab, copies its
 * js_skill_config settings, and in Init builds one csSkillBase per effect, an optional move curve
 * and a frame-padded step table. Callers first ask SkillCanPlay, then SkillPlay; each frame they
 * call StepProcessMove to place the skill object and StepProcess to advance m_iFrames, fire sounds
 * and the QTE effect, and drive every effect, whose hit results are summed. The m_blPlay flag and
 * the m_iFrames counter are shared by all of these, and SkillStop clears play when the last frame
 * passes or an effect asks to stop. UnInit releases the effects and destroys the instance.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class csSkill
{
	//角色移动方式
	int m_iCharMoveType;
	//技能移动方式
	int m_iMoveType;
	//技能是否能设置方向
	int m_blEnableSetDir;
	//技能总计动作帧数
	public int m_iFrameNum;
	//技能释放类型
	int m_iCastType;
	
	//技能判断攻击角度
	float m_fJudgeAngle = 30.0f;
	//技能判断攻击半径
	float m_fJudgeRadius = 4.0f;
	//技能移动步数更改比率
	float m_fMoveStepRatio = 1.0f;
	//每帧移动步数
	float[] m_pfMoveStep;
	//技能旋转时候起效率
	float m_fRotationSpeed = 1.0f;
	
	//每帧击中攻击使能能否判定list
	public int[] m_pblJudgeHittedEnable;
	
	//技能切入空间控制动画
	int m_iFramesInStart;
	//技能空间控制切出动画
	int m_iFramesAfterStart;
	//技能在此帧之后必须等待动作结束才能切换（原多段攻击使用）
	int m_iFramesInterrupt = 65535;
	//技能能和其他技能组合时候的帧数
	public int m_iFrameComb;
	//角色技能动作名字
	public string m_CharActionName;

	//技能特效
	GameObject[] m_pSkillBase;
	//技能特效开始的帧数
	int[] m_piSkillBaseStartFrame;
	//技能特效挂点
	string[] m_pszSkillBaseAttackPointName;
	/// <summary>
	/// Built only for move type 6, one transform per effect, found by name in the whole scene;
	/// while it is null every effect follows m_vTransform instead.
	/// </summary>
	Transform[] m_pSkillBaseAttackPointList;
	
	//技能的qteEffect特效	
	GameObject m_QteEffect;
	//qteEffect特效开始的帧数
	int m_iQteEffectStartFrame;
	
	/// <summary>
	/// Name of a child of the caster transform; when it is found, the skill object is snapped to
	/// that child's pose.
	/// </summary>
	string m_AttackPointNameList;
	
	/// <summary>
	/// Number of alternative sound sets; when above 1, a random pick chooses among m_pacAttack,
	/// m_pacAttack2 and m_pacAttack3.
	/// </summary>
	int m_i32acAttackNum = 1;
	AudioClip[] m_pacAttack;
	AudioClip[] m_pacAttack2;
	AudioClip[] m_pacAttack3;
	/// <summary>
	/// Frame at which each sound step fires, indexed by m_i32acStep; it needs at least as many
	/// entries as m_pacAttack.
	/// </summary>
	int[] m_pi32acStartFrameAttack;

	Transform m_AttackPointTransform;
	c_effect m_cQteEffect;
	int m_i32acStep;//技能攻击音效序列
	int m_i32acMaxStep;//技能攻击音效的最大序列
	
	/// <summary>
	/// Play flag, 0 or 1.
	/// </summary>
	int m_blPlay;
	/// <summary>
	/// Frame counter; reset to 0 on play and raised once per StepProcess call after any start
	/// delay.
	/// </summary>
	int m_iFrames;

	/// <summary>
	/// Holds csSkillBase objects in the same order as m_pSkillBase, m_piSkillBaseStartFrame and
	/// m_pSkillBaseAttackPointList.
	/// </summary>
	ArrayList m_pEffectArray;
	
	csSkillCombSystem m_cSkillCombSystem;
	
	cCurve m_cMoveCurve;
	
	/// <summary>
	/// SkillPlay sets it to 9; StepProcess counts it down and does the real play when it reaches
	/// zero.
	/// </summary>
	int m_iFramesOffset;//在后面新加入的技能播放时候需要控制init到play的一个时间间隙
	
	/// <summary>
	/// Step table with leading zero steps when m_blEnableSetDir is set; otherwise it is the same
	/// array as m_pfMoveStep.
	/// </summary>
	float[] m_pfMoveStepWithOffset;
	int m_iFramesWithOffset;

	/// <summary>
	/// Damage and damage probability handed to every effect; stays null when no skill data is
	/// given.
	/// </summary>
	int[] m_pSkillBattleAttr;
	
	/// <summary>
	/// Target picked in SkillPlayIn for move types 4 and 5; move type 5 keeps following it in
	/// StepProcessMove.
	/// </summary>
	js_ai_role m_Enemy;

	GameObject m_GameObjectInst;
	Transform m_vTransform;
	
	//首尾的创建和销毁函数
	public static csSkill CreateSkillInst(GameObject vSkillObject, cs_skill vcsSkillData, Transform vTransform, csSkillCombSystem vcSkillCombSystem)
	{
		// The prefab copy is placed at the caster's pose; the config component on the copy
		// supplies all settings below.
		csSkill vcSkill = new csSkill();
		
		GameObject vGameObject = cCommon.ObjectInstantiate(vSkillObject,vTransform.position,vTransform.rotation) as GameObject;
		
		js_skill_config vSkillConfig = vGameObject.GetComponent<js_skill_config>();
		
		vcSkill.m_iCharMoveType = vSkillConfig.m_iCharMoveType;
		vcSkill.m_iMoveType = vSkillConfig.m_iMoveType;
		vcSkill.m_blEnableSetDir = vSkillConfig.m_blEnableSetDir;
		vcSkill.m_iFrameNum = vSkillConfig.m_iFrameNum;
		vcSkill.m_iCastType = vSkillConfig.m_iCastType;
		vcSkill.m_fJudgeAngle = vSkillConfig.m_fJudgeAngle;
		vcSkill.m_fJudgeRadius = vSkillConfig.m_fJudgeRadius;
		vcSkill.m_fMoveStepRatio = vSkillConfig.m_fMoveStepRatio;
		// Array fields share the config component's arrays by reference, so changing an element
		// changes the config too.
		vcSkill.m_pfMoveStep = vSkillConfig.m_pfMoveStep;
		vcSkill.m_fRotationSpeed = vSkillConfig.m_fRotationSpeed;
		vcSkill.m_pblJudgeHittedEnable = vSkillConfig.m_pblJudgeHittedEnable;
		vcSkill.m_iFramesInStart = vSkillConfig.m_iFramesInStart;
		vcSkill.m_iFramesAfterStart = vSkillConfig.m_iFramesAfterStart;
		vcSkill.m_iFramesInterrupt = vSkillConfig.m_iFramesInterrupt;
		vcSkill.m_iFrameComb = vSkillConfig.m_iFrameComb;
		vcSkill.m_CharActionName = vSkillConfig.m_CharActionName;
	
		vcSkill.m_pSkillBase = vSkillConfig.m_pSkillBase;
		vcSkill.m_piSkillBaseStartFrame = vSkillConfig.m_piSkillBaseStartFrame;
		vcSkill.m_pszSkillBaseAttackPointName = vSkillConfig.m_pszSkillBaseAttackPointName;
		
		vcSkill.m_QteEffect = vSkillConfig.m_QteEffect;
		vcSkill.m_iQteEffectStartFrame = vSkillConfig.m_iQteEffectStartFrame;
		vcSkill.m_AttackPointNameList = vSkillConfig.m_AttackPointNameList;

		vcSkill.m_i32acAttackNum = vSkillConfig.m_i32acAttackNum;
		vcSkill.m_pacAttack = vSkillConfig.m_pacAttack;
		vcSkill.m_pacAttack2 = vSkillConfig.m_pacAttack2;
		vcSkill.m_pacAttack3 = vSkillConfig.m_pacAttack3;
		vcSkill.m_pi32acStartFrameAttack = vSkillConfig.m_pi32acStartFrameAttack;

		// m_vTransform must be set before Init, because Init moves it to the attack point and uses
		// it as the default effect anchor.
		vcSkill.m_GameObjectInst = vGameObject;
		vcSkill.m_vTransform = vcSkill.m_GameObjectInst.transform;
		vcSkill.Init(vcSkillCombSystem,vcsSkillData,vTransform);
		
		// Kept inactive until SkillPlayIn activates it.
		csCommon.SetGameObjectActive(vcSkill.m_GameObjectInst,false,vTransform);
		
		return vcSkill;
	}
	
	public void UnInit()//首尾的创建和销毁函数
	{
		int i=0;
		
		// Effects are released before the instance is destroyed, and every csSkillBase gets UnInit
		// before the list is handed to DestroyArray.
		if(m_cQteEffect != null)
		{
			m_cQteEffect.UnInit();
			m_cQteEffect = null;
		}
		
		if(m_pEffectArray != null)
		{
			for(i=0;i<m_pEffectArray.Count;++i)
			{
				csSkillBase vcSkillBase = m_pEffectArray[i] as csSkillBase;
				vcSkillBase.UnInit();	
			}
			cCommon.DestroyArray(m_pEffectArray);
			m_pEffectArray = null;
		}
		m_cMoveCurve = null;
		
		if(m_blEnableSetDir != 0)
		{
			m_pfMoveStepWithOffset = null;
		}
		
		if(m_GameObjectInst != null)
		{
			Object.Destroy(m_GameObjectInst);
		}
	}
	
	void Init(csSkillCombSystem vcSkillCombSystem,cs_skill vcsSkillData,Transform vTransform)
	{
		int i=0;
		if(m_iMoveType == 6)
		{
			// One transform per name; because effects index this list by their own position, there
			// must be at least as many names as effects.
			m_pSkillBaseAttackPointList = new Transform[m_pszSkillBaseAttackPointName.Length];

			for(i=0;i<m_pSkillBaseAttackPointList.Length;++i)
			{
				m_pSkillBaseAttackPointList[i] = GameObject.Find(m_pszSkillBaseAttackPointName[i]).transform;
			}
		}

		if((m_AttackPointNameList != null)&&(m_AttackPointNameList.Length > 0))
		{
			m_AttackPointTransform = vTransform.FindChild(m_AttackPointNameList);
		}

		if(m_AttackPointTransform)
		{
			m_vTransform.position = m_AttackPointTransform.position;
			m_vTransform.rotation = m_AttackPointTransform.rotation;
		}
		if(vcsSkillData != null)
		{
			// Built once, so every effect shares the same two-value array.
			m_pSkillBattleAttr = new int[]{vcsSkillData.m_i32Damage,vcsSkillData.m_i32DamageProb};
		}
		m_cSkillCombSystem = vcSkillCombSystem;
		
		m_pEffectArray = new ArrayList();
		for(i=0;i<m_pSkillBase.Length;++i)
		{
			Transform vActionTransform;
			
			if(m_pSkillBaseAttackPointList != null)
			{
				vActionTransform = m_pSkillBaseAttackPointList[i];
			}
			else
			{
				vActionTransform = m_vTransform;
			}
			csSkillBase vcSkillBase = csSkillBase.CreateSkillBaseInst(m_pSkillBase[i],vActionTransform,vcSkillCombSystem,m_pSkillBattleAttr);
			m_pEffectArray.Add(vcSkillBase);
		}
		
		if(m_iCharMoveType != 0)
		{
			m_cMoveCurve	= new cCurve();
		}
		//刷新新加入技能的影响
		if(m_blEnableSetDir != 0)
		{
			// Pads the step table with zero steps. Example: 30 steps over 30 frames gives 9*30/30
			// = 9, and 10 steps over 30 frames gives 3; a result of 0, such as 2 steps over 30
			// frames, is raised to 1.
			int Offset = (int)(9.0f * m_pfMoveStep.Length / m_iFrameNum);
			
			if(Offset == 0)
			{
				Offset = 1;
			}
			
			// The frame count grows by the same padding so the curve spans the delay as well.
			m_iFramesWithOffset = m_iFrameNum + Offset;
			
			m_pfMoveStepWithOffset = new float[m_pfMoveStep.Length + Offset];
			
			for(i=0;i<Offset;++i)
			{
				m_pfMoveStepWithOffset[i] = 0.0f;
			}
			
			for(;i<m_pfMoveStepWithOffset.Length;++i)
			{
				m_pfMoveStepWithOffset[i] = m_pfMoveStep[i - Offset];
			}			
		}
		else
		{
			m_pfMoveStepWithOffset = m_pfMoveStep;
			m_iFramesWithOffset = m_iFrameNum;
		}
		
		if(m_cMoveCurve != null)
		{
			if(m_pfMoveStepWithOffset.Length > 0)
			{
				// Duration is frames divided by 30, so 39 padded frames last 1.3 seconds;
				// m_iFrames is still its default zero on this first call.
				m_cMoveCurve.Start(m_pfMoveStepWithOffset,m_pfMoveStepWithOffset.Length,(float)m_iFramesWithOffset / 30.0f,m_fMoveStepRatio,m_iFramesWithOffset,m_iFrames);
			}
			else
			{
				m_cMoveCurve.Start(0.0f,m_iFrames);
			}
		}
		
		// Reset after the curve start so a new instance begins idle at frame 0.
		m_iFrames = 0;
		m_blPlay = 0;
		
		m_i32acStep = 0;
		// With no primary clip array m_i32acMaxStep stays 0, so StepProcess plays no sounds.
		if(m_pacAttack != null)
			m_i32acMaxStep = m_pacAttack.Length;
		
		if(m_QteEffect)
		{
			m_cQteEffect = new c_effect();

			m_cQteEffect.Init(m_QteEffect,0,false);
		}
	}
	
	/// <summary>
	/// Returns 0 to reject the enemy. Otherwise, for catch combos only, more checks follow; the
	/// final answer comes from the angle and radius test in CastJudgeBase.
	/// </summary>
	int CastJudge(js_ai_role vjsEnemy,Transform vTransform)
	{
		int i32Ret;

		i32Ret = cCharacter.CharDefenseEnable(vjsEnemy.m_Char);

		if(i32Ret == 0)
		{
			return 0;
		}
		else if(m_cSkillCombSystem.m_SkillCombType == SKILL_COMB_TYPE.CATCH)
		{
			if(vjsEnemy.m_Char.m_pBaseAttr[2] == 2)
			{
				if(vjsEnemy.m_vjsSceneControl.m_csStart.m_PlayerData.m_csFightData.m_u32Type != ZM_FIGHT_DATA_TYPE.QIN_GUARD)
				{
					return 0;	
				}
			}

			int i=0;
			// Linear search for this skill's action name; if the loop runs to the end, the enemy
			// cannot be hit by it and is rejected.
			for(i=0;i<vjsEnemy.m_jsRoleConfig.m_HittedNameList.Length;++i)
			{
				if(vjsEnemy.m_jsRoleConfig.m_HittedNameList[i] == m_CharActionName)
				{
					break;
				}
			}
			
			if(i>=vjsEnemy.m_jsRoleConfig.m_HittedNameList.Length)
			{
				return 0;
			}

			if(i32Ret == -1)
			{
				return 0;	
			}
		}
		
		return cCommon.CastJudgeBase(vjsEnemy, vTransform, m_fJudgeAngle, m_fJudgeRadius);
	}
		
	/// <summary>
	/// With vblNeedPlay 0 it only reports whether play is possible; with 1 it also restarts and
	/// positions the skill.
	/// </summary>
	int SkillPlayIn(js_ai_role vjsAiRole,Transform vTransform, ArrayList pMonsterArray,int vblNeedPlay)
	{
		int i=0;
		int vblCanPlay = 0;
		js_ai_role vjsEnemy = null;
		//如果施法是打怪，就先找到怪物的这个方向,如果是放给自己的，当然就需要在本身的位置放了
		if(m_iCastType == 1)
		{
			if(pMonsterArray == null)
			{
				return 0;
			}
			
			int i32MaxBlood = 0;
			int i32Blood = 0;
			int i32MonsterId = -1;
			
			i = 0;
			// For a caster whose role type is 2, the first entry of the list is skipped.
			if(vjsAiRole.m_jsRoleConfig.m_Type == 2)
			{
				i = 1;
			}
	
			for(;i<pMonsterArray.Count;i++)
			{
				js_ai_role vjsAiRoleTemp = pMonsterArray[i] as js_ai_role;
		
				vjsEnemy = vjsAiRoleTemp;
				
				if(m_iMoveType == 5)
				{
					// Move type 5 picks the monster missing the most HP. Because the comparison is
					// strict and starts from 0, unhurt monsters are never chosen and ties keep the
					// earlier one: missing 0, 20, 20 picks the second.
					i32Blood = vjsAiRoleTemp.m_Char.GetMaxHp() - vjsAiRoleTemp.m_Char.GetHp();
					
					if(i32Blood > i32MaxBlood)
					{
						i32MaxBlood = i32Blood;
						i32MonsterId = i;
					}
				}	
				else
				{
					// Other move types take the first monster that passes CastJudge; normal
					// attacks also turn the caster toward it.
					if(CastJudge(vjsAiRoleTemp, vTransform) == 0)
					{
						continue;
					}
				
					if(m_cSkillCombSystem.m_SkillCombType == SKILL_COMB_TYPE.NORMAL_ATTACK)
					{
						vTransform.LookAt(vjsAiRoleTemp.m_HittedTransform);
					}
					
					vblCanPlay = 1;
					break;
				}
			}
	
			if(i32MonsterId != -1)
			{
				vblCanPlay = 1;
				vjsEnemy = pMonsterArray[i32MonsterId] as js_ai_role;
			}
			else if(m_iMoveType == 5)
			{
				vjsEnemy = null;
			}
			
			if(vblCanPlay == 0)
			{
				return 0;
			}
		}
		else
		{
			vblCanPlay = 1;	
		}
		
		if(vblNeedPlay == 0)
		{
			return vblCanPlay;
		}
		
		// Stops any earlier run first so its effects do not keep playing.
		SkillStop();
		
		m_vTransform.position = vTransform.position;
		m_vTransform.rotation = vTransform.rotation;
		
		if((m_iMoveType == 4)
			||(m_iMoveType == 5))
		{
			if(vjsEnemy != null)
			{
				// Move types 4 and 5 start on the target; type 5 then keeps tracking m_Enemy.
				m_vTransform.position = vjsEnemy.m_vTransform.position;
				m_vTransform.rotation = vjsEnemy.m_vTransform.rotation;
				m_Enemy = vjsEnemy;
			}
		}
		
		csCommon.SetGameObjectActive(m_GameObjectInst,true,m_vTransform);
		
		m_iFrames = 0;
		m_blPlay = 1;
		m_i32acStep = 0;

		if(m_cMoveCurve != null)
		{
			// Restarts the curve from frame 0 for this run.
			m_cMoveCurve.Start(m_pfMoveStepWithOffset,m_pfMoveStepWithOffset.Length,(float)m_iFramesWithOffset / 30.0f,m_fMoveStepRatio,m_iFramesWithOffset,m_iFrames);
		}
		return vblCanPlay;
	}
	
	public int SkillCanPlay(js_ai_role vjsAiRole,ArrayList pMonsterArray)
	{
		// Direction-settable skills always report playable; targeting waits until the delayed play
		// in StepProcess.
		if(m_blEnableSetDir != 0)
		{
			return 1;
		}
		
		Transform vTransform = vjsAiRole.m_vTransform;
		return SkillPlayIn(vjsAiRole,vTransform,pMonsterArray,0);
	}
	
	public int SkillPlay(js_ai_role vjsAiRole,ArrayList pMonsterArray)
	{
		// Only arms the 9-frame delay; StepProcess calls SkillPlayIn when it ends and clears play
		// if that fails.
		if(m_blEnableSetDir != 0)
		{
			m_iFramesOffset = 9;
			m_blPlay = 1;
			return 1;
		}
		
		Transform vTransform = vjsAiRole.m_vTransform;
		return SkillPlayIn(vjsAiRole,vTransform,pMonsterArray,1);
	}
	
	public void SkillStop()
	{
		int i=0;
		
		if(m_blPlay == 0)
		{
			return;
		}
		
		for(i=0;i<m_pEffectArray.Count;++i)
		{
			csSkillBase vcSkillBase = m_pEffectArray[i] as csSkillBase;
			vcSkillBase.SkillBaseStop();
		}
		
		if(m_cQteEffect != null)
		{
			m_cQteEffect.StopEffect();
		}
		m_blPlay = 0;
	}
	
	public int SkillIsStop()
	{
		// 1 while idle, 0 while playing.
		return 1 - m_blPlay;	
	}
	
	public int SkillCanInterrupt()
	{
		// Interruptible only before m_iFramesInterrupt; the default 65535 keeps it interruptible
		// in practice.
		if(m_iFrames < m_iFramesInterrupt)
		{
			return 1;
		}
		
		return 0;
	}
	
	public int AttackEnable()
	{
		// Attacks are allowed from m_iFramesAfterStart onward.
		if(m_iFrames >= m_iFramesAfterStart)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}
	
	public int NewPosEnable()
	{
		// A new position is allowed only before m_iFramesInStart.
		if(m_iFrames >= m_iFramesInStart)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}
	
    /// <summary>
    /// Only places the skill object and effects; it does not advance m_iFrames, so call it
    /// alongside StepProcess.
    /// </summary>
    public void StepProcessMove(js_ai_role vjsAiRole)
    {
		if(m_blPlay == 0)
		{
			return;
		}
		
		//如果角色是静止的，技能的位置就在攻击点，或角色本身
		if(m_iCharMoveType == 0)
		{
			if(m_AttackPointTransform)
			{
				m_vTransform.position = m_AttackPointTransform.position;
				m_vTransform.rotation = m_AttackPointTransform.rotation;
			}
			else
			{
				m_vTransform.position = vjsAiRole.m_vTransform.position;
				m_vTransform.rotation = vjsAiRole.m_vTransform.rotation;
			}
			if(m_cQteEffect != null)
			{
				m_cQteEffect.MoveEffect(m_vTransform.position,m_vTransform.rotation);
			}
		}
		else if(m_cMoveCurve != null)
		{
			//如果角色移动我们需要计算
			if(m_iMoveType == 0)//技能直线移动
			{
				// Moves forward by the curve's offset for the current frame, in world space.
				m_vTransform.Translate(m_vTransform.forward * m_cMoveCurve.GetOffset(m_iFrames),Space.World); 
			}
			else if(m_iMoveType == 1)//技能旋转移动
			{
				// Turns about the world up axis by the curve's offset for this frame.
				m_vTransform.Rotate(Vector3.up * m_cMoveCurve.GetOffset(m_iFrames));
			}
			else if(m_iMoveType == 2)//角色移动，技能跟踪移动
			{
			}
			else if(m_iMoveType == 3)//碰撞后等待角色移动
			{
			}
			else if(m_iMoveType == 4)//技能直线，最后走直线
			{
			}
			else if(m_iMoveType == 5)//释放到怪物的头上
			{
				if(m_Enemy != null)
				{
					m_vTransform.position = m_Enemy.m_vTransform.position;
					m_vTransform.rotation = m_Enemy.m_vTransform.rotation;		
				}
			}
			// An attack point, when present, overrides the position set by any move type above.
			if(m_AttackPointTransform)
			{
				m_vTransform.position = m_AttackPointTransform.position;
				m_vTransform.rotation = m_AttackPointTransform.rotation;
			}
			if(m_cQteEffect != null)
			{
				m_cQteEffect.MoveEffect(m_vTransform.position,m_vTransform.rotation);
			}
		}
		
		//在特效中只要需要挂点的是挂点，不挂点的都跟着技能的自身
		for(int i=0;i<m_pEffectArray.Count;++i)
		{
			csSkillBase vcSkillBase = m_pEffectArray[i] as csSkillBase;

			Transform vActionTransform;
			
			if(m_pSkillBaseAttackPointList != null)
			{
				vActionTransform = m_pSkillBaseAttackPointList[i];
			}
			else
			{
				vActionTransform = m_vTransform;
			}

			vcSkillBase.SkillBaseStepProcessMove(vActionTransform);
		}
    }
	
	/// <summary>
	/// Returns the sum of the hit results reported by the effects this frame; during the start
	/// delay and after the end it returns 0.
	/// </summary>
	public int StepProcess(js_ai_role vjsAiRole, ArrayList pMonsterArray)
	{
		int i=0;
		if(m_blPlay == 0)
		{
			return 0;
		}
		
		if(m_iFramesOffset > 0)
		{
			m_iFramesOffset--;
			
			if(m_iFramesOffset == 0)
			{
				if(SkillPlayIn(vjsAiRole,vjsAiRole.m_vTransform,pMonsterArray,1) == 0)
				{
					m_blPlay = 0;
				}
			}
			
			return 0;
		}

		if(m_iFrames == m_iQteEffectStartFrame && m_cQteEffect != null)
		{
			m_cQteEffect.PlayEffect(m_vTransform.position,m_vTransform.rotation);
		}
		// The check is strict, so a skill runs frames 0 through m_iFrameNum, which is m_iFrameNum
		// + 1 steps.
		if(m_iFrames > m_iFrameNum)
		{
			//认为技能已经播放结束
			SkillStop();
			return 0;
		}
		//播放技能声音

		if((m_i32acStep < m_i32acMaxStep)&&(m_iFrames >= m_pi32acStartFrameAttack[m_i32acStep]))
		{
			int ss = 0;
			
			var clip = m_pacAttack;
			
			if(m_i32acAttackNum > 1)
			{
				ss = vjsAiRole.m_vjsSceneControl.m_Random.GetRandom(m_i32acAttackNum);
				// A result of 1 picks the second set and 2 picks the third; any other value keeps
				// the first set.
				switch(ss)
				{
				case 1:
					clip = m_pacAttack2;
					break;
				case 2:
					clip = m_pacAttack3;
					break;
				}
			}
			
			// Guards alternative sets that are shorter than the primary one.
			if(m_i32acStep < clip.Length)
			{
				Audior.PlayOneShot(m_vTransform.audio,clip[m_i32acStep]);
			}
			
			m_i32acStep++;
		}

		if(m_iFrames >= m_iQteEffectStartFrame && m_cQteEffect != null)
		{
			m_cQteEffect.MoveEffect(m_vTransform.position,m_vTransform.rotation);
			m_cQteEffect.StepProcess();
		}
		int i32HitFrame = 0;
		int blNowStop = 0;
		for(i=0;i<m_pEffectArray.Count;++i)
		{
			csSkillBase vcSkillBase = m_pEffectArray[i] as csSkillBase;
			
			Transform vActionTransform;
			
			if(m_pSkillBaseAttackPointList != null)
			{
				vActionTransform = m_pSkillBaseAttackPointList[i];
			}
			else
			{
				vActionTransform = m_vTransform;
			}
			int nBegin = 0;
			// An effect with no start frame entry begins on frame 0.
			if(m_piSkillBaseStartFrame.Length > i)
			{
				nBegin = m_piSkillBaseStartFrame[i];
			}
			if(nBegin == m_iFrames)
			{
				vcSkillBase.SkillBasePlay(vActionTransform,pMonsterArray);
			}
			i32HitFrame += vcSkillBase.SkillBaseStepProcess(pMonsterArray,vjsAiRole.m_Char,vActionTransform, m_CharActionName);
			// Stop requests are ORed and acted on only after every effect has been processed this
			// frame.
			blNowStop |= vcSkillBase.ParentNeedStop();
		}
		if(blNowStop!= 0)
		{
			SkillStop();
		}
		// Still increments after a stop; SkillPlayIn resets it on the next play.
		m_iFrames++;
		
		return i32HitFrame;
    }
	
	/// <summary>
	/// Fills the caller's move and rotation curves for the character; move types 3 to 5 leave them
	/// untouched, and when the skill drives its own curve both are zeroed.
	/// </summary>
	public void SetMoveCurve(cCurve MoveCurve,cCurve RotationCurve,int i32StartFrames)
	{
		//技能不控制角色
		if(m_iCharMoveType == 0)
		{
			if(m_iMoveType == 0)//技能直线移动
			{
				MoveCurve.Start(
					m_pfMoveStepWithOffset,
					m_pfMoveStepWithOffset.Length,
					(float)m_iFramesWithOffset/30.0f,
					m_fMoveStepRatio,
					m_iFramesWithOffset,
					i32StartFrames);
				RotationCurve.Start(0.0f,i32StartFrames);
			}
			else if(m_iMoveType == 1)//技能旋转移动
			{
				MoveCurve.Start(0.0f,i32StartFrames);
				
				RotationCurve.Start(
					m_pfMoveStepWithOffset,
					m_pfMoveStepWithOffset.Length,
					(float)m_iFramesWithOffset/30.0f,
					m_fMoveStepRatio,
					m_iFramesWithOffset,
					i32StartFrames);
			}
			else if(m_iMoveType == 2)//角色移动，技能跟踪移动
			{
				MoveCurve.Start(
					m_pfMoveStepWithOffset,
					m_pfMoveStepWithOffset.Length,
					(float)m_iFramesWithOffset/30.0f,
					m_fMoveStepRatio,
					m_iFramesWithOffset,
					i32StartFrames);
				RotationCurve.Start(m_fRotationSpeed,i32StartFrames);
			}
			else if(m_iMoveType == 3)//碰撞后等待角色移动
			{
			}
			else if(m_iMoveType == 4)//技能直线，最后走直线
			{
			}
			else if(m_iMoveType == 5)//释放到怪物的头上
			{
			}
		}
		else
		{
			//如果角色已经走完了，技能还没完，技能是不控制人的，当然就不用移动了
			MoveCurve.Start(0.0f,i32StartFrames);
			RotationCurve.Start(0.0f,i32StartFrames);
		}
	}
	
	public int SkillEnableControl()
	{
		// Only move type 2 reports that the skill controls movement.
		if(m_iMoveType == 2)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

	public int SkillStartSetDirEnable()
	{
		return m_blEnableSetDir;
	}
	
	public void SkillStartSetDir(Quaternion vRotation)
	{
		// Ignored unless the skill allows its direction to be set.
		if(m_blEnableSetDir != 0)
		{
			m_vTransform.rotation = vRotation;
		}
	}
}
