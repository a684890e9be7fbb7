/*
 * Shows the rewards of a material lottery draw and lets the player draw again. Init stores the
 * draw kind, the close callback and the icon prefab, then calls RunestoneLotteryConsumeUpdate.
 * LuckyMaterialPanel calls RunestoneLotteryConsumeUpdate directly for later draws. Each update
 * sets the title and cost text and rebuilds the icons. CreateItems lays the icons out hidden, and
 * ItemAnimation reveals one every 0.2 s through Invoke, keeping the continue button disabled until
 * the last one appears. ContinueLottery sends another purchase after the bag and ingot checks, and
 * CloseClick hands closing back to the owner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LuckyMaterialResultPanel : MonoBehaviour
{
	public UILabel Title;

	public UILabel labelConsume;

	public UIButton btnContinue;

	public UILabel btnName;

	/// <summary>
	/// Called by CloseClick; LuckyMaterialPanel passes its RemoveResultPanel here.
	/// </summary>
	private Callback destroyLotteryPanel;

	private UnityEngine.Object mItemPrefab;

	/// <summary>
	/// One icon per reward, in reward order. Null when there are no icons.
	/// </summary>
	private GameObject[] mItemObjs;

	/// <summary>
	/// Holds the reward count while icons are built, then serves as the index of the next icon to
	/// reveal.
	/// </summary>
	private int mNum;

	/// <summary>
	/// Scratch vector reused for both the position and the scale of each icon.
	/// </summary>
	private Vector3 mPos;

	private MaterialLotteryType mLotteryType;

	/// <summary>
	/// Must run before any update, because the icon prefab is loaded here.
	/// </summary>
	public void Init(MaterialLotteryType eLotteryType, Callback callback, List<uint> rewardItems, List<uint> rewardNums, List<uint> rewardItemIndexes)
	{
		this.btnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.continue_get, new string[0]);
		this.mLotteryType = eLotteryType;
		this.destroyLotteryPanel = callback;
		this.mItemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
		this.RunestoneLotteryConsumeUpdate(rewardItems, rewardNums, rewardItemIndexes);
	}

	public void RunestoneLotteryConsumeUpdate(List<uint> rewardItems, List<uint> rewardNums, List<uint> rewardItemIndexes)
	{
		// Costs are read at update time, so the text shows the current price, not necessarily the
		// one just paid.
		cs_packet_purchase_info m_PurchasePanel = Game.PlayerData.m_PurchasePanel;
		switch (this.mLotteryType)
		{
		case MaterialLotteryType.ONE_DRAW:
			this.Title.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.LuckyMaterialItem_1, new string[0]);
			this.labelConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.consume_ingot, new string[]
			{
				m_PurchasePanel.m_i32EquipRmb.ToString()
			});
			break;
		case MaterialLotteryType.TEN_DRAW:
			this.Title.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.LuckyMaterialItem_4, new string[0]);
			this.labelConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.consume_ingot, new string[]
			{
				m_PurchasePanel.m_i32EquipRmbTenTimes.ToString()
			});
			break;
		case MaterialLotteryType.VIP_DRAW:
			this.Title.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.LuckyMaterialItem_7, new string[0]);
			this.labelConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.consume_ingot, new string[]
			{
				m_PurchasePanel.m_i32VIPEquipRmbTenTimes.ToString()
			});
			break;
		}
		this.CreateItems(rewardItems, rewardNums, rewardItemIndexes);
	}

	private void CreateItems(List<uint> rewardItems, List<uint> rewardNums, List<uint> rewardItemIndexes)
	{
		this.ClearItems();
		this.mNum = rewardItems.Count;
		// With no rewards, no icons are made and the button is enabled at once.
		if (this.mNum < 1)
		{
			GameUITool.EnableButton(this.btnContinue, this.btnName, true);
			return;
		}
		GameUITool.EnableButton(this.btnContinue, this.btnName, false);
		this.mItemObjs = new GameObject[this.mNum];
		for (int i = 0; i < this.mNum; i++)
		{
			this.mItemObjs[i] = (UnityEngine.Object.Instantiate(this.mItemPrefab) as GameObject);
			NGUITools.SetLayer(this.mItemObjs[i], base.gameObject.layer);
			this.mItemObjs[i].SetActive(false);
			this.mItemObjs[i].transform.parent = base.transform;
			this.mPos.z = 0f;
			// A single reward sits alone at (0, -30). Otherwise icons form five columns 125 apart
			// from x = -250, in rows 110 apart from y = 35. For example, i = 7 lands at column 2,
			// row 1, giving (0, -75).
			if (this.mNum == 1)
			{
				this.mPos.x = 0f;
				this.mPos.y = -30f;
			}
			else
			{
				this.mPos.x = (float)(-250 + i % 5 * 125);
				this.mPos.y = (float)(35 - i / 5 * 110);
			}
			this.mItemObjs[i].transform.localPosition = this.mPos;
			// Icons start at scale (2, 2, 1); the reveal tween shrinks them to one.
			this.mPos.x = 2f;
			this.mPos.y = 2f;
			this.mPos.z = 1f;
			this.mItemObjs[i].transform.localScale = this.mPos;
			// Equipment is drawn from the player's inventory at the recorded index. Other types
			// are initialised by item id, and types not listed keep the prefab's default look.
			ZM_ITEM_TYPE itemType = Game.PlayerData.GetItemType(rewardItems[i]);
			switch (itemType)
			{
			case ZM_ITEM_TYPE.EQUIP:
			{
				cs_item_data item_data = Game.PlayerData.m_pItem[(int)rewardItemIndexes[i]];
				this.mItemObjs[i].GetComponent<ItemIcons>().ItemInit(item_data, false, rewardNums[i], null, null, null, true);
				break;
			}
			case ZM_ITEM_TYPE.MaterialFrag:
				this.mItemObjs[i].GetComponent<ItemIcons>().MaterialFragInit(rewardItems[i], false, true, rewardNums[i], null, true);
				break;
			case ZM_ITEM_TYPE.FASHION_ESSENCE:
				this.mItemObjs[i].GetComponent<ItemIcons>().FashionEssenceInit(rewardItems[i], false, true, rewardNums[i], true);
				break;
			case ZM_ITEM_TYPE.ITEM:
				this.mItemObjs[i].GetComponent<ItemIcons>().MountAdvancePillInit(rewardItems[i], false, true, rewardNums[i], true);
				break;
			case ZM_ITEM_TYPE.RUNESTONE:
				this.mItemObjs[i].GetComponent<ItemIcons>().BaseRunestoneInit(rewardItems[i], false, rewardNums[i], true);
				break;
			case ZM_ITEM_TYPE.EquipMaterial:
				this.mItemObjs[i].GetComponent<ItemIcons>().EquipMaterialInit(rewardItems[i], false, true, rewardNums[i], null, true);
				break;
			case ZM_ITEM_TYPE.IconInfo:
				this.mItemObjs[i].GetComponent<ItemIcons>().IconInfoInit(rewardItems[i], false, true, rewardNums[i], true);
				break;
			}
		}
		// Reset so ItemAnimation starts with the first icon.
		this.mNum = 0;
		this.ItemAnimation();
	}

	private void ClearItems()
	{
		if (this.mItemObjs != null)
		{
			for (int i = 0; i < this.mItemObjs.Length; i++)
			{
				GameUITool.Destroy(this.mItemObjs[i]);
				this.mItemObjs[i] = null;
			}
			this.mItemObjs = null;
		}
	}

	private void ItemAnimation()
	{
		// Each call reveals one icon with a sound and a 0.2 s scale tween, then schedules itself
		// 0.2 s later. Once every icon is shown, the button is enabled.
		if (this.mNum < this.mItemObjs.Length)
		{
			UI.PlaySound("UpTips");
			this.mItemObjs[this.mNum].SetActive(true);
			TweenScale.Begin(this.mItemObjs[this.mNum], 0.2f, Vector3.one);
			this.mNum++;
			base.Invoke("ItemAnimation", 0.2f);
			return;
		}
		GameUITool.EnableButton(this.btnContinue, this.btnName, true);
	}

	public void ContinueLottery()
	{
		// Repeats the bag and ingot checks used on the shop card before sending another draw of
		// the same kind.
		cs_packet_purchase_info m_PurchasePanel = Game.PlayerData.m_PurchasePanel;
		switch (this.mLotteryType)
		{
		case MaterialLotteryType.ONE_DRAW:
		{
			if (Game.PlayerData.m_i32ItemNum >= Game.PlayerData.m_i32ItemGridNum)
			{
				UI.PromptUI.ShowBackpackFullPanel(string.Empty);
				return;
			}
			if (Game.PlayerData.m_i32RMB >= m_PurchasePanel.m_i32EquipRmb)
			{
				this.LotteryStart(ZM_PURCHASE_COMMAND.EQUIP);
				return;
			}
			UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
			return;
		}
		case MaterialLotteryType.TEN_DRAW:
		{
			// Ten free slots are required. With 100 slots, 90 items pass and 91 items are blocked.
			if (Game.PlayerData.m_i32ItemNum > Game.PlayerData.m_i32ItemGridNum - 10)
			{
				UI.PromptUI.ShowBackpackFullPanel(string.Empty);
				return;
			}
			if (Game.PlayerData.m_i32RMB >= m_PurchasePanel.m_i32EquipRmbTenTimes)
			{
				this.LotteryStart(ZM_PURCHASE_COMMAND.EQUIP_10);
				return;
			}
			UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
			return;
		}
		case MaterialLotteryType.VIP_DRAW:
		{
			if (Game.PlayerData.m_i32ItemNum > Game.PlayerData.m_i32ItemGridNum - 10)
			{
				UI.PromptUI.ShowBackpackFullPanel(string.Empty);
				return;
			}
			if (Game.PlayerData.m_i32RMB >= m_PurchasePanel.m_i32VIPEquipRmbTenTimes)
			{
				this.LotteryStart(ZM_PURCHASE_COMMAND.EQUIP_10_VIP);
				return;
			}
			UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
			return;
		}
		default:
			return;
		}
	}

	/// <summary>
	/// Writes the command and index 1 into the shared purchase request before sending the packet
	/// id.
	/// </summary>
	private void LotteryStart(ZM_PURCHASE_COMMAND command)
	{
		Game.PlayerData.m_Purchase.m_u32CommandId = command;
		Game.PlayerData.m_Purchase.m_i32Index = 1;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_PURCHASE);
	}

	public void Remove()
	{
		// Cancels the pending reveal first, so ItemAnimation is not invoked again after the icons
		// are destroyed.
		base.CancelInvoke();
		this.ClearItems();
		this.mItemPrefab = null;
	}

	public void CloseClick()
	{
		this.destroyLotteryPanel();
	}
}
