using UnityEngine;

/// <summary>
/// 探索神印的掉落卷轴: 展开时转出这次搜索得到的金币和经验, 转完后通知探索面板
/// </summary>
public class AreaSearchScroll : MonoBehaviour
{
	private const float RollTime = 1f;

	public UILabel Money;
	public UILabel Exp;

	public Callback callback;

	public void StartRoll()
	{
		Money.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.coins, Game.PlayerData.m_csSearchData.m_i32Money.ToString());
		Exp.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.exp, Game.PlayerData.m_csSearchData.m_i32Exp.ToString());
		Invoke("RollFinish", RollTime);
	}

	private void RollFinish()
	{
		if (callback != null)
		{
			callback();
		}
	}
}
