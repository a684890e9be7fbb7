using UnityEngine;

// 城镇中角色的控制：向目标点移动、骑马、动作、声音、头顶名字
public class js_main_city_role : MonoBehaviour
{
	public Transform		m_NameTransform = null;			// 头顶名字
	public NavMeshAgent		m_NavMeshAgent = null;			// 寻路代理，挂在移动的物体上（骑马时是马）
	public MOVE_STATE		m_State = MOVE_STATE.STOP;		// 移动状态
	public Transform		m_Transform = null;				// 移动的物体：骑马时是马，否则是角色
	public bool				m_blAudio = false;				// 是否播放声音

	private const float		ROTATION_SPEED = 720.0f;		// 转向速度（度/秒）
	private const float		NAME_HEIGHT = 2.5f;				// 名字在角色上方的高度

	private GameObject		m_Horse = null;
	private Transform		m_HorseDummyTransform = null;	// 马背上角色的挂点
	private float			m_fRoleSpeed;
	private float			m_fHorseSpeed;
	private float			m_fSpeed;
	private Vector3			m_DestPos;
	private string			m_szIdleState = "dl-idle";

	public void Init(float fRoleSpeed, float fHorseSpeed, bool blAudio)
	{
		m_fRoleSpeed	= fRoleSpeed;
		m_fHorseSpeed	= fHorseSpeed;
		m_blAudio		= blAudio;
		m_Transform		= transform;
		m_DestPos		= m_Transform.position;
		m_State			= MOVE_STATE.STOP;
		m_fSpeed		= m_fRoleSpeed;
		PlayStateAction();
	}

	public void SetHorse(GameObject vHorse)
	{   //  骑马：马负责移动，角色坐在马背上
		m_Horse			= vHorse;
		m_Transform		= vHorse.transform;
		m_HorseDummyTransform = m_Transform.FindChild("Bip001/Bip001 Pelvis/Bip001 Spine/Dummy001");
		m_DestPos		= m_Transform.position;
		UpdateRider();
		PlayStateAction();
	}

	public void UpdateSpeed()
	{
		if (m_Horse != null)
		{
			m_fSpeed	= m_fHorseSpeed;
		}
		else
		{
			m_fSpeed	= m_fRoleSpeed;
		}

		if (m_NavMeshAgent != null)
		{
			m_NavMeshAgent.speed	= m_fSpeed;
		}
	}

	public void SetDest(Vector3 vDest)
	{
		m_DestPos		= vDest;
		if (m_NavMeshAgent != null)
		{
			m_NavMeshAgent.SetDestination(vDest);
			m_NavMeshAgent.Resume();
		}

		if (m_State != MOVE_STATE.MOVE)
		{
			m_State		= MOVE_STATE.MOVE;
			PlayStateAction();
		}
	}

	public void StopMove()
	{
		m_DestPos		= m_Transform.position;
		if (m_NavMeshAgent != null)
		{
			m_NavMeshAgent.Stop();
		}

		if (m_State != MOVE_STATE.STOP)
		{
			m_State		= MOVE_STATE.STOP;
			m_szIdleState = "dl-idle";
			PlayStateAction();
		}
	}

	// 每帧：向目标点移动，到达后站立
	public void StepProcessMove()
	{
		if (m_State == MOVE_STATE.MOVE)
		{
			float	fStep	= m_fSpeed * Time.deltaTime;
			Vector3	vPos	= m_Transform.position;

			cCommon.RotationToPoint(m_Transform, m_DestPos, ROTATION_SPEED * Time.deltaTime);
			if ((m_DestPos - vPos).sqrMagnitude <= fStep * fStep)
			{
				m_Transform.position	= m_DestPos;
				StopMove();
			}
			else
			{
				m_Transform.position	= Vector3.MoveTowards(vPos, m_DestPos, fStep);
			}
		}

		UpdateRider();
		UpdateAction();
		UpdateAudio();
	}

	// 重新显示后（离开 NPC 对话），恢复当前状态的动作
	public void SetActive()
	{
		m_szIdleState	= "dl-idle";
		UpdateRider();
		PlayStateAction();
	}

	public void UpdateNamePosition()
	{
		if (null == Camera.main || !Camera.main.enabled)
		{
			return;
		}
		if ((null == m_NameTransform) || (null == UI.NameUI))
		{
			return;
		}

		Vector3 vPosWorld = transform.position;
		vPosWorld.y += NAME_HEIGHT;

		Vector2 vPosScreen = Camera.main.WorldToScreenPoint(vPosWorld);
		UI.NameUI.NamePositionUpdate(m_NameTransform, vPosScreen);
	}

	private void UpdateRider()
	{   //  角色跟着马
		if (m_Horse == null)
		{
			return;
		}
		if (m_HorseDummyTransform != null)
		{
			transform.position	= m_HorseDummyTransform.position;
		}
		else
		{
			transform.position	= m_Transform.position;
		}
		transform.rotation	= m_Transform.rotation;
	}

	// 状态改变时播放对应的动作
	private void PlayStateAction()
	{
		if (m_State == MOVE_STATE.MOVE)
		{
			if (m_Horse != null)
			{
				PlayLoop(gameObject, "horse-run");
				PlayLoop(m_Horse, "run");
			}
			else
			{
				PlayLoop(gameObject, "run");
			}
		}
		else
		{
			if (m_Horse != null)
			{
				PlayLoop(gameObject, "horse-idle");
				PlayLoop(m_Horse, "idle");
			}
			else if (gameObject.animation != null)
			{
				gameObject.animation.Play(m_szIdleState);
			}
		}
	}

	// 每帧：步行站立时在 “呼吸idle” 和 “随机的F-idle” 之间切换（其它动作是循环的）
	private void UpdateAction()
	{
		if (m_State == MOVE_STATE.STOP && m_Horse == null && gameObject.animation != null)
		{
			m_szIdleState = cCommon.RoleAnimationSwitch(gameObject, m_szIdleState);
		}
	}

	// 移动时播放脚步声，界面打开（m_blAudio 为 false）或站立时停止
	private void UpdateAudio()
	{
		AudioSource vAudio = m_Transform.audio;
		if (vAudio == null)
		{
			return;
		}

		if (m_blAudio && m_State == MOVE_STATE.MOVE)
		{
			if (!vAudio.isPlaying)
			{
				vAudio.loop = true;
				vAudio.Play();
			}
		}
		else if (vAudio.isPlaying)
		{
			vAudio.Stop();
		}
	}

	private static void PlayLoop(GameObject vObject, string vState)
	{
		Animation vAnimation = vObject.animation;
		if (vAnimation == null)
		{
			return;
		}
		vAnimation[vState].wrapMode = WrapMode.Loop;
		vAnimation.Play(vState);
	}
}
