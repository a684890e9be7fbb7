using UnityEngine;

/// <summary>
/// 连接选中的游戏服务器并登录(AUTH_SESSION), 成功后进入角色场景
/// </summary>
public class LoginProcedureConnectGameServer : LoginProcedure
{
    public LoginProcedureConnectGameServer(LoginController controller)
        : base(controller)
    {

    }

    public override void OnStart()
    {
        RegisterEvent(GameEvent.AuthSessionSucc, OnAuthSessionSuccess);

        //这次连接的玩家会话(玩家数据, 消息编码)
        Game.CSStart.InitPlayer();

        //连不上或断开时提示重连, 连上后重新登录
        Game.CSStart.m_csPlayer.m_ReconnecHandler = new cs_reconnect_handler(
            delegate() {
                return true;
            },
            delegate() {
                RequestLogin();
            },
            delegate() {
                Utils.GameQuit();
            },
            Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1), // 重试(按钮)
            Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2), // 退出游戏(按钮)
            Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_3), // 连接失败
            Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_4), // 连接游戏服务器失败,请重试
            Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_5), // 请求超时
            Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_6)  // 请检查网络后重试
        );

        Game.CSStart.Connect2GameServer(OnConnect);
    }

    public override void OnUpdate()
    {
    }

    public override void OnEnd()
    {
    }

    private void OnConnect(cs_network.ConnectResult result)
    {
        if (result == cs_network.ConnectResult.Success)
        {
            RequestLogin();
        }
        else
        {
            Game.CSStart.m_csPlayer.m_ReconnecHandler.OnNetworkDisconnected();
        }
    }

    private void RequestLogin()
    {
        //开发登录没有第三方验证, 用帐号登录
        if (config.device == DEVICE_TYPES.develop || config.channel == CHANNEL_TYPES.develop)
        {
            Game.NetworkRequest.RequestLogin(Game.CSStart.m_uid, "1");
        }
        else
        {
            Game.NetworkRequest.RequestLogin2();
        }
    }

    private void OnAuthSessionSuccess()
    {
        GlobalScene.StartLoad("Role");
    }
}
