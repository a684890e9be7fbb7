/// <summary>
/// Starts a Qihoo SDK payment for the recharge entry chosen by index, on Android or iOS. Recharge
/// stores the index. LaunchPayView then reads the entry, picks the amount to grant, hooks the pay
/// callback and calls QihooSDKProxy.Pay. On iOS a wait alert is shown first, and OnPayCallback
/// hides it.
/// </summary>
public class QihooRechargeHandler : RechargeHandler
{
    private int mPayIndex;

    public override void Recharge(int payIndex)
    {
        this.mPayIndex = payIndex;
        this.LaunchPayView();
    }

    private void LaunchPayView()
    {
        // mPayIndex must be a valid index into m_kGameRecharges.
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
        QihooCallback.onPay = OnPayCallback;
        if (config.device == DEVICE_TYPES.android)
        {
            // Android sends the price times 100, e.g. 6 becomes "600"; the iOS call below sends it
            // unscaled.
            QihooSDKProxy.Pay(Game.CSStart.m_ouid, ((m_game_recharge.m_uiNeedRechargeRMB * 100f)).ToString(), Game.CSStart.m_serverId.ToString(), Game.PlayerData.m_u64RoleId.ToString(), s, m_game_recharge.m_szName, m_game_recharge.AndroidItemID, config.url_pay_server + "/pay_callback.php");
            Debuger.Log("uid from local: " + Game.CSStart.m_ouid);
        }
        else if (config.device == DEVICE_TYPES.ios)
        {
            PublicTipPanel.ShowAlertWaitDataPermanent();
            QihooSDKProxy.Pay(Game.CSStart.m_ouid, m_game_recharge.m_uiNeedRechargeRMB.ToString(), Game.CSStart.m_serverId.ToString(), Game.PlayerData.m_u64RoleId.ToString(), s, m_game_recharge.m_szName, m_game_recharge.AndroidItemID, config.url_pay_server + "/pay_callback.php");
        }
    }

    private void OnPayCallback(QihooPayCallbackInfo info)
    {
        PublicTipPanel.HideAlertWaitDataPermanent();
    }
}
