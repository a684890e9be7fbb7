/*
 * Starts an Oppo payment for one recharge entry. It registers OnPayCallback on the static
 * OppoCallback.onPay hook, then on Android calls the SDK with the entry's item ID and name.
 */
using Games.GlobeDefine;
using UnityEngine;

public class OppoRechargeHandler: RechargeHandler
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
        if (mPayIndex == 0)
        {
            // Entry 0 sends its instant amount; other entries send their normal amount.
            szFirstCharge = rechargeData.m_uiInstantlyObtainRMB.ToString();
        }
        else
        {
            szFirstCharge = rechargeData.m_uiObtainRMB.ToString();
        }

        // The hook is set before paying so the SDK's reply reaches this handler instance.
        OppoCallback.onPay = OnPayCallback;
        if (config.device == DEVICE_TYPES.android)
        {
            // Passes a notify address built from config.url_pay_server, the price cast to int and
            // multiplied by 100, then the role ID, server ID and the amount chosen above.
            OppoSDKProxy.Pay(
				rechargeData.AndroidItemID,
                rechargeData.m_szName,
				config.url_pay_server + "/pay_callback.php",
                (int)rechargeData.m_uiNeedRechargeRMB * 100,
                Game.PlayerData.m_u64RoleId.ToString(),
                Game.CSStart.m_serverId.ToString(),
                szFirstCharge);
        }
		else if(config.device == DEVICE_TYPES.ios)
		{
            PublicTipPanel.ShowAlertWaitDataPermanent();
            
		}
		else
		{
			return;	
		}
    }


    private void OnPayCallback(OppoPayCallbackInfo info)
    {
        PublicTipPanel.HideAlertWaitDataPermanent();
    }


}
