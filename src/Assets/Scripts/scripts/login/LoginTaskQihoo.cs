/*
 * Runs the two Qihoo login steps. LoginTaskQihooLogin starts the SDK and stores only the returned
 * login info in Game.CSStart before dispatching LoginTaskSdkLogin. LoginTaskQihooAuth sends the
 * stored token with the server id to the auth server. On a positive result it saves the session
 * time and sign, and also the uid and ouid that the server returns, then sets loginStep to
 * AUTH_SESSION and dispatches LoginTaskSdkAuth. Request errors and non-positive results show a
 * popup offering a retry of the request or quitting the game.
 */
using TcpProto;

public class LoginTaskQihooAuth : LoginTask {
    private LoginController mController;
    /// <summary>
    /// One instance per task, reused by the first request and by each retry started from a popup.
    /// </summary>
    private HttpRetry httpRequest = new HttpRetry();

    public LoginTaskQihooAuth(LoginController controller) {
        mController = controller;
    }

    public override void StartTask() {
        StartRequest();
    }

    private void OnHttpCompleted(UnityEngine.WWW www) {
        Debuger.Log(www.text);
        // The request failed, so the method returns before parsing and stores nothing.
        if (www.error != null) {
            UI.PromptUI.ShowPopupPanel(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_11), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_21), () => {
                StartRequest();
            }, () => {
                Utils.GameQuit();
            }, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2), config.network_retry_interval_ms, 0, UIWidget.Pivot.Center);
            return;
        }

        // These defaults keep result at 0 when the body cannot be parsed, which routes to the
        // failure popup. An exception partway through leaves the fields after it empty.
        int result = 0;
        int utc = 0;
        string sign = string.Empty;
        string ouid = string.Empty;
        string uid = string.Empty;
        try {
            LitJson.JsonData jsonObj = LitJson.JsonMapper.ToObject(www.text);
            result = (int)jsonObj["result"];
            utc = (int)jsonObj["utc"];
            sign = (string)jsonObj["sign"];
            ouid = (string)jsonObj["ouid"];
            uid = (string)jsonObj["uid"];
            // For this channel the uid comes from the auth response, not from the SDK login.
            Debuger.Log("uid from sercer: " + uid);
        } catch (System.Exception ex) {
            Debuger.Log($"Call LoginTaskMsdkAuth::OnHttpCompleted, parse json failed, error:{ex.Message}");
        }

        // Only a result above 0 counts as success. For example, result 1, utc 12345 and uid 42
        // stores 12345 as the session time and 42 as m_uid.
        if (result > 0) {
            Game.CSStart.m_authSessionUTC = (ulong)utc;
            Game.CSStart.m_authSessionSign = sign;
            Game.CSStart.loginStep = LOGIN_STEP.AUTH_SESSION;
            Game.CSStart.m_uid = uid;
            Game.CSStart.m_ouid = ouid;
            EventWrapper.Dispatch(GameEvent.LoginTaskSdkAuth);
        } else {
            UI.PromptUI.ShowPopupPanel(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_22), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_23), () => {
                StartRequest();
            }, () => {
                Utils.GameQuit();
            }, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2), config.network_retry_interval_ms, 0, UIWidget.Pivot.Center);
        }
    }

    /// <summary>
    /// Unlike the other values here, the uid is not in the URL. For example, sid 7 and token T give
    /// auth_qihoo.php?sid=7&amp;token=T.
    /// </summary>
    private void StartRequest() {
        string api = "auth_qihoo";
        QihooLoginInfo qihooInfo = Game.CSStart.m_qihooUserInfo;

        string url = config.url_auth_server + "/" + api + ".php?sid=" + Game.CSStart.m_serverId + "&token=" + qihooInfo.token;
        httpRequest.HttpGet(mController, url, 3, 0.5f, OnHttpCompleted);
        Debuger.Log(config.url_auth_server + "/" + api + ".php");
    }
}


public class LoginTaskQihooLogin : LoginTask {
    private LoginController mController;

    public LoginTaskQihooLogin(LoginController controller) {
        mController = controller;
    }

    public override void StartTask() {
        // Any device other than ios is treated as Android. Panels are hidden and cameras enabled
        // before the SDK starts.
        QihooSDKProxy.Platform = (config.device == DEVICE_TYPES.ios)
            ? QihooSDKDefines.PlatformType.PLATFORM_IOS
            : QihooSDKDefines.PlatformType.PLATFORM_ANDROID;

        mController.loginPanel.SetActive(false);
        mController.developLoginPanel.SetActive(false);
        mController.cameraScene.enabled = true;
        mController.cameraUI.enabled = true;

        StartLogin();
    }

    private void StartLogin() {
        // The Init callbacks show and hide the permanent wait panel. Login answers through
        // OnLogin.
        QihooSDKProxy.Init(() => { PublicTipPanel.ShowAlertWaitDataPermanent(); }, () => {
            PublicTipPanel.HideAlertWaitDataPermanent();
        });
        QihooSDKProxy.Login(OnLogin);
    }

    /// <summary>
    /// No uid is set here, because the auth step fills m_uid from the server response.
    /// </summary>
    private void OnLogin(QihooLoginInfo loginInfo) {
        Game.CSStart.m_qihooUserInfo = loginInfo;
        EventWrapper.Dispatch(GameEvent.LoginTaskSdkLogin);
    }
}
