using UnityEngine;

// 城镇中 NPC 的控制：站立和对话的动作
public class js_main_city_npc : MonoBehaviour
{
	private NPC_STATE	m_State = NPC_STATE.IDLE;
	private string		m_szAction = "idle";

	public void Init()
	{
		SetState(NPC_STATE.IDLE);
	}

	public void SetState(NPC_STATE vState)
	{
		m_State		= vState;
		switch (vState)
		{
			case NPC_STATE.IDLE:	m_szAction = "idle"; break;
			case NPC_STATE.TALK:	m_szAction = "talk"; break;
		}
		PlayAction();
	}

	// 每帧：对话动作播完后回到站立动作（状态仍是对话），站立动作循环播放
	public void StepProcess()
	{
		Animation vAnimation = gameObject.animation;
		if (vAnimation == null || vAnimation.IsPlaying(m_szAction))
		{
			return;
		}
		if (m_State == NPC_STATE.TALK)
		{
			m_szAction = "idle";
		}
		PlayAction();
	}

	private void PlayAction()
	{
		Animation vAnimation = gameObject.animation;
		if (vAnimation == null)
		{
			return;
		}
		if (m_szAction == "idle")
		{
			vAnimation[m_szAction].wrapMode = WrapMode.Loop;
		}
		else
		{
			vAnimation[m_szAction].wrapMode = WrapMode.Once;
		}
		vAnimation.Play(m_szAction);
	}
}
