using UnityEngine;
using TcpProto;

/// <summary>
/// 与上次同一帐号登录: 查询上次进入的大区, 能进入就直接去登录验证, 找不到或在维护时去选服
/// </summary>
public class LoginProcedureQueryServerInfo : LoginProcedure
{
    private HttpRetry httpRequest = new HttpRetry();

    public LoginProcedureQueryServerInfo(LoginController controller)
        : base(controller)
    {

    }

    public override void OnStart()
    {
        QueryServerInfo();
    }

    public override void OnUpdate()
    {
    }

    public override void OnEnd()
    {
    }

    private void QueryServerInfo()
    {
        string path_file_empty = (config.list_server_mode == LIST_SERVER_MODES.show_hide) ? "list_all.php" : "list_server.php";
        string url = config.url_list_server + "/" + path_file_empty + "?user_id=" + Game.CSStart.m_uid;

        httpRequest.HttpGet(controller, url, 3, 0.5f, OnQueryCompleted);
    }

    private void OnQueryCompleted(WWW www)
    {
        if (www.error != null)
        {
            UI.PromptUI.ShowPopupPanel(
                LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_11),
                LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_18),
                () =>
                {
                    QueryServerInfo();
                },
                () =>
                {
                    Utils.GameQuit();
                },
                LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1),
                LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2),
                config.network_retry_interval_ms);

            return;
        }

        GameZoneInfo info = FindGameZone(www.text, controller.LastLoginInfo.ServerId);

        if (info == null || info.status == GameZoneStatuses.Maintenance)
        {
            controller.SwitchProcedure(new LoginProcedureSelectServer(controller));
            return;
        }

        controller.SelectedGameZone = info;
        Game.CSStart.m_serverId = info.sid;
        Game.CSStart.m_serverIp = info.host;
        Game.CSStart.m_serverPort = info.port;
        Game.CSStart.m_serverName = info.name;
        controller.SwitchProcedure(new LoginProcedureSdkAuth(controller));
    }

    //列表(登录过的, 推荐的, 全部)里编号为sid的大区
    private GameZoneInfo FindGameZone(string httpReponseData, int sid)
    {
        try
        {
            return LoginProcedureSelectServer.ReadGameZoneList(httpReponseData).FindGameZone(sid);
        }
        catch (System.Exception error)
        {
            Debuger.Log("LoginProcedureQueryServerInfo::FindGameZone, parse json failed, error:" + error.Message);
        }

        return null;
    }
}
