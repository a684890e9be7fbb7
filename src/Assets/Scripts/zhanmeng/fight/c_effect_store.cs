using UnityEngine;

/// <summary>
/// 同一种特效的缓存：预先创建固定数量的实例，轮流取用
/// </summary>
public class c_effect_store
{
	private c_effect[] m_pEffect;
	private int m_i32Next;

	public void Init(GameObject vEffect, int i32CacheNum, int i32Index)
	{
		m_i32Next = 0;
		if (vEffect == null || i32CacheNum <= 0)
		{
			m_pEffect = new c_effect[0];
			return;
		}
		m_pEffect = new c_effect[i32CacheNum];
		for (int i = 0; i < i32CacheNum; i++)
		{
			m_pEffect[i] = new c_effect();
			m_pEffect[i].Init(vEffect, i32Index, false);
		}
	}

	public c_effect Get()
	{
		if (m_pEffect == null || m_pEffect.Length == 0)
		{
			return null;
		}
		c_effect vEffect = m_pEffect[m_i32Next];
		m_i32Next = (m_i32Next + 1) % m_pEffect.Length;
		return vEffect;
	}

	public void UnInit()
	{
		if (m_pEffect == null)
		{
			return;
		}
		for (int i = 0; i < m_pEffect.Length; i++)
		{
			m_pEffect[i].UnInit();
			m_pEffect[i] = null;
		}
		m_pEffect = null;
	}
}
