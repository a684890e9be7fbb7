/*
 * Controls one area card: ShowArea flips it open with its area picture, and SelectArea reports its
 * index through callback unless a zero-revenue period is active.
 */
using UnityEngine;

public class ItemArea : MonoBehaviour {
	public int index = 0;
	public UISprite areaPicture;

	public TweenScale showTween;
	public TweenScale closeTween;

	private int state = -1;

	public Callback<int> callback;

	public void ShowArea() {
		areaPicture.transform.localScale = Vector3.one;
		state = 0;
		Turn();

	}

	public void Turn() {
		if (state == 0) {
			// The sprite is 1-based on the stored area value, and state counts Turn calls, so only
			// the first Turn after ShowArea does anything visible.
			areaPicture.spriteName = "pic_tansuo_" + (Game.PlayerData.m_csSearchData.m_pu32Area[index] + 1);
			showTween.ResetToBeginning();
			transform.localScale = new Vector3(0, 1, 1);
			showTween.PlayForward();
		}
		state += 1;
	}
	
	public void Lessen() {
		closeTween.ResetToBeginning();
		closeTween.PlayForward();
	}

	public void SelectArea() {
		// While zero-revenue info exists with a positive expiry, its panel is shown and the
		// callback is skipped.
		if(Game.PlayerData.ZeroRevenueInfo != null && Game.PlayerData.ZeroRevenueInfo.ExpireTime > 0) {
			UI.PromptUI.CreateZeroRevenuePanel();
			return;
		}
		callback(index);
	}
}
