/*
 * Runs the two Taiwan login steps. LoginTaskTaiwanLogin starts the SDK and stores the returned
 * user id and login info in Game.CSStart, then dispatches LoginTaskSdkLogin. LoginTaskTaiwanAuth
 * reads that info to build a GET request with token, server id and uid. On a positive result it
 * saves the session time and sign, sets loginStep to AUTH_SESSION and dispatches LoginTaskSdkAuth.
 * Request errors and non-positive results show a popup whose callbacks either resend the request
 * or quit the game.
 */
using TcpProto;

public class LoginTaskTaiwanAuth : LoginTask {
    private LoginController mController;
    /// <summary>
    /// Shared by the first request and every retry that StartRequest issues from a popup.
    /// </summary>
    private HttpRetry httpRequest = new HttpRetry();

    public LoginTaskTaiwanAuth(LoginController controller) {
        mController = controller;
    }

    public override void StartTask() {
        StartRequest();
    }

    /// <summary>
    /// The response body is not logged in this callback, only parse failures.
    /// </summary>
    private void OnHttpCompleted(UnityEngine.WWW www) {
        // A request error returns before parsing, so no session data is written.
        if (www.error != null) {
            UI.PromptUI.ShowPopupPanel(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_11), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_21), () => {
                StartRequest();
            }, () => {
                Utils.GameQuit();
            }, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2), config.network_retry_interval_ms, 0, UIWidget.Pivot.Center);
            return;
        }

        // If the body cannot be parsed, result stays 0 and the failure popup is shown. A failure
        // after result is read leaves utc and sign at their defaults.
        int result = 0;
        int utc = 0;
        int flagged = 0;
        string sign = string.Empty;
        try {
            LitJson.JsonData jsonObj = LitJson.JsonMapper.ToObject(www.text);
            result = (int)jsonObj["result"];
            utc = (int)jsonObj["utc"];
            sign = (string)jsonObj["sign"];

        } catch (System.Exception ex) {
            Debuger.Log($"Call LoginTaskMsdkAuth::OnHttpCompleted, parse json failed, error:{ex.Message}");
        }

        // Success requires a result above 0. For example, result 2 with utc 12345 stores 12345 as
        // the session time, while a result of 0 or below triggers the popup.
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
        TaiwanLoginInfo taiwanInfo = Game.CSStart.m_taiwanUserInfo;
        // The uid comes from the stored login info rather than m_uid, though OnLogin sets both
        // from the same user_id. For example, token T, sid 7 and uid 42 give
        // auth_taiwan.php?token=T&sid=7&uid=42.
        string url = config.url_auth_server + "/" + "auth_taiwan" + ".php?token=" + taiwanInfo.token + "&sid=" + Game.CSStart.m_serverId + "&uid=" + taiwanInfo.user_id;
        httpRequest.HttpGet(mController, url, 3, 0.5f, OnHttpCompleted);
    }
}


public class LoginTaskTaiwanLogin : LoginTask {
    private LoginController mController;

    public LoginTaskTaiwanLogin(LoginController controller) {
        mController = controller;
    }

    public override void StartTask() {
        // Every device other than ios uses the Android platform. Panels are hidden and cameras
        // enabled before the SDK starts.
        TaiwanSDKProxy.Platform = (config.device == DEVICE_TYPES.ios)
            ? TaiwanSDKDefines.PlatformType.PLATFORM_IOS
            : TaiwanSDKDefines.PlatformType.PLATFORM_ANDROID;

        mController.loginPanel.SetActive(false);
        mController.developLoginPanel.SetActive(false);
        mController.cameraScene.enabled = true;
        mController.cameraUI.enabled = true;

        StartLogin();
    }

    private void StartLogin() {
        Debuger.Log("bladebeauty::LoginTaskZalmeviaLogin::StartLogin");
        // Init's callbacks show and hide the permanent wait panel. Login reports back through
        // OnLogin.
        TaiwanSDKProxy.Init(() => {
          PublicTipPanel.ShowAlertWaitDataPermanent();
        }, () => {
          PublicTipPanel.HideAlertWaitDataPermanent();
        });
        TaiwanSDKProxy.Login(OnLogin);
    }

    /// <summary>
    /// Stores the user id and the info whose token and user_id the auth URL later reads.
    /// </summary>
    private void OnLogin(TaiwanLoginInfo loginInfo) {
        Debuger.Log($"bladebeauty::LoginTaskZalmeviaLogin::OnLogin result");
        Game.CSStart.m_uid = loginInfo.user_id;
        Game.CSStart.m_taiwanUserInfo = loginInfo;
        EventWrapper.Dispatch(GameEvent.LoginTaskSdkLogin);
    }
}
