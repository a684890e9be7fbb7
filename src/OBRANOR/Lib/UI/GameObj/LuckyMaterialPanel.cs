/*
 * Runs the material lottery shop panel and the popups that follow a draw. On creation it
 * subscribes to attribute, purchase and reward events, builds three LuckyMaterialItem cards under
 * listRoot and shows the ingot balance. A purchase answer refreshes the cards. A reward answer for
 * one of the three draw kinds is split into drawn items and items decomposed into star dust. The
 * panel then creates or updates a single result popup, schedules a star dust popup, and on the
 * first single draw may open an equipment guide. Both popups are children of the prompt UI but are
 * owned here: this panel stores them, shows and hides them with itself, and destroys them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LuckyMaterialPanel : GamePanel
{
	public UILabel LabelIngot;

	public UIViewport viewport;

	public Transform listRoot;

	/// <summary>
	/// Single-draw count taken when the panel is shown and after each single-draw reward. A value
	/// of 0 before a reward marks the first single draw, which triggers the equipment guide.
	/// </summary>
	private int mPrePurchaseTimes;

	/// <summary>
	/// At most one result popup exists; it is reused across consecutive draws until it is closed or
	/// a reward with no items arrives.
	/// </summary>
	private GameObject mLuckyMaterialResultPanel;

	private GameObject mDecomposeToStarDustPanel;

	protected override void OnCreatePanel()
	{
		base.RegisterEvent(GameEvent.ROLE_ATTR, new Callback(this.OnPlayerAttrUpdate));
		base.RegisterEvent(GameEvent.PurchaseAnswer, new Callback(this.EquipLotteryUpdate));
		base.RegisterEvent(GameEvent.GetRewardAnswer, new Callback(this.OnGetRewardAnswer));
		this.viewport.sourceCamera = GameUI.UICamera;
		this.viewport.enabled = true;
		// Both refreshes run once at creation so the labels and cards are filled before any event
		// arrives.
		this.OnPlayerAttrUpdate();
		this.EquipLotteryUpdate();
	}

	protected override void OnDestroyPanel()
	{
		base.StopAllCoroutines();
		// Passing "Remove" lets each card release its model and effect as it is destroyed. The
		// popups live under the prompt UI, so they must be removed separately.
		GameUITool.DestroyChildren(this.listRoot, "Remove");
		this.RemoveResultPanel();
	}

	protected override void OnShowPanel()
	{
		// Snapshot taken before any draw made while the panel is visible.
		this.mPrePurchaseTimes = Game.PlayerData.m_PurchasePanel.m_i32EquipLotteryTimes;
		this.OnPlayerAttrUpdate();
		// The result popup is parented to the prompt UI, not to this panel, so its visibility
		// follows the panel by hand, here and in OnHidePanel.
		GameUITool.SetActive(this.mLuckyMaterialResultPanel, true);
	}

	protected override void OnHidePanel()
	{
		GameUITool.SetActive(this.mLuckyMaterialResultPanel, false);
	}

	private void OnPlayerAttrUpdate()
	{
		this.LabelIngot.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ingot, new string[]
		{
			ConvertString.FormatValueShort((uint)Game.PlayerData.m_i32RMB)
		});
	}

	private void EquipLotteryUpdate()
	{
		// Three paths: no cards yet, so build them; a card count other than 3, so rebuild;
		// otherwise refresh each existing card in place. Every child must carry LuckyMaterialItem.
		if (this.listRoot.childCount == 0)
		{
			this.CreateItems();
			return;
		}
		if (this.listRoot.childCount != 3)
		{
			GameUITool.DestroyChildren(this.listRoot, "Remove");
			this.CreateItems();
			return;
		}
		for (int i = 0; i < this.listRoot.childCount; i++)
		{
			this.listRoot.GetChild(i).GetComponent<LuckyMaterialItem>().ItemUpdate();
		}
	}

	private void CreateItems()
	{
		// The loop index is cast straight to MaterialLotteryType, so cards 0, 1 and 2 get enum
		// values 0, 1 and 2. Cards are placed 266 units apart, at x = 0, 266 and 532.
		int num = 3;
		for (int i = 0; i < num; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Shop/", "LuckyMaterialItem")) as GameObject;
			gameObject.transform.parent = this.listRoot;
			gameObject.transform.localPosition = new Vector3((float)(i * 266), 0f);
			gameObject.transform.localScale = Vector3.one;
			gameObject.GetComponent<LuckyMaterialItem>().Init((MaterialLotteryType)i);
		}
	}

	public void OnGetRewardAnswer()
	{
		cs_get_reward_answer m_GetRewardAnswer = Game.PlayerData.m_GetRewardAnswer;
		// The reward event is shared, so answers for any other reward type are ignored here.
		if (m_GetRewardAnswer.m_u32RewardType != ZM_GET_REWARD_TYPE.PURCHASE_EQUIP && m_GetRewardAnswer.m_u32RewardType != ZM_GET_REWARD_TYPE.PURCHASE_EQUIP10 && m_GetRewardAnswer.m_u32RewardType != ZM_GET_REWARD_TYPE.PURCHASE_EQUIP10_VIP)
		{
			return;
		}
		if (m_GetRewardAnswer.m_i32ErrorCode != 0)
		{
			Debuger.LogWarning("LuckyMaterialPanel OnGetRewardAnswer error = " + m_GetRewardAnswer.m_i32ErrorCode);
			return;
		}
		// The lists are pre-sized for a ten-draw; they still grow if more entries arrive.
		List<uint> list = new List<uint>();
		list.Capacity = 10;
		List<uint> list2 = new List<uint>();
		list2.Capacity = 10;
		List<uint> list3 = new List<uint>();
		list3.Capacity = 10;
		List<uint> list4 = new List<uint>();
		list4.Capacity = 10;
		List<int> list5 = new List<int>();
		list5.Capacity = 10;
		List<uint> list6 = new List<uint>();
		list6.Capacity = 10;
		List<uint> list7 = new List<uint>();
		list7.Capacity = 10;
		this.SplitItems(list, list2, list3, list4, list5, list6, list7);
		// No drawn items closes the result popup. An existing popup is updated in place and keeps
		// the lottery type it was created with, since Init runs only on creation.
		if (list.Count < 1)
		{
			this.RemoveResultPanel();
		}
		else if (null == this.mLuckyMaterialResultPanel)
		{
			this.mLuckyMaterialResultPanel = (UnityEngine.Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Shop/", "LuckyMaterialResultPanel")) as GameObject);
			this.mLuckyMaterialResultPanel.transform.parent = UI.PromptUI.transform;
			this.mLuckyMaterialResultPanel.transform.localPosition = Vector3.zero;
			this.mLuckyMaterialResultPanel.transform.localScale = Vector3.one;
			MaterialLotteryType eLotteryType;
			switch (m_GetRewardAnswer.m_u32RewardType)
			{
			case ZM_GET_REWARD_TYPE.PURCHASE_EQUIP:
				eLotteryType = MaterialLotteryType.ONE_DRAW;
				break;
			case ZM_GET_REWARD_TYPE.PURCHASE_EQUIP10:
				eLotteryType = MaterialLotteryType.TEN_DRAW;
				break;
			case ZM_GET_REWARD_TYPE.PURCHASE_EQUIP10_VIP:
				eLotteryType = MaterialLotteryType.VIP_DRAW;
				break;
			default:
				// TOTAL is only a fallback; the filter above means one of the three cases always
				// matches here.
				eLotteryType = MaterialLotteryType.TOTAL;
				break;
			}
			this.mLuckyMaterialResultPanel.GetComponent<LuckyMaterialResultPanel>().Init(eLotteryType, new Callback(this.RemoveResultPanel), list, list2, list3);
		}
		else
		{
			this.mLuckyMaterialResultPanel.GetComponent<LuckyMaterialResultPanel>().RunestoneLotteryConsumeUpdate(list, list2, list3);
		}
		// Cancels any star dust popup or guide still pending from an earlier reward before
		// scheduling new ones.
		base.StopAllCoroutines();
		if (list4.Count < 1)
		{
			this.RemoveDecomposeToStarDustPanel();
		}
		else
		{
			// Waits 0.2 s per drawn item, matching the result popup's one-icon-per-0.2 s reveal;
			// 10 items wait 2 s.
			base.StartCoroutine(this.ShowDecomposeToStarDustPanel(0.2f * (float)list.Count, list4, list5, list6, list7));
		}
		if (m_GetRewardAnswer.m_u32RewardType == ZM_GET_REWARD_TYPE.PURCHASE_EQUIP)
		{
			if (this.mPrePurchaseTimes == 0)
			{
				// Adds 0.2 s when a star dust popup will also appear, so the guide opens after it.
				this.CheckEquipGuide(list, list3, (list4.Count <= 0) ? 0f : 0.2f);
			}
			this.mPrePurchaseTimes = Game.PlayerData.m_PurchasePanel.m_i32EquipLotteryTimes;
		}
	}

	/// <summary>
	/// Flattens three parallel reward arrays into one list, in the order equipment, icon info,
	/// other. Equipment always counts 1 and records its inventory index; the rest take their counts
	/// and record index 0. For example, 2 equips, 1 icon and 3 others give num 6 and num2 3: i 0–1
	/// are equips, i 2 is icon[0], and i 3–5 are other[0..2]. Decomposed equipment finds its star
	/// dust id and count in the "other" arrays through m_piEquipIndex1.
	/// </summary>
	private void SplitItems(List<uint> rewardItems, List<uint> rewardNums, List<uint> rewardItemIndexes, List<uint> splitedItems, List<int> splitedStarLevels, List<uint> starDusts, List<uint> starDustNums)
	{
		cs_get_reward_answer m_GetRewardAnswer = Game.PlayerData.m_GetRewardAnswer;
		int num = m_GetRewardAnswer.m_puiEquipID.Length + m_GetRewardAnswer.m_puiIconInfoID.Length + m_GetRewardAnswer.m_puiOtherID.Length;
		// With no drawn items, the method returns before the decomposed loop, so all seven lists
		// stay empty.
		if (num < 1)
		{
			return;
		}
		int num2 = m_GetRewardAnswer.m_puiEquipID.Length + m_GetRewardAnswer.m_puiIconInfoID.Length;
		for (int i = 0; i < num; i++)
		{
			uint item;
			uint item2;
			if (i < m_GetRewardAnswer.m_puiEquipID.Length)
			{
				item = m_GetRewardAnswer.m_puiEquipID[i];
				item2 = 1u;
				rewardItemIndexes.Add((uint)m_GetRewardAnswer.m_piEquipIndex[i]);
			}
			else if (i < num2)
			{
				item = m_GetRewardAnswer.m_puiIconInfoID[i - m_GetRewardAnswer.m_puiEquipID.Length];
				item2 = (uint)m_GetRewardAnswer.m_piIconInfoCount[i - m_GetRewardAnswer.m_puiEquipID.Length];
				rewardItemIndexes.Add(0u);
			}
			else
			{
				item = m_GetRewardAnswer.m_puiOtherID[i - num2];
				item2 = (uint)m_GetRewardAnswer.m_piOtherCount[i - num2];
				rewardItemIndexes.Add(0u);
			}
			rewardItems.Add(item);
			rewardNums.Add(item2);
		}
		num = m_GetRewardAnswer.m_puiEquipID1.Length;
		for (int j = 0; j < num; j++)
		{
			splitedItems.Add(m_GetRewardAnswer.m_puiEquipID1[j]);
			splitedStarLevels.Add(m_GetRewardAnswer.m_piEquipStar1[j]);
			starDusts.Add(m_GetRewardAnswer.m_puiOtherID[m_GetRewardAnswer.m_piEquipIndex1[j]]);
			starDustNums.Add((uint)m_GetRewardAnswer.m_piOtherCount[m_GetRewardAnswer.m_piEquipIndex1[j]]);
		}
	}

	/// <summary>
	/// After the delay, closes the current panel and opens the equipment guide with the item and
	/// its star level.
	/// </summary>
	private IEnumerator OpenEquipGuide(float delay, uint itemID, int starLevel)
	{
		yield return new WaitForSeconds(delay);
		GameUI.CloseCurrent();
		GameUI.OpenPanel<uint, int>("equip_quest_gain", itemID, starLevel);
		yield break;
	}

	private void CheckEquipGuide(List<uint> rewardItems, List<uint> rewardItemIndexes, float delay)
	{
		// Only the first equipment reward whose equip type lies in 0..9 opens the guide; the loop
		// stops there. The star level is read from the player's item at the recorded index, or 0
		// if that slot is null. The delay adds 0.2 s per reward, so 10 rewards with star dust give
		// 0.2 + 2.0 = 2.2 s.
		for (int i = 0; i < rewardItems.Count; i++)
		{
			if (rewardItems[i] != 0u)
			{
				ZM_ITEM_TYPE itemType = Game.PlayerData.GetItemType(rewardItems[i]);
				if (itemType == ZM_ITEM_TYPE.EQUIP)
				{
					int equipType = dbc.m_Table.GetEquipType(rewardItems[i]);
					if (equipType >= 0 && equipType <= 9)
					{
						cs_item_data cs_item_data = Game.PlayerData.m_pItem[(int)rewardItemIndexes[i]];
						int starLevel = (cs_item_data != null) ? cs_item_data.m_iStartLevel : 0;
						delay += 0.2f * (float)rewardItems.Count;
						base.StartCoroutine(this.OpenEquipGuide(delay, rewardItems[i], starLevel));
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Also handed to the result popup as its close callback. It lets the popup clean up, then
	/// destroys it and clears the field.
	/// </summary>
	private void RemoveResultPanel()
	{
		if (null != this.mLuckyMaterialResultPanel)
		{
			this.mLuckyMaterialResultPanel.GetComponent<LuckyMaterialResultPanel>().Remove();
			GameUITool.Destroy(this.mLuckyMaterialResultPanel);
			this.mLuckyMaterialResultPanel = null;
		}
	}

	private IEnumerator ShowDecomposeToStarDustPanel(float delay, List<uint> splitedItems, List<int> splitedStarLevels, List<uint> starDusts, List<uint> starDustNums)
	{
		// Any previous star dust popup is replaced only after the delay ends.
		yield return new WaitForSeconds(delay);
		this.RemoveDecomposeToStarDustPanel();
		this.mDecomposeToStarDustPanel = (UnityEngine.Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Shop/", "DecomposeToStarDustPopup")) as GameObject);
		this.mDecomposeToStarDustPanel.transform.parent = UI.PromptUI.transform;
		this.mDecomposeToStarDustPanel.transform.localPosition = Vector3.zero;
		this.mDecomposeToStarDustPanel.transform.localScale = Vector3.one;
		this.mDecomposeToStarDustPanel.GetComponent<DecomposeToStarDustPopup>().Init(new Callback(this.RemoveDecomposeToStarDustPanel), splitedItems, splitedStarLevels, starDusts, starDustNums);
		yield break;
	}

	private void RemoveDecomposeToStarDustPanel()
	{
		if (null != this.mDecomposeToStarDustPanel)
		{
			this.mDecomposeToStarDustPanel.GetComponent<DecomposeToStarDustPopup>().Remove();
			GameUITool.Destroy(this.mDecomposeToStarDustPanel);
			this.mDecomposeToStarDustPanel = null;
		}
	}

	/// <summary>
	/// Closes every open panel before opening the recharge panel.
	/// </summary>
	public void GotoTopUpClick()
	{
		GameUI.CloseAll();
		GameUI.OpenPanel("recharge");
	}
}
