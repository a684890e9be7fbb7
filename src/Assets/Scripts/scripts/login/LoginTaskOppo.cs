/*
 * Runs the two Oppo steps of the login flow. LoginTaskOppoLogin starts the SDK and, in its login
 * callback, stores the user id and Oppo login info in Game.CSStart, then dispatches
 * LoginTaskSdkLogin. LoginTaskOppoAuth reads that stored info to build a GET request to the auth
 * server. On a positive result it saves the session time and sign, sets loginStep to AUTH_SESSION
 * and dispatches LoginTaskSdkAuth. A network error or a non-positive result shows a popup whose
 * two callbacks either repeat the request or quit the game.
 */
using TcpProto;

public class LoginTaskOppoAuth : LoginTask {
    private LoginController mController;
    /// <summary>
    /// Created once per task, so the first request and every retry started from a popup go through
    /// the same HttpRetry object.
    /// </summary>
    private HttpRetry httpRequest = new HttpRetry();

    public LoginTaskOppoAuth(LoginController controller) {
        mController = controller;
    }

    public override void StartTask() {
        StartRequest();
    }

    private void OnHttpCompleted(UnityEngine.WWW www) {
        Debuger.Log(www.text);
        // A non-null error means the request failed. The method returns before parsing, so
        // Game.CSStart is left unchanged.
        if (www.error != null) {
            UI.PromptUI.ShowPopupPanel(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_11), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_21), () => {
                StartRequest();
            }, () => {
                Utils.GameQuit();
            }, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2), config.network_retry_interval_ms, 0, UIWidget.Pivot.Center);
            return;
        }

        // With these defaults, a body that cannot be parsed leaves result at 0 and lands in the
        // failure popup. Fields are read in order, so an exception after result is read leaves utc
        // and sign at their defaults.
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

        // Only a strictly positive result counts as success. For example, result 1, utc 12345 and
        // sign s stores 12345 and s, while a result of 0 or below shows the popup.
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

    /// <summary>
    /// Rebuilds the URL from Game.CSStart on every call, so a retry uses the current values. For
    /// example, sid 7, uid 42, token T and secret S give
    /// auth_oppo.php?sid=7&amp;uid=42&amp;token=T&amp;tokensecret=S.
    /// </summary>
    private void StartRequest() {
        string api = "auth_oppo";
        OppoLoginInfo oppoInfo = Game.CSStart.m_oppoUserInfo;
        string url = config.url_auth_server + "/" + api + ".php?sid=" + Game.CSStart.m_serverId + "&uid=" + Game.CSStart.m_uid + "&token=" + oppoInfo.token + "&tokensecret=" + oppoInfo.tokensecret;
        httpRequest.HttpGet(mController, url, 3, 0.5f, OnHttpCompleted);
        // Logs only the endpoint, not the query string, so the token and secret are not written by
        // this line.
        Debuger.Log(config.url_auth_server + "/" + api + ".php");
    }
}


public class LoginTaskOppoLogin : LoginTask {
    private LoginController mController;

    public LoginTaskOppoLogin(LoginController controller) {
        mController = controller;
    }

    public override void StartTask() {
        // Any device other than ios gets the Android platform. The login panels are hidden and
        // both cameras enabled before the SDK starts.
        OppoSDKProxy.Platform = config.device == DEVICE_TYPES.ios ? OppoSDKDefines.PlatformType.PLATFORM_IOS : OppoSDKDefines.PlatformType.PLATFORM_ANDROID;
        mController.loginPanel.SetActive(false);
        mController.developLoginPanel.SetActive(false);
        mController.cameraScene.enabled = true;
        mController.cameraUI.enabled = true;

        StartLogin();
    }

    private void StartLogin() {
        // Init's two callbacks show and hide the permanent wait panel. Login reports back through
        // OnLogin.
        OppoSDKProxy.Init(() => { PublicTipPanel.ShowAlertWaitDataPermanent(); }, () => { PublicTipPanel.HideAlertWaitDataPermanent(); });
        OppoSDKProxy.Login(OnLogin);
    }

    /// <summary>
    /// Stores the uid that the auth URL sends and the info that supplies its token and secret.
    /// </summary>
    private void OnLogin(OppoLoginInfo loginInfo) {
        Game.CSStart.m_uid = loginInfo.user_id;
        Game.CSStart.m_oppoUserInfo = loginInfo;
        EventWrapper.Dispatch(GameEvent.LoginTaskSdkLogin);
    }
}
