using UnityEngine;

/// <summary>
/// 一个特效实例：播放、跟随移动、按帧推进（动作播完自动停止）、停止、销毁
/// </summary>
public class c_effect
{
	public GameObject m_vEffectInst;	// 特效实例
	public int m_i32Index;				// 所属特效缓存的序号

	private Animation m_Animation;
	private int m_i32Frames;			// 播放了的帧数
	private int m_i32FrameNum;			// 特效动作的帧数，0：不自动停止
	private bool m_blPlay;

	public void Init(GameObject vEffect, int i32Index, bool blActive)
	{
		m_i32Index = i32Index;
		m_vEffectInst = Object.Instantiate(vEffect, Vector3.zero, Quaternion.identity) as GameObject;
		m_Animation = m_vEffectInst.GetComponentInChildren<Animation>();
		m_i32FrameNum = 0;
		if (m_Animation != null && m_Animation.clip != null && m_Animation.wrapMode != WrapMode.Loop)
		{
			m_i32FrameNum = (int)(m_Animation.clip.length * 30);
		}
		m_blPlay = blActive;
		m_vEffectInst.SetActive(blActive);
	}

	public void UnInit()
	{
		if (m_vEffectInst != null)
		{
			Object.Destroy(m_vEffectInst);
			m_vEffectInst = null;
		}
		m_Animation = null;
		m_blPlay = false;
	}

	public void PlayEffect(Vector3 vPosition, Quaternion vRotation)
	{
		//重新激活，让特效从头播放
		m_vEffectInst.SetActive(false);
		MoveEffect(vPosition, vRotation);
		m_vEffectInst.SetActive(true);
		if (m_Animation != null)
		{
			m_Animation.Stop();
			m_Animation.Play();
		}
		m_i32Frames = 0;
		m_blPlay = true;
	}

	public void MoveEffect(Vector3 vPosition, Quaternion vRotation)
	{
		m_vEffectInst.transform.position = vPosition;
		m_vEffectInst.transform.rotation = vRotation;
	}

	public void StepProcess()
	{
		if (!m_blPlay)
		{
			return;
		}
		m_i32Frames++;
		if (m_i32FrameNum > 0 && m_i32Frames >= m_i32FrameNum)
		{
			StopEffect();
		}
	}

	public void StopEffect()
	{
		m_blPlay = false;
		if (m_vEffectInst != null)
		{
			m_vEffectInst.SetActive(false);
		}
	}

	public bool IsPlay()
	{
		return m_blPlay;
	}
}
