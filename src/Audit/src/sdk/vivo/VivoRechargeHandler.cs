/// <summary>
/// Starts a vivo SDK payment for the recharge entry at the given index. LaunchPayView builds the
/// item title and granted amount and registers OnPayCallback. On Android it passes price, role,
/// VIP, guild and server details plus a callback URL to VivoSDKProxy.Pay; on iOS it only shows the
/// wait alert.
/// </summary>
public class VivoRechargeHandler : RechargeHandler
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
        // Index 0 uses the entry name as the title; other indexes use the granted amount, e.g. 60
        // gives "60元宝".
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

        VivoCallback.onPay = OnPayCallback;
        if (config.device == DEVICE_TYPES.android)
        {
            // The price is scaled by 100, e.g. 6 is sent as "600"; VIP goes as text such as
            // "vip3".
            VivoSDKProxy.Pay(title, m_game_recharge.AndroidItemID, (m_game_recharge.m_uiNeedRechargeRMB * 100f).ToString(),
                obtainAmount, "vip" + Game.PlayerData.m_i32VipLevel,
                Game.PlayerData.m_MainChar.m_i32Level, Game.PlayerData.m_csUnionName, Game.PlayerData.m_u64RoleId.ToString(),
                Game.PlayerData.m_szRoleName, Game.CSStart.m_serverId.ToString(), Game.CSStart.m_serverName,
                config.url_pay_server + "/pay_callback.php");
        }
        else if (config.device == DEVICE_TYPES.ios)
        {
            PublicTipPanel.ShowAlertWaitDataPermanent();
        }
    }

    private void OnPayCallback(VivoPayCallbackInfo info)
    {
        PublicTipPanel.HideAlertWaitDataPermanent();
    }
}
