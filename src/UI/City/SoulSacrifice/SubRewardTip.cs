/*
 * Shows a reward summary of up to four rows (coins, experience, mount points and an item text) and
 * then closes in two steps. Init fills only the rows that have a value and packs them from the
 * top. Each call to Finish advances a small state: the first fades the tip out after a delay, and
 * the second destroys it.
 */
using UnityEngine;

public class SubRewardTip : MonoBehaviour
{
	public UILabel textScore;

    public UILabel[] m_kLabelTitles = new UILabel[4];
    public UILabel[] m_kLabelValues = new UILabel[4];

	public TweenAlpha tween;

	private int state = 0;

	/// <summary>
	/// Rows are filled in a fixed order, but only for positive amounts and for an item text that is
	/// not empty, "0" or "NULL" in any case. Each filled row's parent is activated. Rows left
	/// unused are not touched here.
	/// </summary>
	public void Init(string szTitle, int money, int exp, int mountPoint, string desc)
	{
		textScore.text = szTitle;
        int index = 0;
        if (money > 0)
        {
            m_kLabelTitles[index].text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.SoulSacrificePanel_cumulative_gain_coins);
            m_kLabelValues[index].text = money.ToString();
            m_kLabelTitles[index].transform.parent.gameObject.SetActive(true);
            index++;
        }
        if (exp > 0)
        {
            m_kLabelTitles[index].text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.SoulSacrificePanel_cumulative_gain_exp);
            m_kLabelValues[index].text = exp.ToString();
            m_kLabelTitles[index].transform.parent.gameObject.SetActive(true);
            index++;
        }
        if (mountPoint > 0)
        {
            m_kLabelTitles[index].text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.SoulSacrificePanel_cumulative_gain_horsespellpoint);
            m_kLabelValues[index].text = mountPoint.ToString();
            m_kLabelTitles[index].transform.parent.gameObject.SetActive(true);
            index++;
        }
        if (!string.IsNullOrEmpty(desc) && "0" != desc && !desc.Equals("NULL", System.StringComparison.OrdinalIgnoreCase))
        {
            m_kLabelTitles[index].text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.SoulSacrificePanel_cumulative_gain_item);
            m_kLabelValues[index].text = desc;
            m_kLabelTitles[index].transform.parent.gameObject.SetActive(true);
            index++;
        }
	}

	/// <summary>
	/// The first call plays the fade in reverse after 0.6 s, and the second destroys the tip. Later
	/// calls only increase state.
	/// </summary>
	public void Finish()
	{
		switch (state)
		{
		case 0:
			tween.delay = 0.6f;
			tween.PlayReverse();
			break;
		case 1:
			Remove();
			break;
		}
		state++;
	}

	public void Remove()
	{
		GameUITool.Destroy(this.gameObject);
	}
}
