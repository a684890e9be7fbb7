/*
 * Shows one card of the material lottery shop and starts a draw from it. Init fixes the draw kind
 * (single, ten or VIP ten), sets the title and button text and turns on the matching badge, then
 * calls ItemUpdate. ItemUpdate fills in the price and description from the purchase info in
 * Game.PlayerData.m_PurchasePanel, and can be called again whenever that info changes. ItemClick
 * checks bag space, the VIP level for the VIP draw, and the ingot balance. When all checks pass,
 * LotteryStart fills the shared purchase request and sends it. Remove destroys the model and
 * effect objects the card holds.
 */
using UnityEngine;

public class LuckyMaterialItem : MonoBehaviour
{
	public GameObject OneDrawObj;

	public GameObject TenDrawObj;

	public UILabel itemName;

	public UILabel itemDesc;

	public UILabel labelDesc;

	public UISprite discountSprite;

	public UILabel btnName;

	public Transform modelRoot;

	/// <summary>
	/// Model object made by CreateModel; each call destroys the previous one first, and Remove
	/// destroys it and clears the field.
	/// </summary>
	private GameObject mModel;

	private GameObject mEffect;

	/// <summary>
	/// Set once in Init. ItemUpdate and ItemClick branch on it, and a value outside the three draw
	/// kinds leaves the card untouched.
	/// </summary>
	private MaterialLotteryType mLotteryType;

	/// <summary>
	/// Must run before ItemUpdate or ItemClick, since both branch on the stored type. Ten and VIP
	/// draws share TenDrawObj and the ten_draw button text, and differ only in their title.
	/// </summary>
	public void Init(MaterialLotteryType lotteryType)
	{
		this.mLotteryType = lotteryType;
		switch (this.mLotteryType)
		{
		case MaterialLotteryType.ONE_DRAW:
		{
			this.itemName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.LuckyMaterialItem_1, new string[0]);
			this.btnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.one_draw, new string[0]);
			this.OneDrawObj.SetActive(true);
			// Only the single-draw button gets this newbie mount target. Calling Init twice on one
			// card would add a second component.
			NewbieMountGameObject newbieMountGameObject = this.btnName.transform.parent.gameObject.AddComponent<NewbieMountGameObject>();
			newbieMountGameObject.mMountTarget = NewbieMountTargets.shop_lottery_button_Lottery;
			break;
		}
		case MaterialLotteryType.TEN_DRAW:
			this.itemName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.LuckyMaterialItem_4, new string[0]);
			this.btnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ten_draw, new string[0]);
			this.TenDrawObj.SetActive(true);
			break;
		case MaterialLotteryType.VIP_DRAW:
			this.itemName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.LuckyMaterialItem_7, new string[0]);
			this.btnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ten_draw, new string[0]);
			this.TenDrawObj.SetActive(true);
			break;
		}
		this.ItemUpdate();
	}

	/// <summary>
	/// Reads the current prices at call time. A price of 0 shows "free this time" instead of a
	/// cost; for example, m_i32EquipRmb 0 shows the free text, while 120 shows cost_ingot with
	/// "120".
	/// </summary>
	public void ItemUpdate()
	{
		cs_packet_purchase_info m_PurchasePanel = Game.PlayerData.m_PurchasePanel;
		switch (this.mLotteryType)
		{
		case MaterialLotteryType.ONE_DRAW:
		{
			if (m_PurchasePanel.m_i32EquipRmb == 0)
			{
				this.labelDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.free_this_time, new string[0]);
			}
			else
			{
				this.labelDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cost_ingot, new string[]
				{
					m_PurchasePanel.m_i32EquipRmb.ToString()
				});
			}
			// A count of 0 clears the description; any other count is formatted into
			// LuckyMaterialItem_3.
			int m_i32EquipLotteryTimes = m_PurchasePanel.m_i32EquipLotteryTimes;
			if (m_i32EquipLotteryTimes == 0)
			{
				this.itemDesc.text = string.Empty;
			}
			else
			{
				this.itemDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.LuckyMaterialItem_3, new string[]
				{
					m_i32EquipLotteryTimes.ToString()
				});
			}
			break;
		}
		case MaterialLotteryType.TEN_DRAW:
		{
			int m_i32EquipRmbTenTimes = m_PurchasePanel.m_i32EquipRmbTenTimes;
			if (m_i32EquipRmbTenTimes == 0)
			{
				this.labelDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.free_this_time, new string[0]);
			}
			else
			{
				this.labelDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cost_ingot, new string[]
				{
					m_i32EquipRmbTenTimes.ToString()
				});
			}
			// The first-ten flag picks between two fixed descriptions; neither takes an argument.
			if (m_PurchasePanel.m_bFirstLotteryTen)
			{
				this.itemDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.LuckyMaterialItem_5, new string[0]);
			}
			else
			{
				this.itemDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.LuckyMaterialItem_6, new string[0]);
			}
			break;
		}
		case MaterialLotteryType.VIP_DRAW:
		{
			int m_i32VIPEquipRmbTenTimes = m_PurchasePanel.m_i32VIPEquipRmbTenTimes;
			if (m_i32VIPEquipRmbTenTimes == 0)
			{
				this.labelDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.free_this_time, new string[0]);
			}
			else
			{
				this.labelDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cost_ingot, new string[]
				{
					m_i32VIPEquipRmbTenTimes.ToString()
				});
			}
			if (m_PurchasePanel.m_bVIPFirstLotteryTen)
			{
				// When the VIP first-draw flag is set, both texts are shown, joined by a line
				// break. Otherwise only the second text is shown, with an NGUI colour tag in
				// front.
				this.itemDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.LuckyMaterialItem_8, new string[0]) + "\n" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.LuckyMaterialItem_9, new string[0]);
			}
			else
			{
				this.itemDesc.text = "[00ff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.LuckyMaterialItem_9, new string[0]);
			}
			break;
		}
		}
	}

	private void CreateModel(string szPath, string szPrefab)
	{
		// Destroying the old model first keeps at most one model under modelRoot.
		GameUITool.DestroyImmediate(this.mModel);
		this.mModel = GameUITool.CreateItemModel(this.modelRoot, szPath, szPrefab, 0);
	}

	private void ShowEffect(uint uiEffectType)
	{
		GameUITool.DestroyImmediate(this.mEffect);
		this.mEffect = GameUITool.CreateItemEffect(base.transform, uiEffectType, 0);
	}

	/// <summary>
	/// Checks run in a fixed order and stop at the first failure: VIP level (VIP draw only), then
	/// bag space, then ingots. Only when all pass is a request sent.
	/// </summary>
	private void ItemClick(string szParam)
	{
		cs_packet_purchase_info m_PurchasePanel = Game.PlayerData.m_PurchasePanel;
		switch (this.mLotteryType)
		{
		case MaterialLotteryType.ONE_DRAW:
		{
			// A single draw needs one free slot. With 100 slots, 99 items pass and 100 items are
			// blocked.
			if (Game.PlayerData.m_i32ItemNum >= Game.PlayerData.m_i32ItemGridNum)
			{
				UI.PromptUI.ShowBackpackFullPanel(string.Empty);
				return;
			}
			// The comparison uses >=, so an exact balance is enough, and a free draw (price 0)
			// passes with any non-negative balance.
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
			// Ten draws need ten free slots. With 100 slots, 90 items pass and 91 items are
			// blocked.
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
			// The required level comes from the VIP prerogative table. Below it, a warning naming
			// that level is shown and nothing is sent.
			int openLevel = Game.PlayerData.VipPrerogative.GetOpenLevel(VIPPrerogativeDesc.OnlyVIPLuckCardOpenLevel);
			if (Game.PlayerData.m_i32VipLevel < openLevel)
			{
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.vip_level_lack1, new string[]
				{
					openLevel.ToString()
				}));
				return;
			}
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
	/// Writes the command and index 1 into the shared Game.PlayerData.m_Purchase before sending the
	/// purchase packet id. No reply is handled in this class.
	/// </summary>
	private void LotteryStart(ZM_PURCHASE_COMMAND command)
	{
		Game.PlayerData.m_Purchase.m_u32CommandId = command;
		Game.PlayerData.m_Purchase.m_i32Index = 1;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_PURCHASE);
	}

	/// <summary>
	/// The null checks make repeated calls harmless. LuckyMaterialPanel passes this method's name
	/// to GameUITool.DestroyChildren when it clears its cards.
	/// </summary>
	public void Remove()
	{
		if (null != this.mModel)
		{
			GameUITool.DestroyImmediate(this.mModel);
			this.mModel = null;
		}
		if (null != this.mEffect)
		{
			GameUITool.DestroyImmediate(this.mEffect);
			this.mEffect = null;
		}
	}
}
