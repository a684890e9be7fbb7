/*
 * Shows a battle counter as now+1 over target, with both capped at 15 and now+1 never above
 * target.
 */
using UnityEngine;

public class BattleProcess : MonoBehaviour
{
	public GameObject[] games;
	public UILabel m_kProcessLabel;

	public void setProcess(int now, int target)
	{
		if (target > 15)
		{
			target = 15;
		}
		if (now > 15)
		{
			now = 15;
		}

		now++;
		now = now > target ? target : now;
		m_kProcessLabel.text = now + "/" + target;
	}
}
