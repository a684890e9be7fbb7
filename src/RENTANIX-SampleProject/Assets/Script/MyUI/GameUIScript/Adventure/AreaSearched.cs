/*
 * Keeps a horizontally scrolling strip of icons for the areas already searched. Each icon is a
 * sprite placed 95 units apart under m_kListRoot, whose parent carries the scroll view and panel.
 * Init loads the prefab once and builds the strip. AddAreaSearched animates one new icon in from a
 * fixed start point, and once that tween ends TweenPosFinish moves the icon into the list.
 * ShowAreaComboReward fades icons and then rebuilds the list. m_kPos is a scratch vector reused
 * for positions and scales. m_kTweenPos carries the new icon's tween from AddAreaSearched to
 * TweenPosFinish, so one add has to finish before the next starts.
 */
using UnityEngine;

public class AreaSearched : MonoBehaviour {
	private const int AreaSearchListW = 95;
	private const int AreaSearchDisplayCount = 5;
	private const float AreaSearchListMoveTime = 0.3f;
	private const float AreaSearchBeginX = -66f;
	private const float AreaSearchBeginY = -18f;
	
	public Transform m_kListRoot;
	/// <summary>
	/// Loaded on the first Init only and reused for every icon, including those made by
	/// AddAreaSearched, so Init must run before AddAreaSearched.
	/// </summary>
	private Object m_kPrefab;
	private TweenPosition m_kTweenPos;
	private Vector3 m_kPos;
	
	public Callback m_dAddAreaFinish;
	
	public void Init(){
		if(null == m_kPrefab) {
			m_kPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle,"UI/City/Adventure/","AreaSearched");
		}
		CreateItemList();
	}
	
	private void CreateItemList(){
		GameUITool.DestroyChildren(m_kListRoot);
		
		// Bounded by both the stored count and the array length, so a count larger than the array
		// builds only as many icons as there are entries.
		for(int i = 0; i < Game.PlayerData.m_csSearchData.m_i32SearchedAreaNum && i < Game.PlayerData.m_csSearchData.m_pu32SearchedArea.Length; i++) {
			GameObject tSearchedArea = Instantiate(m_kPrefab) as GameObject;
			tSearchedArea.transform.parent = m_kListRoot;
			m_kPos.x = (float)(i * AreaSearchListW);
			m_kPos.y = 0;
			m_kPos.z = 0;
			tSearchedArea.transform.localPosition = m_kPos;
			m_kPos.x = 1f;
			m_kPos.y = 1f;
			m_kPos.z = 1f;
			tSearchedArea.transform.localScale = m_kPos;
			tSearchedArea.GetComponent<UIDragScrollView>().scrollView = m_kListRoot.parent.GetComponent<UIScrollView>();
			
			// Sprite names are 1-based, so an area value of 0 gives "ic_tansuo_1".
			tSearchedArea.GetComponent<UISprite>().spriteName = "ic_tansuo_" + (Game.PlayerData.m_csSearchData.m_pu32SearchedArea[i] + 1);
		}
		
		// With more icons than the history count, the panel moves left and its clip offset moves
		// right by the same amount, so the rightmost icons stay in view; e.g. width 475 and 7
		// icons give x = 475 - 665 = -190 and clip offset 190.
		if(m_kListRoot.childCount > UI.Data.AreaSearchHistoryCount){
			m_kPos.x = m_kListRoot.parent.GetComponent<UIPanel>().width - m_kListRoot.childCount * AreaSearchListW;
			m_kPos.y = m_kListRoot.parent.localPosition.y;
			m_kPos.z = m_kListRoot.parent.localPosition.z;
			m_kListRoot.parent.localPosition = m_kPos;
			m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(m_kListRoot.childCount * AreaSearchListW - m_kListRoot.parent.GetComponent<UIPanel>().width, 0f);
		} else{
			m_kListRoot.parent.GetComponent<UIScrollView>().ResetPosition();
		}
	}
	
	public void ShowAreaComboReward()
	{
		cs_get_reward_answer tRewardAnswer = Game.PlayerData.m_GetRewardAnswer;
		// Only equipment and other item IDs from the last reward answer decide whether the combo
		// effect plays.
		int iCurCount = tRewardAnswer.m_puiEquipID.Length + tRewardAnswer.m_puiOtherID.Length;
		if(iCurCount > 0){
			// Fades icons from index m_i32SearchedAreaNum up to the fifth slot or the last child,
			// whichever comes first.
			for (int i = Game.PlayerData.m_csSearchData.m_i32SearchedAreaNum; i < 5 && i < m_kListRoot.childCount; i++)
			{
				m_kListRoot.GetChild(i).GetComponent<TweenAlpha>().PlayForward();
			}
			UI.PlaySound("AreaCombo");
			UI.PromptUI.ShowNewItems();
			// Invoked by name, so renaming TweenAlphaFinish breaks the delayed rebuild; Remove
			// cancels it.
			Invoke("TweenAlphaFinish", 0.5f);
		} else {
			TweenAlphaFinish();
		}
	}
	
	private void TweenAlphaFinish()
	{
		CreateItemList();
		if(m_dAddAreaFinish != null) {
			m_dAddAreaFinish();
		}
	}
	
	public void AddAreaSearched(int areaSearchedIndex) {
		int listCount = m_kListRoot.childCount;
		
		// With more than five icons, the panel is first snapped to the end of the list using the
		// same width and offset rule as CreateItemList.
		if(listCount > AreaSearchDisplayCount) {
			m_kPos.x = m_kListRoot.parent.GetComponent<UIPanel>().width - listCount * AreaSearchListW;
			m_kPos.y = m_kListRoot.parent.localPosition.y;
			m_kPos.z = m_kListRoot.parent.localPosition.z;
			m_kListRoot.parent.localPosition = m_kPos;
			m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(listCount * AreaSearchListW - m_kListRoot.parent.GetComponent<UIPanel>().width, 0f);
		}
		
		// Once the list holds the history count, every icon but the first slides 95 units left,
		// the first is destroyed, and the new icon takes the last slot, history count minus one.
		if(listCount > UI.Data.AreaSearchHistoryCount - 1) {
			GameObject newItem;
			for( int i = listCount - 1; i > 0; i--) {
				newItem = m_kListRoot.GetChild(i).gameObject;
				m_kTweenPos = newItem.GetComponent<TweenPosition>();
				m_kPos = newItem.transform.localPosition;
				m_kTweenPos.ResetToBeginning();
				// Clears earlier finish handlers so sliding an older icon does not rerun a
				// callback left on its tween.
				m_kTweenPos.onFinished.Clear();
				m_kTweenPos.from = m_kPos;
				m_kPos.x -= AreaSearchListW;
				m_kTweenPos.to = m_kPos;
				m_kTweenPos.duration = AreaSearchListMoveTime;
				m_kTweenPos.delay = 0f;
				m_kTweenPos.PlayForward();
			}
			newItem = m_kListRoot.GetChild(0).gameObject;
			GameUITool.Destroy(newItem);
			newItem = null;
			listCount = UI.Data.AreaSearchHistoryCount - 1;
		} else if(listCount > AreaSearchDisplayCount - 1) {
			m_kPos.x = m_kListRoot.parent.localPosition.x - AreaSearchListW;
			m_kPos.y = m_kListRoot.parent.localPosition.y;
			m_kPos.z = m_kListRoot.parent.localPosition.z;
			TweenPosition.Begin(m_kListRoot.parent.gameObject, AreaSearchListMoveTime, m_kPos);
			m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset = new Vector2(- m_kPos.x, 0f);
		}
		
		GameObject tSearchedArea = Instantiate(m_kPrefab) as GameObject;
		// The new icon starts under the list root's grandparent, outside the clipped panel, and
		// flies in from (-66, -18).
		tSearchedArea.transform.parent = m_kListRoot.parent.parent;
		m_kPos.x = (float)(AreaSearchBeginX);
		m_kPos.y = (float)(AreaSearchBeginY);
		m_kPos.z = 0;
		tSearchedArea.transform.localPosition = m_kPos;
		m_kPos.x = 1f;
		m_kPos.y = 1f;
		m_kPos.z = 1f;
		tSearchedArea.transform.localScale = m_kPos;
		tSearchedArea.GetComponent<UISprite>().spriteName = "ic_tansuo_" + (Game.PlayerData.m_csSearchData.m_pu32SearchedArea[areaSearchedIndex] + 1);
		tSearchedArea.GetComponent<UIDragScrollView>().scrollView = m_kListRoot.parent.GetComponent<UIScrollView>();
		
		m_kTweenPos = tSearchedArea.GetComponent<TweenPosition>();
		m_kTweenPos.from = tSearchedArea.transform.localPosition;
		m_kTweenPos.delay = 0.3f;
		// Converts slot listCount into the grandparent's space: slot offset plus the list root's x
		// minus the clip offset; e.g. slot 3 with both zero gives 285.
		m_kPos.x = AreaSearchListW * listCount + m_kListRoot.localPosition.x - m_kListRoot.parent.GetComponent<UIScrollView>().panel.clipOffset.x;
		m_kPos.y = m_kListRoot.localPosition.y;
		m_kPos.z = 0;
		m_kTweenPos.to = m_kPos;
		// Added as a one-shot delegate, so it fires once for this tween.
		EventDelegate.Add(m_kTweenPos.onFinished,new EventDelegate(TweenPosFinish), true);
		m_kTweenPos.PlayForward();
	}
	
	private void TweenPosFinish() {
		// m_kTweenPos still refers to the new icon's tween, the last one assigned in
		// AddAreaSearched.
		m_kTweenPos.transform.parent = m_kListRoot;
		m_kTweenPos.GetComponent<UISprite>().ParentHasChanged();
		m_kListRoot.parent.GetComponent<UIScrollView>().enabled = true;
		if(m_dAddAreaFinish != null) {
			m_dAddAreaFinish();
		}
	}
	
	public void Remove(){
		// Cancels a pending TweenAlphaFinish so it cannot rebuild the list after it has been
		// cleared.
		CancelInvoke();
		GameUITool.DestroyChildren(m_kListRoot);
	}
}
