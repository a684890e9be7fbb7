/*
 * Starts an NGame payment for one recharge entry, sending the Android item ID or the Apple ID
 * depending on the device. OnPayCallback hides the waiting alert that the iOS path shows.
 */
using Games.GlobeDefine;
using UnityEngine;

public class NGameRechargeHandler : RechargeHandler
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
        // Entry 0 sends its instant amount; other entries send their normal amount.
        if (mPayIndex == 0)
        {
            szFirstCharge = rechargeData.m_uiInstantlyObtainRMB.ToString();
        }
        else
        {
            szFirstCharge = rechargeData.m_uiObtainRMB.ToString();
        }

		if(config.device == DEVICE_TYPES.android)
		{
		    // The price is sent as a string, and the last argument is true when the player's
		    // m_uiRechargeRMB total is nonzero.
		    NGameSDKProxy.Pay(new NGameSDKDefines.OnPayCallBack(this.OnPayCallback),
                rechargeData.AndroidItemID,
                Game.PlayerData.m_szRoleName,
                szFirstCharge,
                rechargeData.m_uiNeedRechargeRMB.ToString(),
                Game.PlayerData.m_uiRechargeRMB != 0);
		}
		else if(config.device == DEVICE_TYPES.ios)
		{
            PublicTipPanel.ShowAlertWaitDataPermanent();
            NGameSDKProxy.Pay(new NGameSDKDefines.OnPayCallBack(this.OnPayCallback),
                rechargeData.m_szAppleAppID,
                Game.PlayerData.m_szRoleName,
                szFirstCharge,
                rechargeData.m_uiNeedRechargeRMB.ToString(),
                Game.PlayerData.m_uiRechargeRMB != 0);
		}
		else
		{
			return;	
		}
    }

	private void OnPayCallback(NGamePayCallbackInfo info)
	{
        PublicTipPanel.HideAlertWaitDataPermanent();
	}
}
