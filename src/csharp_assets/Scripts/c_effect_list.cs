using System.Collections;
using UnityEngine;

/// <summary>
/// 一个角色身上的特效：从各特效缓存中取出播放，跟随角色移动，播完移出
/// </summary>
public class c_effect_list
{
	private c_effect_store[] m_pEffectStore;
	private ArrayList m_pEffectArray;

	public void Init(c_effect_store[] pEffectStore)
	{
		m_pEffectStore = pEffectStore;
		m_pEffectArray = new ArrayList();
	}

	public void PlayEffect(int iIndex, Vector3 vPosition, Quaternion vRotation)
	{
		if (m_pEffectStore == null || iIndex < 0 || iIndex >= m_pEffectStore.Length || m_pEffectStore[iIndex] == null)
		{
			return;
		}
		c_effect vEffect = m_pEffectStore[iIndex].Get();
		if (vEffect == null)
		{
			return;
		}
		vEffect.PlayEffect(vPosition, vRotation);
		if (!m_pEffectArray.Contains(vEffect))
		{
			m_pEffectArray.Add(vEffect);
		}
	}

	public void StepProcess(Vector3 vPosition, Quaternion vRotation)
	{
		for (int i = 0; i < m_pEffectArray.Count; i++)
		{
			c_effect vEffect = m_pEffectArray[i] as c_effect;
			if (vEffect.m_vEffectInst != null && vEffect.IsPlay())
			{
				vEffect.MoveEffect(vPosition, vRotation);
				vEffect.StepProcess();
			}
			if (vEffect.m_vEffectInst == null || !vEffect.IsPlay())
			{
				m_pEffectArray.RemoveAt(i);
				i--;
			}
		}
	}

	public void UnInit()
	{
		if (m_pEffectArray == null)
		{
			return;
		}
		for (int i = 0; i < m_pEffectArray.Count; i++)
		{
			c_effect vEffect = m_pEffectArray[i] as c_effect;
			if (vEffect.m_vEffectInst != null)
			{
				vEffect.StopEffect();
			}
		}
		m_pEffectArray.Clear();
		m_pEffectArray = null;
		m_pEffectStore = null;
	}
}
