/*
 * Starts a Baidu payment for one entry of Game.PlayerData.m_kGameRecharges. Recharge stores the
 * index, LaunchPayView calls the SDK, and the static BaiduCallback.onPay hook hides the waiting
 * alert when the SDK replies.
 */
using Games.GlobeDefine;

using UnityEngine;


public class BaiduRechargeHandler: RechargeHandler
{
	private int mPayIndex = 0;
	
	public override void Recharge(int payIndex)
	{
		mPayIndex = payIndex;
		LaunchPayView();
	}
	
	private void LaunchPayView()
	{
		cs_game_recharge rechargeData = Game.PlayerData.m_kGameRecharges[mPayIndex];
		string szFirstCharge;
		// Entry 0 sends its instant amount; every other entry sends its normal amount.
		if (mPayIndex == 0)
		{
			szFirstCharge = rechargeData.m_uiInstantlyObtainRMB.ToString();
		}
		else
		{
			szFirstCharge = rechargeData.m_uiObtainRMB.ToString();
		}

		// Android passes the price multiplied by 100; iOS passes it unscaled and shows a waiting
		// alert. Other devices do nothing.
		BaiduCallback.onPay = OnPayCallback;
		if(config.device == DEVICE_TYPES.android)
		{
			BaiduSDKProxy.Pay((long)rechargeData.m_uiNeedRechargeRMB * 100, 
				Game.CSStart.m_serverId.ToString(), 
				Game.PlayerData.m_u64RoleId.ToString(),
				szFirstCharge);
		}
		else if(config.device == DEVICE_TYPES.ios)
		{
			PublicTipPanel.ShowAlertWaitDataPermanent();
			BaiduSDKProxy.Pay((long)rechargeData.m_uiNeedRechargeRMB, 
				Game.CSStart.m_serverId.ToString(), 
				Game.PlayerData.m_u64RoleId.ToString(),
				szFirstCharge);
		}
		else
		{
			return;	
		}
	}
	
	private void OnPayCallback(BaiduPayCallbackInfo info)
	{
		PublicTipPanel.HideAlertWaitDataPermanent();
	}
}
