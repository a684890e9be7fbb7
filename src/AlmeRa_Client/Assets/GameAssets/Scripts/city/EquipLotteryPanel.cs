/*
 * Runs the equipment lottery board: ten cards built under the DrawLottery object and registered as
 * its lottery items. A draw sends an EQUIP purchase packet. When the answer succeeds, DrawLottery
 * animates to the index the server returned. DrawFinish marks that card acquired, then either
 * schedules a batch change after one second or re-enables the buttons. A batch change plays the
 * card tweens backward; when the last card finishes, a REFRESH_EQUIP request is sent. Its answer
 * reloads the cards, plays them forward and re-enables the buttons.
 */
using UnityEngine;

public class EquipLotteryPanel : GamePanel
{
	/// <summary>
	/// 锭
	/// </summary>
	public UILabel 				m_kGoldIngot;
	/// <summary>
	/// 剩余抽奖次数
	/// </summary>
	public UILabel 				m_kLotteryLeftTimes;

    public UILabel              m_kLabelCD;

	public UIButton[] 			m_kBtnLotterys = new UIButton[2];

	public UILabel[] 			m_kBtnNames = new UILabel[2];
	/// <summary>
	/// 抽奖
	/// </summary>
	public DrawLottery 			m_kDrawLottery;
	/// <summary>
	/// 抽奖闪烁特效
	/// </summary>
	public GameObject 			m_kTwinkle;

	public GameObject 			m_kSelectMark;
	/// <summary>
	/// 装备抽奖的格子
	/// </summary>
    EquipLotteryCard[]          lotteryCards = new EquipLotteryCard[10];
	
	protected override void OnCreatePanel()
	{
		RegisterEvent(GameEvent.PurchaseAnswer, EquipLotteryUpdate);
		RegisterEvent(GameEvent.EMALL_PURCHASE, OnPurchaseUpdate);
		RegisterEvent(GameEvent.CooldownInfoUpdate, CooldownUpdate);
		RegisterEvent(GameEvent.ROLE_ATTR, PlayerAttrUpdate);
		RegisterEvent<bool>(GameEvent.EQUIP_INFO_ANSWER, LotteryEquipDetail);
		
		// The cards must exist before LoadLotteryList fills them.
		CreateLotteryCards();
		OnPurchaseUpdate();
		CooldownUpdate();
		PlayerAttrUpdate();
		LoadLotteryList();
		
		
		// If the purchase data calls for an automatic batch change when the panel opens, the
		// buttons stay disabled until the refresh answer arrives.
		if(Game.PlayerData.GetPurchasePanel().AutoChangeBatch())
		{
			EnableButton(false);
			Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.REFRESH_EQUIP);
		}
	}

	protected override void OnDestroyPanel()
	{
		m_kDrawLottery.UnInit();
		GameUITool.DestroyChildren(m_kDrawLottery.transform);
	}

    void CooldownUpdate()
    {
        // While this cooldown is running, the CD label is cleared and hidden; otherwise it is left
        // as it is.
        int time = Game.PlayerData.CooldownTime(4);
        if (time > 0)
        {
            m_kLabelCD.text = string.Empty;
            m_kLabelCD.gameObject.SetActive(false);
        }
    }

	void EquipLotteryUpdate()
	{
		if(Game.PlayerData.m_PruchaseAnswer.m_i32ErrorCode == 0)
		{
			if(Game.PlayerData.m_PruchaseAnswer.m_u32CID == ZM_PURCHASE_COMMAND.EQUIP)
			{
				// The server's m_i32Index is passed as the result ID, so DrawLottery matches it
				// against m_iItemID. DrawFinish uses the same value as a card slot.
				m_kDrawLottery.StartDraw(Game.PlayerData.m_PruchaseAnswer.m_i32Index);
			}
			else if(Game.PlayerData.m_PruchaseAnswer.m_u32CID == ZM_PURCHASE_COMMAND.REFRESH_EQUIP)
			{
				LoadLotteryList();
				PlayAnimation(true); //播放批次开始动画
				EnableButton(true);
			}
		}
		else
		{
			// A failed purchase re-enables the buttons so the player can try again.
			EnableButton(true);
		}
	}

	void PlayerAttrUpdate()
	{
		m_kGoldIngot.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ingot, ConvertString.FormatValueShort((uint)Game.PlayerData.m_i32RMB));
	}
	
	void OnPurchaseUpdate()
	{
		cs_packet_purchase_info purchaseInfo = Game.PlayerData.GetPurchasePanel();
		// With no ingot cost, the label shows the free daily draw instead of the remaining count.
		if (purchaseInfo.m_i32EquipRmb < 1)
		{
			m_kLotteryLeftTimes.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.lottery_free_one_everyday);
		}
		else
		{
			m_kLotteryLeftTimes.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.lottery_today_have_times, purchaseInfo.m_i32EquipNum.ToString());
		} 
	}

    void CreateLotteryCards()
	{
		Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Shop/", "EquipLotteryCard");
		for (int i = 0; i < 10; ++i)
		{
			// The cards are laid out as a snake so the highlight loops around the board. Row 0 (i
			// 0-4) gets x = -380, -220, -60, 100, 260. Row 1 (i 5-9) runs back from 260 to -380. y
			// is 152 for row 0 and -70 for row 1.
			int posX = ((i / 5) % 2 == 0) ? (-380 + 160 * (i % 5)) : (260 - 160 * (i % 5));

			GameObject obj = (Instantiate(prefab)) as GameObject;
			obj.transform.parent = m_kDrawLottery.transform;
			obj.transform.localPosition = new Vector3(posX, 152 - 222 * (i / 5));
			obj.transform.localScale = Vector3.one;
			
			lotteryCards[i] = obj.GetComponent<EquipLotteryCard>();
			lotteryCards[i].Init();
			TweenPosition tweenPosition = obj.GetComponent<TweenPosition>();
			// Each tween ends at the card's layout position, with start times staggered by 0.08 s
			// so the cards move one after another.
			tweenPosition.to = obj.transform.localPosition;
			tweenPosition.delay = 0.08f * i;
			
			// The card objects become DrawLottery's targets, so DrawLottery index i is card i.
			m_kDrawLottery.m_kLotteryItems[i].m_kLotteryItem = obj;
		}
	}

    void LotteryEquipDetail(bool isEvolve)
    {
        cs_get_evolution_answer answer = Game.PlayerData.m_GetEvolutionAnswer;
        if (answer.m_i32ErrorCode != 0)
        {
            Debuger.LogWarning("EquipLotteryPanel LotteryEquipDetail error = " + answer.m_i32ErrorCode);
            return;
        }

        // Evolution answers only log here and do not open the detail panel.
        if (isEvolve)
        {
            Debuger.Log("LotteryEquipDetail, is evolve itemID = " + answer.m_u32ID);
            return;
        }

        // The answer is copied field by field into a fresh cs_item_data for the detail panel.
        cs_item_data item = new cs_item_data();
        item.m_i32Index = answer.m_i32Index;
        item.m_u32ID = answer.m_u32ID;
        item.m_i32Count = answer.m_i32Count;
        item.m_i32MaxCount = answer.m_i32MaxCount;
        item.m_i32Level = answer.m_i32Level;
        item.m_u32EquipType = answer.m_u32EquipType;
        item.m_i32EquipMaxLevel = answer.m_i32EquipMaxLevel;
        item.m_i32Weight = answer.m_i32Weight;
        item.m_u32DiamondNum = answer.m_u32DiamondNum;
        item.m_i32CombatPower = answer.m_i32CombatPower;
        item.m_u32EvolutionId = answer.m_u32EvolutionId;
        item.m_u32QualityId = answer.m_u32QualityId;
        item.m_i32blGodSeal = answer.m_i32blGodSeal;
        item.m_u32Color = answer.m_u32Color;
        item.m_pBattleAttr = answer.m_pBattleAttr;
        GameUI.OpenPanel<cs_item_data, ZM_PACKAGE_TYPE, int, int>("equip_detail", item, ZM_PACKAGE_TYPE.END, -1, -1);
    }

	//刷新装备奖励列表
	void LoadLotteryList()
	{
		m_kTwinkle.SetActive(false);
		m_kSelectMark.SetActive(false);
		cs_packet_purchase_info purchaseInfo = Game.PlayerData.GetPurchasePanel();

		for (int i = 0; i < 10; ++i)
		{
			// Card i shows equipment ID i and its acquired flag from the purchase info.
			lotteryCards[i].ItemUpdate(purchaseInfo.m_pu32EquipId[i], purchaseInfo.m_pblGet[i]);
		}
	}

	void PlayAnimation(bool bForward)
	{
		for (int i = 0; i < 10; ++i)
		{
			TweenPosition tp = lotteryCards[i].GetComponent<TweenPosition>();
			tp.Play(bForward);
			
			// Only card 9, which starts last (0.72 s), gets a finish handler. Playing backward
			// sends the refresh request; playing forward clears the handler, so showing the new
			// batch does not trigger another refresh.
			if(i == 9)
			{
				if(bForward)
				{
					tp.onFinished.Clear();
				}
				else
				{
					tp.onFinished.Clear();
					// The handler is added as one-shot, so it fires once per backward play.
					EventDelegate.Add(tp.onFinished, new EventDelegate(AnimationFinish), true);
				}
			}
		}
	}

	void AnimationFinish()
	{
		Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.REFRESH_EQUIP); //请求换批
	}

	void AutoChangeBatch()
	{
		// This drops a pending delayed call from DrawFinish, so a manual batch change and a
		// scheduled one cannot both run.
		CancelInvoke();
		m_kSelectMark.SetActive(false);
		EnableButton(false);
		PlayAnimation(false);
	}

	void EnableButton(bool bEnabled)
	{
		for(int i = 0; i < 2; ++i)
		{
			GameUITool.EnableButton(m_kBtnLotterys[i], m_kBtnNames[i], bEnabled);
		}
	}

	void LotteryStart()
	{
		EnableButton(false);

		// The command and index are written into the outgoing purchase data before the packet is
		// sent.
		Game.PlayerData.m_Purchase.m_u32CommandId = ZM_PURCHASE_COMMAND.EQUIP;
		Game.PlayerData.m_Purchase.m_i32Index = 1;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_PURCHASE);
	}

	//用元宝刷新
	public void ChangeBatch()
	{
		// AutoChangeBatch runs only if the player accepts the popup.
		UI.PromptUI.ShowPopupPanel(PopupType.EQUIP_LOTTERY_CHANGE_BATCH, AutoChangeBatch);
	}

	//抽奖结束
	public void DrawFinish()
	{
		// Guards the card array against an index outside the ten slots.
		if(Game.PlayerData.m_PruchaseAnswer.m_i32Index < 10)
		{
			// The card the draw landed on gets its acquired mark.
			lotteryCards[Game.PlayerData.m_PruchaseAnswer.m_i32Index].SetAcquiredMarkActive(true);
		}

		if(Game.PlayerData.GetPurchasePanel().AutoChangeBatch())
		{
			Invoke("AutoChangeBatch", 1.0f);
		}
		else
		{
			EnableButton(true);
		}
	}

	public void EquipLottery()
	{
		// A full backpack blocks the draw before any cost check.
		if (Game.PlayerData.m_i32ItemNum >= Game.PlayerData.m_i32ItemGridNum)
		{
			UI.PromptUI.ShowBackpackFullPanel("FromLottery");
		}
		else if (Game.PlayerData.GetPurchasePanel().m_i32EquipRmb < 1)
		{
			LotteryStart();
		}
		else
		{
			UI.PromptUI.ShowPopupPanel(PopupType.EQUIP_LOTTERY, LotteryStart);
		}
	}
}
