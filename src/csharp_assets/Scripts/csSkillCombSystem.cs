using System.Collections;
using UnityEngine;

/// <summary>
/// 技能组合（连招）系统：一组按顺序释放的技能段（csSkill）。
/// 当前段到了后摇（AttackEnable）且还在连击时间（m_iFrameComb）内时，再次攻击释放下一段，否则从头开始；
/// 带 QTE 的段需要在 QTE 出现后点击才能接下一段（QTE 攻击）。
/// 释放某段时把它的动作名交给角色，角色按状态播放。
/// </summary>
public class csSkillCombSystem
{
	public js_ai_role m_jsAiRole;
	public SKILL_COMB_TYPE m_SkillCombType;
	public cs_skill[] m_pcsSkillData;		// 服务器的技能数据（可以为 null）
	public int m_iQte;						// 1：本段的 QTE 已点击，可以接 QTE 攻击
	public int m_blQteSkill;				// 1：正在释放 QTE 攻击

	private csSkill[] m_pSkill;				// 各段技能
	private int[] m_piQteStartFrame;		// 各段 QTE 出现的帧，-1：没有 QTE
	private c_effect[] m_pSmoke;			// 各段的烟尘特效
	private Transform m_vTransform;
	private int m_iStep = -1;				// 当前段，-1：没有
	private int m_iStepStartFrame;			// 当前段开始的帧

	public void Init(js_ai_role vjsAiRole, SKILL_COMB_TYPE vSkillCombType, GameObject[] pSkillObject, cs_skill[] pcsSkillData, GameObject[] pSmokeList, Transform vTransform)
	{
		int i;
		m_jsAiRole = vjsAiRole;
		m_SkillCombType = vSkillCombType;
		m_pcsSkillData = pcsSkillData;
		m_vTransform = vTransform;
		m_iStep = -1;
		m_iQte = 0;
		m_blQteSkill = 0;

		int iNum = (pSkillObject == null) ? 0 : pSkillObject.Length;
		m_pSkill = new csSkill[iNum];
		m_piQteStartFrame = new int[iNum];
		for (i = 0; i < iNum; i++)
		{
			m_piQteStartFrame[i] = -1;
			if (pSkillObject[i] == null)
			{
				continue;
			}
			cs_skill vcsSkillData = null;
			if (pcsSkillData != null && i < pcsSkillData.Length)
			{
				vcsSkillData = pcsSkillData[i];
			}
			m_pSkill[i] = csSkill.CreateSkillInst(pSkillObject[i], vcsSkillData, vTransform, this);

			js_skill_config vSkillConfig = pSkillObject[i].GetComponent<js_skill_config>();
			if (vSkillConfig != null && vSkillConfig.m_QteEffect != null)
			{
				m_piQteStartFrame[i] = vSkillConfig.m_iQteEffectStartFrame;
			}
		}

		if (pSmokeList != null)
		{
			m_pSmoke = new c_effect[pSmokeList.Length];
			for (i = 0; i < pSmokeList.Length; i++)
			{
				if (pSmokeList[i] == null)
				{
					continue;
				}
				m_pSmoke[i] = new c_effect();
				m_pSmoke[i].Init(pSmokeList[i], i, false);
			}
		}
	}

	public void UnInit()
	{
		int i;
		if (m_pSkill != null)
		{
			for (i = 0; i < m_pSkill.Length; i++)
			{
				if (m_pSkill[i] != null)
				{
					m_pSkill[i].UnInit();
					m_pSkill[i] = null;
				}
			}
			m_pSkill = null;
		}
		if (m_pSmoke != null)
		{
			for (i = 0; i < m_pSmoke.Length; i++)
			{
				if (m_pSmoke[i] != null)
				{
					m_pSmoke[i].UnInit();
					m_pSmoke[i] = null;
				}
			}
			m_pSmoke = null;
		}
		m_pcsSkillData = null;
		m_jsAiRole = null;
		m_iStep = -1;
	}

	//当前段是否在播放
	private bool IsStepPlay()
	{
		return (m_iStep >= 0) && (m_pSkill[m_iStep] != null) && (m_pSkill[m_iStep].SkillIsStop() == 0);
	}

	//下一次攻击释放的段，-1：现在不能攻击
	private int GetNextStep(int iStartIndex, int iFrames)
	{
		if (m_pSkill == null || m_pSkill.Length == 0)
		{
			return -1;
		}
		if (iStartIndex < 0 || iStartIndex >= m_pSkill.Length)
		{
			iStartIndex = 0;
		}
		if (m_iStep < 0 || m_pSkill[m_iStep] == null)
		{
			return iStartIndex;
		}

		csSkill vSkill = m_pSkill[m_iStep];
		bool blQte = (m_piQteStartFrame[m_iStep] >= 0);
		if (IsStepPlay())
		{
			//前摇、持续阶段不能出下一招，过了中断帧要等动作结束
			if (vSkill.AttackEnable() == 0 || vSkill.SkillCanInterrupt() == 0)
			{
				return -1;
			}
			//带 QTE 的段没点 QTE 不能接下一段
			if (blQte && m_iQte != 1)
			{
				return -1;
			}
		}
		else if (blQte && m_iQte != 1)
		{
			return iStartIndex;
		}

		//连击时间内接下一段，否则从头开始
		if (iFrames - m_iStepStartFrame <= vSkill.m_iFrameComb)
		{
			int iNext = m_iStep + 1;
			if (iNext >= m_pSkill.Length || m_pSkill[iNext] == null)
			{
				iNext = iStartIndex;
			}
			return iNext;
		}
		return iStartIndex;
	}

	/// <summary>
	/// 现在能否攻击（下一段能否释放）：0 不能，1 能
	/// </summary>
	public int SkillCombSyetemCanAttack(ArrayList pMonsterArray, int iIndex, int iFrames)
	{
		if (m_SkillCombType == SKILL_COMB_TYPE.HORSE_ATTACK && cCharacter.CharHorseAttackEnable(m_jsAiRole.m_Char) == 0)
		{
			return 0;
		}
		int iNext = GetNextStep(iIndex, iFrames);
		if (iNext < 0 || m_pSkill[iNext] == null)
		{
			return 0;
		}
		return m_pSkill[iNext].SkillCanPlay(m_jsAiRole, pMonsterArray);
	}

	/// <summary>
	/// 攻击：释放下一段，0 失败，1 成功
	/// </summary>
	public int SkillCombSyetemAttack(ArrayList pMonsterArray, int iIndex, int iFrames)
	{
		if (SkillCombSyetemCanAttack(pMonsterArray, iIndex, iFrames) == 0)
		{
			return 0;
		}
		int iNext = GetNextStep(iIndex, iFrames);
		bool blQteAttack = (m_iStep >= 0) && (m_piQteStartFrame[m_iStep] >= 0) && (m_iQte == 1);

		if (IsStepPlay())
		{
			m_pSkill[m_iStep].SkillStop();
		}

		csSkill vSkill = m_pSkill[iNext];
		if (vSkill.SkillPlay(m_jsAiRole, pMonsterArray) == 0)
		{
			m_iStep = -1;
			return 0;
		}

		m_iStep = iNext;
		m_iStepStartFrame = iFrames;
		m_iQte = 0;
		m_blQteSkill = blQteAttack ? 1 : 0;

		cCharacter vChar = m_jsAiRole.m_Char;
		switch (m_SkillCombType)
		{
		case SKILL_COMB_TYPE.NORMAL_ATTACK:
			vChar.SetAttackActionName(vSkill.m_CharActionName, vSkill.m_pblJudgeHittedEnable);
			break;
		case SKILL_COMB_TYPE.SPECIAL_ATTACK:
			vChar.SetSpecialAttackActionName(vSkill.m_CharActionName, vSkill.m_pblJudgeHittedEnable);
			break;
		case SKILL_COMB_TYPE.CATCH:
			vChar.SetCatchActionName(vSkill.m_CharActionName, vSkill.m_pblJudgeHittedEnable);
			break;
		case SKILL_COMB_TYPE.HORSE_ATTACK:
			vChar.SetHorseAttackActionName(vSkill.m_CharActionName, vSkill.m_pblJudgeHittedEnable);
			break;
		default:
			vChar.SetSkillActionName(vSkill.m_CharActionName, vSkill.m_pblJudgeHittedEnable);
			break;
		}

		if (m_pSmoke != null && iNext < m_pSmoke.Length && m_pSmoke[iNext] != null)
		{
			m_pSmoke[iNext].PlayEffect(m_vTransform.position, m_vTransform.rotation);
		}
		return 1;
	}

	/// <summary>
	/// 停止连招：中断（或本段允许中断时停止）当前段，下次攻击从头开始
	/// </summary>
	public void SkillCombSyetemStop(int blInterrupt = 0)
	{
		if (IsStepPlay())
		{
			if (blInterrupt != 0 || m_pSkill[m_iStep].SkillCanInterrupt() != 0)
			{
				m_pSkill[m_iStep].SkillStop();
			}
		}
		m_iStep = -1;
		m_iQte = 0;
		m_blQteSkill = 0;
	}

	/// <summary>
	/// 推进当前段一帧，返回本帧击中的数量
	/// </summary>
	public int SkillCombSyetemStepProcess(ArrayList pMonsterArray)
	{
		if (m_pSmoke != null)
		{
			for (int i = 0; i < m_pSmoke.Length; i++)
			{
				if (m_pSmoke[i] != null)
				{
					m_pSmoke[i].StepProcess();
				}
			}
		}
		if (!IsStepPlay())
		{
			return 0;
		}
		return m_pSkill[m_iStep].StepProcess(m_jsAiRole, pMonsterArray);
	}

	public void SkillCombSyetemStepProcessMove()
	{
		if (!IsStepPlay())
		{
			return;
		}
		m_pSkill[m_iStep].StepProcessMove(m_jsAiRole);
	}

	/// <summary>
	/// 当前段是否出现了 QTE（还没点击）：1 是
	/// </summary>
	public int SkillCombSyetemEnableQte()
	{
		if (!IsStepPlay() || m_iQte == 1)
		{
			return 0;
		}
		int iQteStartFrame = m_piQteStartFrame[m_iStep];
		if (iQteStartFrame < 0)
		{
			return 0;
		}
		if (m_jsAiRole.m_Char.m_Frames - m_iStepStartFrame < iQteStartFrame)
		{
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// 点击 QTE：出现 QTE 时点击有效
	/// </summary>
	public void SkillCombSyetemQteClick()
	{
		if (SkillCombSyetemEnableQte() == 1)
		{
			m_iQte = 1;
		}
	}

	public string SkillCombSyetemGetCharActionName(int iIndex)
	{
		if (m_pSkill == null || iIndex < 0 || iIndex >= m_pSkill.Length || m_pSkill[iIndex] == null)
		{
			return null;
		}
		return m_pSkill[iIndex].m_CharActionName;
	}

	/// <summary>
	/// 当前段是否还能改变目标位置：1 能
	/// </summary>
	public int SkillCombSyetemNewPosEnable()
	{
		if (!IsStepPlay())
		{
			return 1;
		}
		return m_pSkill[m_iStep].NewPosEnable();
	}

	public void SetMoveCurve(cCurve MoveCurve, cCurve RotationCurve, int i32StartFrames)
	{
		if (m_iStep < 0 || m_pSkill[m_iStep] == null)
		{
			MoveCurve.Start(0.0f, i32StartFrames);
			RotationCurve.Start(0.0f, i32StartFrames);
			return;
		}
		m_pSkill[m_iStep].SetMoveCurve(MoveCurve, RotationCurve, i32StartFrames);
	}

	public int SkillEnableControl()
	{
		if (m_iStep < 0 || m_pSkill[m_iStep] == null)
		{
			return 0;
		}
		return m_pSkill[m_iStep].SkillEnableControl();
	}

	public int SkillStartSetDirEnable()
	{
		if (m_iStep < 0 || m_pSkill[m_iStep] == null)
		{
			return 0;
		}
		return m_pSkill[m_iStep].SkillStartSetDirEnable();
	}
}
