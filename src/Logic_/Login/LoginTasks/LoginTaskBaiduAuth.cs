/*
 * Asks the auth server to validate the channel SDK token for the chosen server, then stores the
 * returned session timestamp and signature. StartRequest builds a GET request from the ids in
 * Game.CSStart and the login info saved by the matching login task. OnHttpCompleted either reports
 * a network error or parses the reply. Success dispatches LoginTaskSdkAuth, and both failure
 * popups offer quitting or a retry that simply reissues the request.
 */
using UnityEngine;
using LitJson;
using TcpProto;

public class LoginTaskBaiduAuth : LoginTask
{
    private LoginController mController;
    private HttpRetry httpRequest = new HttpRetry();

    public LoginTaskBaiduAuth(LoginController controller)
    {
        mController = controller;
    }

    public override void StartTask()
    {
        StartRequest();
    }

    private void OnHttpCompleted(WWW www)
    {
        // A transport error shows the network popup, with its own texts, before any parsing is
        // attempted.
        if (www.error != null)
        {
            UI.PromptUI.ShowPopupPanel(
                LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_11),
                LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_21),
                () =>
                {
                    StartRequest();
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

        // These defaults matter: if parsing throws, result stays 0 and the reply is handled as a
        // rejection.
        int result = 0;
        int utc = 0;
        string sign = string.Empty;

        try
        {
            JsonData json_data = JsonMapper.ToObject(www.text);
            result = (int)json_data["result"];
            utc = (int)json_data["utc"];
            sign = (string)json_data["sign"];
        }
        catch (System.Exception error)
        {
            Debuger.Log("Call LoginTaskMsdkAuth::OnHttpCompleted, parse json failed, error:" + error.Message);
        }

        // Only a positive result counts as success; zero or a negative value shows the rejection
        // popup.
        if (result > 0)
        {
            // The int utc is widened to ulong for the session record, and loginStep advances to
            // AUTH_SESSION before the event fires.
            Game.CSStart.m_authSessionUTC = (ulong)utc;
            Game.CSStart.m_authSessionSign = sign;
            Game.CSStart.loginStep = LOGIN_STEP.AUTH_SESSION;
            EventWrapper.Dispatch(GameEvent.LoginTaskSdkAuth);
        }
        else
        {
            UI.PromptUI.ShowPopupPanel(
                    LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_22),
                    LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_23),
                    () =>
                    {
                        StartRequest();
                    },
                    () =>
                    {
                        Utils.GameQuit();
                    },
                    LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1),
                    LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2),
                    config.network_retry_interval_ms);
        }
    }

    private void StartRequest()
    {
        // This info is filled in by the login task's OnLogin callback, so the request depends on
        // that step having run first.
        BaiduLoginInfo baiduLoginInfo = Game.CSStart.m_baiduUserInfo;
        string request_url = config.url_auth_server + "/auth_baidu.php"
                + "?sid=" + Game.CSStart.m_serverId
                + "&uid=" + Game.CSStart.m_uid
                + "&token=" + baiduLoginInfo.token
			    + "&ouid=" + baiduLoginInfo.ouid;

        httpRequest.HttpGet(mController, request_url, 3, 0.5f, OnHttpCompleted);
        Debuger.Log("Login HttpGet:" + config.url_auth_server + "/auth_baidu.php");
    }
}
