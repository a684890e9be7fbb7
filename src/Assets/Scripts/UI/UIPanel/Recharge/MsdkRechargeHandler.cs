/*
 * Runs MSDK payments for one recharge entry and recovers from an expired token. LaunchPayView
 * calls MSDKProxy.Pay with OnPay. When OnPay reports TokenExpired it logs in again, and
 * OnRefreshToken then stores the new login info and calls LaunchPayView again for the same
 * mPayIndex. A waiting alert covers each SDK round trip.
 */
using Games.GlobeDefine;
using UnityEngine;

public class MsdkRechargeHandler : RechargeHandler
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
        string szZoneId = MSDKProxy.GetZoneId(Game.CSStart.m_serverId, Game.PlayerData.m_u64RoleId);

		// Defaults to the normal amount; entry 0 replaces it with the instant amount.
		string szFirstCharge = rechargeData.m_uiObtainRMB.ToString();
		if (mPayIndex == 0)
        {
            szFirstCharge = rechargeData.m_uiInstantlyObtainRMB.ToString();
        }

		// Android sends the entry's AndroidItemID and iOS its Apple ID; other devices return
		// before any alert is shown.
		if(config.device == DEVICE_TYPES.android)
		{
			MSDKProxy.Pay(Game.CSStart.m_msdkUserInfo.loginInfo, szFirstCharge, 
				szZoneId, 
				rechargeData.AndroidItemID, OnPay);
		}
		else if(config.device == DEVICE_TYPES.ios)
		{
			MSDKProxy.Pay(Game.CSStart.m_msdkUserInfo.loginInfo, szFirstCharge, 
				szZoneId, 
				rechargeData.m_szAppleAppID, OnPay);
		}
		else
		{
			return;	
		}

        // Reached only after one of the two Pay calls, and hidden again in OnPay.
        PublicTipPanel.ShowAlertWaitDataPermanent();
    }

    private void OnRefreshToken(MSDKDefines.LoginResult result, MsdkLoginInfo loginInfo)
    {
        PublicTipPanel.HideAlertWaitDataPermanent();
        if(MSDKDefines.LoginResult.Success != result)
        {
            PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.authentication_failure_relogin));
            return;
        }
        
        // A refreshed login for a different account is rejected instead of retrying the payment.
        if(Game.CSStart.m_uid != loginInfo.open_id)
        {
            PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.authentication_failure_relogin));
            return;
        }
        
        Game.CSStart.m_msdkUserInfo.loginInfo = loginInfo;
        
        LaunchPayView();
    }
    
    private void OnPay(MSDKDefines.PayResult result, MsdkPayInfo payInfo)
	{
        PublicTipPanel.HideAlertWaitDataPermanent();

        if(MSDKDefines.PayResult.Success == result)
        {
            // A successful payment is reported to DataEyeSDK with the entry's price in CNY and the
            // SDK's pay channel.
            DataEyeSDK.currencyCharge(string.Empty, (double)Game.PlayerData.m_kGameRecharges[mPayIndex].m_uiNeedRechargeRMB, "CNY", payInfo.PayChannel.ToString());
        }
        else if(MSDKDefines.PayResult.TokenExpired == result)
        {
            PublicTipPanel.ShowAlertWaitDataPermanent();
            MSDKProxy.Login(OnRefreshToken);
        } 
	}
}
