/*
 * Sets a warning label's text and delays its TweenAlpha by the given time; the panel can then
 * destroy its whole object.
 */
using UnityEngine;

public class TextWarningPanel : MonoBehaviour
{
	public UILabel m_kLabelWarning;

	public void Init(string kWarning, float timeSpan)
	{
		m_kLabelWarning.text = kWarning;
		m_kLabelWarning.GetComponent<TweenAlpha>().delay = timeSpan;
	}

	public void DestroySelf()
	{
		Destroy(this.gameObject);
	}
}
