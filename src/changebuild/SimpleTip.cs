/*
 * Shows a one-line tip, plays its alpha tween backward after a 1.5 second delay, then asks
 * PublicTipPanel to destroy it.
 */
using UnityEngine;
public class SimpleTip : MonoBehaviour {
	public UILabel m_kTipDesc = null;        // 文本描述内容.
	public TweenAlpha m_kTweenAlpha = null;  // 透明度动画.

	// 初始化提示面板.
	public void Init(string szTip) { 
		m_kTipDesc.text = szTip; 
	}

	// 播放提示,结束后销毁.
	public void OpenTipPanel() {
		m_kTweenAlpha.delay = 1.5f;
		// Old handlers are cleared so that reopening does not queue the destroy twice.
		m_kTweenAlpha.onFinished.Clear();
		EventDelegate.Add(m_kTweenAlpha.onFinished, new EventDelegate(DestroyTipPanel), true);
		m_kTweenAlpha.PlayReverse();
	}

	// 销毁面板.
	private void DestroyTipPanel() {
		PublicTipPanel.DestroySimpleTip();
	}

};
