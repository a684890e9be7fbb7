using UnityEngine;

/// <summary>
/// 坐骑：骑乘时出现在角色脚下，跟随角色移动，与骑手播放同名的坐骑动作；
/// m_cHorse.m_pBaseAttr 保存坐骑的状态（[2]：0 站立，1 奔跑，2 上马，3 下马）与奔跑速度（[4]）、转身速度（[5]）
/// </summary>
public class js_ai_horse : MonoBehaviour
{
	private const int HORSE_STATE_IDLE = 0;
	private const int HORSE_STATE_RUN = 1;
	private const int HORSE_STATE_MOUNT = 2;
	private const int HORSE_STATE_DISMOUNT = 3;

	//坐骑皮肤
	public string[]			m_pBoneNormal01NameList;
	public string[]			m_pBoneNormal02NameList;
	public string[]			m_pBoneNormal03NameList;
	public string[]			m_pBoneNormal04NameList;
	public string[]			m_pBoneNormal05NameList;
	public string[]			m_pBoneNormal06NameList;
	public string[]			m_pBoneNormal07NameList;
	public string[]			m_pBoneNormal08NameList;
	public string[]			m_pBoneNormal09NameList;
	public string[]			m_pBoneNormal10NameList;

	public int				m_i32RunSpeed = 10;			// 奔跑速度
	public int				m_i32RotationSpeed = 30;	// 奔跑转身速度

	public cCharacter		m_cHorse;
	public int				m_blEnable;					// 是否在骑乘

	private Vector3			m_DestPos;
	private string			m_szAnimationName;

	public void Init(string vHorseSkinName)
	{
		m_cHorse = new cCharacter();
		m_cHorse.Init();
		m_cHorse.m_pBaseAttr[2] = HORSE_STATE_IDLE;
		m_cHorse.m_pBaseAttr[4] = m_i32RunSpeed;
		m_cHorse.m_pBaseAttr[5] = m_i32RotationSpeed;
		m_blEnable = 0;
		m_szAnimationName = null;
		if (vHorseSkinName != null)
		{
			cCommon.SetHorseSkin(vHorseSkinName, gameObject);
		}
	}

	public void UnInit()
	{
		m_blEnable = 0;
		m_cHorse = null;
		gameObject.SetActive(false);
	}

	public void HorseMount(js_ai_role vjsRole)
	{
		if (m_cHorse == null)
		{
			return;
		}
		gameObject.SetActive(true);
		transform.position = vjsRole.m_vTransform.position;
		transform.rotation = vjsRole.m_vTransform.rotation;
		m_DestPos = vjsRole.m_vTransform.position;
		m_cHorse.m_pBaseAttr[2] = HORSE_STATE_MOUNT;
		m_blEnable = 1;
		PlayAnimation(vjsRole);
	}

	public void HorseDismount(js_ai_role vjsRole)
	{
		if (m_cHorse == null)
		{
			return;
		}
		m_cHorse.m_pBaseAttr[2] = HORSE_STATE_DISMOUNT;
		m_blEnable = 0;
		PlayAnimation(vjsRole);
	}

	/// <summary>
	/// 向目标点移动：坐骑从站立开始奔跑时返回 1；已在奔跑（只更新目标）或正在上下马时返回 0
	/// </summary>
	public int Move(js_ai_role vjsRole, Vector3 vDestPos)
	{
		if (m_cHorse == null || m_blEnable == 0)
		{
			return 0;
		}
		int i32State = m_cHorse.m_pBaseAttr[2];
		if (i32State == HORSE_STATE_MOUNT || i32State == HORSE_STATE_DISMOUNT)
		{
			return 0;
		}
		m_DestPos = vDestPos;
		if (i32State == HORSE_STATE_RUN)
		{
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// 开始奔跑
	/// </summary>
	public void HorseMove()
	{
		if (m_cHorse == null)
		{
			return;
		}
		m_cHorse.m_pBaseAttr[2] = HORSE_STATE_RUN;
	}

	/// <summary>
	/// 每帧：按骑手的坐骑子状态更新坐骑状态，下马完成后收起坐骑，与骑手播放同名动作
	/// </summary>
	public void StepProcess(js_ai_role vjsRole)
	{
		if (m_cHorse == null)
		{
			return;
		}
		cCharacter vChar = vjsRole.m_Char;
		if (vChar.m_pBaseAttr[3] == (int)CHAR_STATE.HORSE)
		{
			switch (vChar.m_pBaseAttr[4])
			{
			case (int)CHAR_STATE.HORSE_IDLE:
			case (int)CHAR_STATE.HORSE_SKILL:
				m_cHorse.m_pBaseAttr[2] = HORSE_STATE_IDLE;
				break;
			case (int)CHAR_STATE.HORSE_RUN:
			case (int)CHAR_STATE.HORSE_ATTACK:
				m_cHorse.m_pBaseAttr[2] = HORSE_STATE_RUN;
				break;
			}
			PlayAnimation(vjsRole);
		}
		else if (m_blEnable == 0 && gameObject.activeSelf)
		{
			//下马完成
			m_cHorse.m_pBaseAttr[2] = HORSE_STATE_IDLE;
			m_szAnimationName = null;
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 坐骑跟随骑手移动
	/// </summary>
	public void StepProcessMove(js_ai_role vjsRole)
	{
		if (m_cHorse == null || !gameObject.activeSelf)
		{
			return;
		}
		transform.position = vjsRole.m_vTransform.position;
		transform.rotation = vjsRole.m_vTransform.rotation;
	}

	private void PlayAnimation(js_ai_role vjsRole)
	{
		string szAnimationName = vjsRole.m_Char.CharGetAnimationString();
		if (szAnimationName == null || szAnimationName == m_szAnimationName)
		{
			return;
		}
		m_szAnimationName = szAnimationName;
		Animation vAnimation = GetComponentInChildren<Animation>();
		if (vAnimation != null && vAnimation[szAnimationName] != null)
		{
			vAnimation.Play(szAnimationName);
		}
	}
}
