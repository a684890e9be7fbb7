/*
 * Starts a Downjoy payment for one recharge entry. Recharge stores the index, then LaunchPayView
 * reads the entry from Game.PlayerData.m_kGameRecharges and, on Android, calls the SDK. The SDK is
 * given OnPayCallback, which hides the waiting alert.
 */
using Games.GlobeDefine;
using UnityEngine;

public class DownJoyRechargeHandler : RechargeHandler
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
        // Entry 0 passes its instant amount as the last argument; other entries pass their normal
        // amount.
        if (mPayIndex == 0)
        {
            szFirstCharge = rechargeData.m_uiInstantlyObtainRMB.ToString();
        }
        else
        {
            szFirstCharge = rechargeData.m_uiObtainRMB.ToString();
        }

        if (config.device == DEVICE_TYPES.android)
        {
            // The description argument is the item name with ":desci" appended, followed by the
            // server and role names and IDs.
            DownjoySDKProxy.Pay
                (new DownjoySDKDefines.OnPayCallBack(this.OnPayCallback),
                 rechargeData.m_uiNeedRechargeRMB,
                 rechargeData.m_szName,
                 rechargeData.m_szName + ":desci",
                 Game.CSStart.m_serverName,
                 Game.PlayerData.m_szRoleName,
                 Game.CSStart.m_serverId.ToString(),
                 Game.PlayerData.m_u64RoleId.ToString(),
                 szFirstCharge);
        }
        else if (config.device == DEVICE_TYPES.ios)
        {
            PublicTipPanel.ShowAlertWaitDataPermanent();
        }
        else
        {
            return;
        }
    }

	private void OnPayCallback(DownjoyPayCallbackInfo info)
	{
        PublicTipPanel.HideAlertWaitDataPermanent();
	}
}
