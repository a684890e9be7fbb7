/// <summary>
/// Starts a Xiaomi SDK payment for the recharge entry at the given index. On Android LaunchPayView
/// hands OnPayCallback straight to XiaoMiSDKProxy.Pay, with the price cast to int, the player's
/// current m_i32RMB, VIP, level, guild, role and server details, the granted amount and a callback
/// URL. On iOS it only shows the wait alert.
/// </summary>
public class XiaoMiRechargeHandler : RechargeHandler
{
    private int mPayIndex;

    public override void Recharge(int payIndex)
    {
        this.mPayIndex = payIndex;
        this.LaunchPayView();
    }

    private void LaunchPayView()
    {
        string obtainAmount;

        cs_game_recharge m_game_recharge = Game.PlayerData.m_kGameRecharges[this.mPayIndex];

        // Index 0 grants m_uiInstantlyObtainRMB; other indexes grant m_uiObtainRMB.
        if (this.mPayIndex == 0)
        {
            obtainAmount = m_game_recharge.m_uiInstantlyObtainRMB.ToString();
        }
        else
        {
            obtainAmount = m_game_recharge.m_uiObtainRMB.ToString();
        }

        if (config.device == DEVICE_TYPES.android)
        {
            // VIP is sent as text such as "vip3", level as a string.
            XiaoMiSDKProxy.Pay(this.OnPayCallback, (int)m_game_recharge.m_uiNeedRechargeRMB, Game.PlayerData.m_i32RMB.ToString(),
                                "vip" + Game.PlayerData.m_i32VipLevel, Game.PlayerData.m_MainChar.m_i32Level.ToString(),
                                Game.PlayerData.m_csUnionName, Game.PlayerData.m_szRoleName, Game.PlayerData.m_u64RoleId.ToString(), Game.CSStart.m_serverName,               
                                obtainAmount, config.url_pay_server + "/pay_callback.php", Game.CSStart.m_serverId.ToString());
        }
        else if (config.device == DEVICE_TYPES.ios)
        {
            PublicTipPanel.ShowAlertWaitDataPermanent();
        }
    }

    private void OnPayCallback(XiaoMiPayCallbackInfo info)
    {
        PublicTipPanel.HideAlertWaitDataPermanent();
    }
}
