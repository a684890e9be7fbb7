/// <summary>
/// Starts a UC SDK payment for the recharge entry at the given index. On Android LaunchPayView
/// registers OnPayCallback and passes server ID, role ID, name and level, the unscaled price, a
/// callback URL and the granted amount to UCSDKProxy.Pay. On iOS it only shows the wait alert.
/// </summary>
public class UCRechargeHandler : RechargeHandler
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

        // Index 0 grants m_uiInstantlyObtainRMB; others grant m_uiObtainRMB.
        if (this.mPayIndex == 0)
        {
            s = m_game_recharge.m_uiInstantlyObtainRMB.ToString();
        }
        else
        {
            s = m_game_recharge.m_uiObtainRMB.ToString();
        }

        UCCallback.onPay = OnPayCallback;
        if (config.device == DEVICE_TYPES.android)
        {
            UCSDKProxy.Pay(Game.CSStart.m_serverId, Game.PlayerData.m_u64RoleId.ToString(), Game.PlayerData.m_szRoleName, Game.PlayerData.m_MainChar.m_i32Level.ToString(), m_game_recharge.m_uiNeedRechargeRMB, config.url_pay_server + "/pay_callback.php", s);
        }
        else if(config.device == DEVICE_TYPES.ios)
        {
            PublicTipPanel.ShowAlertWaitDataPermanent();            
        }
    }

    private void OnPayCallback(UCPayCallbackInfo info)
    {
        PublicTipPanel.HideAlertWaitDataPermanent();
    }
}
