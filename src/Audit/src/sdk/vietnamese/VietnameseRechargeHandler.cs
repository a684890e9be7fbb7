/// <summary>
/// Starts a Vietnamese SDK payment for the recharge entry at the given index. LaunchPayView
/// registers OnPayCallback and calls VietnameseSDKProxy.Pay with a per-platform product ID, the
/// price cast to int, a fixed 40, and server and role IDs.
/// </summary>
public class VietnameseRechargeHandler : RechargeHandler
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
        string s;

        if (this.mPayIndex == 0)
        {
            s = m_game_recharge.m_uiInstantlyObtainRMB.ToString();
        }
        else
        {
            s = m_game_recharge.m_uiObtainRMB.ToString();
        }

        // Set with =, so it replaces any earlier pay handler; it is set before Pay so the reply
        // has a target.
        VietnameseCallback.onPay = OnPayCallback;
        if (config.device == DEVICE_TYPES.android)
        {           
            VietnameseSDKProxy.Pay(m_game_recharge.AndroidItemID, (int)m_game_recharge.m_uiNeedRechargeRMB, 40, Game.CSStart.m_serverId.ToString(), Game.PlayerData.m_u64RoleId.ToString());
        }
        else if (config.device == DEVICE_TYPES.ios)
        {
            // The wait alert shown here stays up until OnPayCallback hides it.
            PublicTipPanel.ShowAlertWaitDataPermanent();
            VietnameseSDKProxy.Pay(m_game_recharge.m_szAppleAppID, (int)m_game_recharge.m_uiNeedRechargeRMB, 40, Game.CSStart.m_serverId.ToString(), Game.PlayerData.m_u64RoleId.ToString());
        }
    }

    private void OnPayCallback(VietnamesePayCallbackInfo info)
    {
        PublicTipPanel.HideAlertWaitDataPermanent();
    }

}
