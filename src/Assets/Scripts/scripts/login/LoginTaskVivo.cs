/*
 * Runs the two Vivo login steps. LoginTaskVivoLogin sets the SDK platform, hides the login panels
 * and either calls the SDK's Relogin or starts and logs in, depending on
 * Game.CSStart.m_return2LoginType. Both paths end in OnLogin, which stores the user id and login
 * info and dispatches LoginTaskSdkLogin. LoginTaskVivoAuth then sends server id, uid, ouid and
 * token to the auth server. On a positive result it saves the session time and sign, sets
 * loginStep to AUTH_SESSION and dispatches LoginTaskSdkAuth; failures show a popup that retries or
 * quits.
 */
using TcpProto;

public class LoginTaskVivoAuth : LoginTask {
    private LoginController mController;
    /// <summary>
    /// One instance per task, shared by the first request and every retry started from a popup.
    /// </summary>
    private HttpRetry httpRequest = new HttpRetry();

    public LoginTaskVivoAuth(LoginController controller) {
        mController = controller;
    }

    public override void StartTask() {
        StartRequest();
    }

    /// <summary>
    /// Logs the raw body before checking for an error, so failed responses are logged too.
    /// </summary>
    private void OnHttpCompleted(UnityEngine.WWW www) {
        Debuger.Log(www.text);
        // A request error returns before any parsing, and Game.CSStart is left unchanged.
        if (www.error != null) {
            UI.PromptUI.ShowPopupPanel(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_11), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_21), () => {
                StartRequest();
            }, () => {
                Utils.GameQuit();
            }, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2), config.network_retry_interval_ms, 0, UIWidget.Pivot.Center);
            return;
        }

        // If the body cannot be parsed, result stays 0 and the failure popup appears. A failure
        // after result is read leaves utc and sign at their defaults.
        int result = 0;
        int utc = 0;
        string sign = string.Empty;
        try {
            LitJson.JsonData jsonObj = LitJson.JsonMapper.ToObject(www.text);
            result = (int)jsonObj["result"];
            utc = (int)jsonObj["utc"];
            sign = (string)jsonObj["sign"];
        } catch (System.Exception ex) {
            Debuger.Log($"Call LoginTaskMsdkAuth::OnHttpCompleted, parse json failed, error:{ex.Message}");
        }

        // Success needs a result above 0. For example, result 1 and utc 12345 store 12345 as the
        // session time, while 0 or below shows the popup.
        if (result > 0) {
            Game.CSStart.m_authSessionUTC = (ulong)utc;
            Game.CSStart.m_authSessionSign = sign;
            Game.CSStart.loginStep = LOGIN_STEP.AUTH_SESSION;
            EventWrapper.Dispatch(GameEvent.LoginTaskSdkAuth);
        } else {
            UI.PromptUI.ShowPopupPanel(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_22), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_23), () => {
                StartRequest();
            }, () => {
                Utils.GameQuit();
            }, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2), config.network_retry_interval_ms, 0, UIWidget.Pivot.Center);
        }
    }

    private void StartRequest() {
        string api = "auth_vivo";
        VivoLoginInfo vivoInfo = Game.CSStart.m_vivoUserInfo;
        // Uses m_uid together with ouid and token from the stored info. For example, sid 7, uid
        // 42, ouid O and token T give auth_vivo.php?sid=7&uid=42&ouid=O&token=T.
        string url = config.url_auth_server + "/" + api + ".php?sid=" + Game.CSStart.m_serverId + "&uid=" + Game.CSStart.m_uid + "&ouid=" + vivoInfo.ouid + "&token="+vivoInfo.token;
        httpRequest.HttpGet(mController, url, 3, 0.5f, OnHttpCompleted);
        // Logs only the endpoint, not the query string, so the token is not written by this line.
        Debuger.Log(config.url_auth_server + "/" + api + ".php");
    }
}


public class LoginTaskVivoLogin : LoginTask {
    private LoginController mController;

    public LoginTaskVivoLogin(LoginController controller) {
        mController = controller;
    }

    public override void StartTask() {
        // Any device other than ios is set to Android. Panels are hidden and cameras enabled on
        // both login paths.
        VivoSDKProxy.Platform = config.device == DEVICE_TYPES.ios ? VivoSDKDefines.PlatformType.iOS : VivoSDKDefines.PlatformType.Android;
        mController.loginPanel.SetActive(false);
        mController.developLoginPanel.SetActive(false);
        mController.cameraScene.enabled = true;
        mController.cameraUI.enabled = true;
        // Only Return2LoginTypes.SdkLogin goes to ReLogin. Any other value runs Init and a fresh
        // Login.
        if (Game.CSStart.m_return2LoginType == Return2LoginTypes.SdkLogin) {
            ReLogin();
        } else {
            StartLogin();
        }
    }

    private void StartLogin() {
        // Init's callbacks show and hide the permanent wait panel. Login answers through OnLogin.
        VivoSDKProxy.Init(() => { PublicTipPanel.ShowAlertWaitDataPermanent(); }, () => { PublicTipPanel.HideAlertWaitDataPermanent(); });
        VivoSDKProxy.Login(OnLogin);
    }

    /// <summary>
    /// Calls the SDK's Relogin directly without running Init first. It reports through the same
    /// OnLogin.
    /// </summary>
    private void ReLogin() {
        VivoSDKProxy.Relogin(OnLogin);
    }

    /// <summary>
    /// Stores the uid and the info whose ouid and token the auth URL later reads.
    /// </summary>
    private void OnLogin(VivoLoginInfo loginInfo) {
        Game.CSStart.m_uid = loginInfo.user_id;
        Game.CSStart.m_vivoUserInfo = loginInfo;
        EventWrapper.Dispatch(GameEvent.LoginTaskSdkLogin);
    }
}
