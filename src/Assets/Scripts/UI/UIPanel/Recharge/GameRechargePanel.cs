/*
 * Displays the recharge offers meant for the current device, along with the player's VIP progress.
 * A click is routed to a channel-specific RechargeHandler that is chosen once at creation from
 * config.channel. On show, or on GAME_RECHARGE, the offers are filtered into mShowList; items are
 * rebuilt when the count has changed and refreshed in place otherwise. Each item carries its index
 * into m_kGameRecharges, and the handlers use that index as payIndex.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Games.GlobeDefine;

public class GameRechargePanel : GamePanel
{
	public UILabel m_kLabelCurVIP = null;
	
	public UILabel m_kLabelNeedRMB = null;
	
	public UILabel m_kLabelNextVIP = null;
	
	public UILabel m_kLabelSpriteFill = null;

	public UISprite m_kSpriteFill = null;

	public UIViewport m_kViewport;

	public Transform m_kListRoot;
	
	/// <summary>
	/// Environment.TickCount of the last accepted recharge click, kept unsigned for the throttle in
	/// OnClickRecharge.
	/// </summary>
	private uint mLastPayTime = 0;

    /// <summary>
    /// Built once from config.channel in BuildHandler; stays null for channels not listed there.
    /// </summary>
    private RechargeHandler mHandler;

	private UnityEngine.Object itemPrefab;

	/// <summary>
	/// Viewport width in UI units, compared against the 325-unit item spacing.
	/// </summary>
	private float mViewSize = 0;

	/// <summary>
	/// Offers shown on this device, each holding its index into Game.PlayerData.m_kGameRecharges.
	/// </summary>
	private List<ListSortObject> mShowList = new List<ListSortObject>();
	
	protected override void OnCreatePanel()
	{
		RegisterEvent(GameEvent.GAME_RECHARGE, OnRechargeUpdate);

		RegisterEvent(GameEvent.ROLE_ATTR, OnVIPInfoUpdate);

		itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "DragCameraItem");
		m_kViewport.sourceCamera = GameUI.UICamera;
		m_kViewport.enabled = true;
		mViewSize = m_kViewport.bottomRight.localPosition.x - m_kViewport.topLeft.localPosition.x;

		BuildHandler();
	}

	protected override void OnDestroyPanel()
	{
		GameUITool.DestroyChildren(m_kListRoot, "Remove");
		itemPrefab = null;
	}
	
	protected override void OnShowPanel()
	{
		OnRechargeUpdate();
	}

    private void BuildHandler()
    {
        // Every channel that OnClickRecharge passes to mHandler has a case here, so the handler it
        // calls is never the unset default.
        switch(config.channel)
        {
            case CHANNEL_TYPES.msdk:
                mHandler = new MsdkRechargeHandler();
                break;
            case CHANNEL_TYPES.ngame:
                mHandler = new NGameRechargeHandler();
                break;
			case CHANNEL_TYPES.xiaomi:
				mHandler = new XiaoMiRechargeHandler();
                break;
            case CHANNEL_TYPES.vietnamese:
                mHandler = new VietnameseRechargeHandler();
                break;
            case CHANNEL_TYPES.downjoy:
                mHandler = new DownJoyRechargeHandler();
                break;
            case CHANNEL_TYPES.baidu:
                mHandler = new BaiduRechargeHandler();
                break;
            case CHANNEL_TYPES.wandoujia:
                mHandler = new WandoujiaRechargeHandler();
                break;
			case CHANNEL_TYPES.oppo:
				mHandler = new OppoRechargeHandler();
                break;
            case CHANNEL_TYPES.qihoo:
                mHandler = new QihooRechargeHandler();
                break;
            case CHANNEL_TYPES.uc:
                mHandler = new UCRechargeHandler();
                break;
            case CHANNEL_TYPES.vivo:
                mHandler = new VivoRechargeHandler();
                break;
            case CHANNEL_TYPES.taiwan:
                mHandler = new TaiwanRechargeHandler();
                break;
            default:
                break;
        }
    }

	private void OnRechargeUpdate()
	{
		LoadChargeList();
		OnVIPInfoUpdate();
		// With no items they are created; a changed count rebuilds them; an unchanged count only
		// refreshes each existing item.
		if (m_kListRoot.childCount == 0)
		{
			CreateItems();
		}
		else if (m_kListRoot.childCount != mShowList.Count)
		{
			GameUITool.DestroyChildren(m_kListRoot, "Remove");
			CreateItems();
		}
		else
		{
			for (int i = 0; i < m_kListRoot.childCount; i++)
			{
				m_kListRoot.GetChild(i).GetComponent<DragCameraItem>().TopUpItemUpdate();
			}
		}
	}

	private void OnVIPInfoUpdate()
	{
		VipPrerogativeInfo prerogativeInfo = Game.PlayerData.VipPrerogative;

		int nextLevelIndex = 0;
		// At or above the last table level the bar shows full and the next-level index is pinned
		// to the last entry; with 10 levels, for example, VIP 9 counts as max.
		if (Game.PlayerData.m_i32VipLevel >= prerogativeInfo.Prerogatives.GetLength(0) - 1)
		{
			m_kLabelNeedRMB.text = string.Empty;
			m_kLabelNextVIP.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.congratulation_max_vip_level);
			m_kSpriteFill.fillAmount = 1f;
			nextLevelIndex = prerogativeInfo.Prerogatives.GetLength(0) - 1;
		}
		else
		{
			// Otherwise the target is the next level, with a negative level counted as 0. With 300
			// recharged and 500 needed, the labels read 200 remaining and "300/500", and the bar
			// fills to 0.6. A zero requirement divides by 1 instead.
			nextLevelIndex = Mathf.Max(Game.PlayerData.m_i32VipLevel, 0) + 1;
			m_kLabelNeedRMB.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.recharge_again_ingot,(
						prerogativeInfo.OpenRequestRmbs[nextLevelIndex] - Game.PlayerData.m_uiRechargeRMB).ToString());
			m_kLabelNextVIP.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.activate_vip_level, nextLevelIndex.ToString());
			m_kSpriteFill.fillAmount = (float)Game.PlayerData.m_uiRechargeRMB / ((prerogativeInfo.OpenRequestRmbs[nextLevelIndex] > 0) ? (float)prerogativeInfo.OpenRequestRmbs[nextLevelIndex] : 1f);
		}

		m_kLabelCurVIP.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.current_vip_level, Game.PlayerData.m_i32VipLevel.ToString());
		m_kLabelSpriteFill.text = Game.PlayerData.m_uiRechargeRMB + "/" + prerogativeInfo.OpenRequestRmbs[nextLevelIndex];
	}


	private void LoadChargeList()
	{
		mShowList.Clear();
		byte deviceType = 0;
		switch (config.device)
		{
			case DEVICE_TYPES.ios:
				deviceType = (byte)RECHARGE_SHOW_STATE.APPLEIOS;
				break;
			case DEVICE_TYPES.android:
			default:
				deviceType = (byte)RECHARGE_SHOW_STATE.ANDROID;
				break;
		}

		for (int i = 0; i < Game.PlayerData.m_kGameRecharges.Length; ++i)
		{
			// Offers marked for both platforms always show; others show only when their state
			// matches the device, and any device other than iOS counts as Android.
			if (Game.PlayerData.m_kGameRecharges[i].m_u8ShowState == (byte)RECHARGE_SHOW_STATE.BOTH || deviceType == Game.PlayerData.m_kGameRecharges[i].m_u8ShowState)
			{
				ListSortObject obj = new ListSortObject();
                obj.positionIndex = i;
                mShowList.Add(obj);
			}
		}
	}

	private void CreateItems()
	{
		for(int i=0; i < mShowList.Count; ++i)
		{
			CreateListItem(i);
		}
	}

	private GameObject CreateListItem(int index)
	{
		GameObject itemObj = UnityEngine.Object.Instantiate(itemPrefab) as GameObject;
		itemObj.transform.parent = m_kListRoot;
		// Items sit in a horizontal row, 325 units apart.
		itemObj.transform.localPosition = new Vector3(index * 325, 0);
		itemObj.transform.localScale = Vector3.one;
		// The click passes the offer's index into m_kGameRecharges, not its position in this row.
		itemObj.GetComponent<DragCameraItem>().TopUpItemInit(mShowList[index].positionIndex, ()=>OnClickRecharge(mShowList[index].positionIndex));

		// Dragging is wired only when the items overflow the viewport; with a 1000-wide viewport,
		// 4 items (4 > 3.08) enable it.
		if (mShowList.Count > mViewSize / 325)
		{
			itemObj.GetComponent<UIDragCamera>().draggableCamera = m_kViewport.GetComponent<UIDraggableCamera>();
		}

		return itemObj;
	}
	
	public void VIPPrerogativeClick()
	{
		GameUI.CloseCurrent();
		GameUI.OpenPanel("vip_prerogative");
	}
	
	public void CloseClick()
	{
		GameUI.CloseCurrent();
	}

    private void OnClickRecharge(int payIndex)
    {
		if (!config.open_recharge)
		{
			PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_open_recharge));
			return;
		}
		// Clicks within 2000 ms of the last accepted one are ignored, and the unsigned subtraction
		// keeps the difference right when TickCount wraps. For example, last 1000 and now 2500
		// gives 1500, so that click is dropped.
		if ((uint)(System.Environment.TickCount - (int)mLastPayTime) < 2000)
		{
			return;
		}
        mLastPayTime = (uint)System.Environment.TickCount;

        switch (config.channel)
        {
			// This channel calls its SDK directly instead of going through a handler.
			case CHANNEL_TYPES.zalmevia:
				ZalmeviaSDKProxy.ZalmeviaPay(Game.PlayerData.m_szRoleName, Game.PlayerData.m_u64RoleId.ToString());
				break;
            case CHANNEL_TYPES.msdk:
            case CHANNEL_TYPES.ngame:
			case CHANNEL_TYPES.xiaomi:
			case CHANNEL_TYPES.vietnamese:
			case CHANNEL_TYPES.downjoy:
            case CHANNEL_TYPES.qihoo:
            case CHANNEL_TYPES.wandoujia:
            case CHANNEL_TYPES.uc:
			case CHANNEL_TYPES.oppo:
			case CHANNEL_TYPES.baidu:
            case CHANNEL_TYPES.taiwan:
            case CHANNEL_TYPES.vivo:
                mHandler.Recharge(payIndex);
                break;
            default:
                break;
        }
    }
}
