using UnityEngine;

/// <summary>
/// 排行榜的一行: 名次, 名字和该榜的数值(等级/战力/竞技场名次); 点击时把行名(名次序号)交给排行榜面板
/// </summary>
public class RankBar : MonoBehaviour
{
	public UILabel textRank;
	public UILabel textName;
	public UILabel textValue;

	private Callback<string> m_dSelect;

	public void Create(ZM_RANKING_TYPE rankType, cs_ranking_info_base rankInfo, Callback<string> select)
	{
		m_dSelect = select;
		textRank.text = rankInfo.m_i32Rank.ToString();
		textName.text = rankInfo.m_szName;
		switch (rankType)
		{
			case ZM_RANKING_TYPE.ROLE_LEVEL:
				textValue.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level, rankInfo.m_i32Value.ToString());
				break;
			case ZM_RANKING_TYPE.HORSE_COMBAT_POWER:
				textValue.text = rankInfo.m_szHorseName + " " + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, rankInfo.m_i32Value.ToString());
				break;
			case ZM_RANKING_TYPE.ROLE_ARENA:
				textValue.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RankPanelControl_arena_rank, rankInfo.m_i32Rank.ToString());
				break;
			default:
				textValue.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, rankInfo.m_i32Value.ToString());
				break;
		}
	}

	void OnClick()
	{
		if (m_dSelect != null)
		{
			m_dSelect(gameObject.name);
		}
	}
}
