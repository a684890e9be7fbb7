using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 烘焙怪物每个动作每帧（30帧/秒）根骨骼 Bip001 相对怪物的平面位置，
/// 用于烘焙成网格的怪物在被抓取时跟随动作移动
/// </summary>
public class cs_Vector2_braker
{
	private Dictionary<string, cs_Vector2[]> m_pVector2List;

	public void Init(GameObject vMonster)
	{
		m_pVector2List = new Dictionary<string, cs_Vector2[]>();

		Transform vRoot = vMonster.transform;
		Transform vBip = vRoot.FindChild("Bip001");
		Animation animation = vMonster.GetComponentInChildren<Animation>();
		if (vBip == null || animation == null)
		{
			return;
		}

		List<string> pClipName = new List<string>();
		foreach (AnimationState animationState in animation)
		{
			pClipName.Add(animationState.name);
		}

		float pTimePerFrame = 1.0f / 30;
		for (int i = 0; i < pClipName.Count; i++)
		{
			AnimationState animationState = animation[pClipName[i]];
			animation.Play(pClipName[i], PlayMode.StopAll);
			animationState.time = 0;

			int NumSnapshots = (int) (animationState.length / pTimePerFrame + 0.5);
			cs_Vector2[] vlst = new cs_Vector2[NumSnapshots];
			for (int t_iTemp = 0; t_iTemp < NumSnapshots; t_iTemp++)
			{
				animation.Sample();

				Vector3 vOffset = vBip.position - vRoot.position;
				vlst[t_iTemp] = new cs_Vector2(
					vOffset.x * vRoot.forward.z - vOffset.z * vRoot.forward.x,
					vOffset.x * vRoot.forward.x + vOffset.z * vRoot.forward.z);

				animationState.time += pTimePerFrame;
				if (animationState.time > animationState.length)
				{
					animationState.time = animationState.length;
				}
			}
			m_pVector2List[pClipName[i]] = vlst;
		}
		animation.Stop();
	}

	public void UnInit()
	{
		if (m_pVector2List != null)
		{
			m_pVector2List.Clear();
			m_pVector2List = null;
		}
	}

	public cs_Vector2[] GetVector2ByName(string vName)
	{
		cs_Vector2[] pRet;
		if (m_pVector2List == null || vName == null || !m_pVector2List.TryGetValue(vName, out pRet))
		{
			return null;
		}
		return pRet;
	}
}
