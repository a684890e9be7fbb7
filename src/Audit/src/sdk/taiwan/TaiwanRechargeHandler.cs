/// <summary>
/// Starts a Taiwan SDK payment for the recharge entry at the given index. Recharge stores the
/// index. LaunchPayView then picks the amount to grant, registers OnPayCallback and passes a
/// platform-specific product ID with server and role IDs to TaiwanSDKProxy.Pay.
/// </summary>
public class TaiwanRechargeHandler : RechargeHandler
{
    private int mPayIndex;

    public override void Recharge(int payIndex)
    {
        this.mPayIndex = payIndex;
        this.LaunchPayView();
    }

    private void LaunchPayView()
    {
        cs_game_recharge m_game_recharge = Game.PlayerData.m_kGameRecharges[this.mPayIndex];
        string obtainAmount;
        // Index 0 grants m_uiInstantlyObtainRMB; every other index grants m_uiObtainRMB.
        if (this.mPayIndex == 0)
        {
            obtainAmount = m_game_recharge.m_uiInstantlyObtainRMB.ToString();
        }
        else
        {
            obtainAmount = m_game_recharge.m_uiObtainRMB.ToString();
        }

        TaiwanCallback.onPay = OnPayCallback;
        if(config.device == DEVICE_TYPES.android)
        {
            TaiwanSDKProxy.Pay(m_game_recharge.AndroidItemID, Game.CSStart.m_serverId.ToString(), Game.PlayerData.m_u64RoleId.ToString(), obtainAmount);
        }
        else if(config.device == DEVICE_TYPES.ios)
        {
            // iOS uses the Apple product ID instead of AndroidItemID.
            TaiwanSDKProxy.Pay(m_game_recharge.m_szAppleAppID, Game.CSStart.m_serverId.ToString(), Game.PlayerData.m_u64RoleId.ToString(), obtainAmount);
        }
    }

    private void OnPayCallback(NGamePayCallbackInfo info)
    {
        PublicTipPanel.HideAlertWaitDataPermanent();
    }

}
