/// <summary>
/// Starts a Wandoujia SDK payment for the recharge entry at the given index. LaunchPayView builds
/// the title and granted amount, registers OnPayCallback, and on Android calls
/// WandoujiaSDKProxy.Pay; on iOS it only shows the wait alert.
/// </summary>
public class WandoujiaRechargeHandler : RechargeHandler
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
        string title = string.Empty;
        // Index 0 titles the item with its name; other indexes use the granted amount followed by
        // "元宝".
        if (this.mPayIndex == 0)
        {
            obtainAmount = m_game_recharge.m_uiInstantlyObtainRMB.ToString();
            title = m_game_recharge.m_szName;
        }
        else
        {
            obtainAmount = m_game_recharge.m_uiObtainRMB.ToString();
            title = obtainAmount + "元宝";
        }

        WandoujiaCallback.onPay = OnPayCallback;
        if (config.device == DEVICE_TYPES.android)
        {
            // The price is converted to long before multiplying by 100, so the product is computed
            // in 64 bits, e.g. 6 becomes 600.
            WandoujiaSDKProxy.Pay(title, (((long)m_game_recharge.m_uiNeedRechargeRMB) * 100), Game.CSStart.m_serverId.ToString(),
                Game.PlayerData.m_u64RoleId.ToString(), obtainAmount);
        }
        else if (config.device == DEVICE_TYPES.ios)
        {
            PublicTipPanel.ShowAlertWaitDataPermanent();
        }
    }

    private void OnPayCallback(WandoujiaPayCallbackInfo info)
    {
        PublicTipPanel.HideAlertWaitDataPermanent();
    }
}
