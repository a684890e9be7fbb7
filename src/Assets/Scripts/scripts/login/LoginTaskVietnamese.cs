/*
 * Runs the two Vietnamese login steps. LoginTaskVietnameseLogin picks the SDK platform and,
 * depending on Game.CSStart.m_return2LoginType, calls either the SDK's ReLogin or its Login. Both
 * paths end in OnLogin, which stores the user id and login info and dispatches LoginTaskSdkLogin.
 * LoginTaskVietnameseAuth then sends the stored klsso value, the server id and the uid to the auth
 * server. On a positive result it saves the session time and sign, sets loginStep to AUTH_SESSION
 * and dispatches LoginTaskSdkAuth; otherwise a popup offers a retry or quitting.
 */
using TcpProto;

public class LoginTaskVietnameseAuth : LoginTask {
    private LoginController mController;
    /// <summary>
    /// Kept for the life of the task, so popup retries reuse the same HttpRetry object.
    /// </summary>
    private HttpRetry httpRequest = new HttpRetry();

    public LoginTaskVietnameseAuth(LoginController controller) {
        mController = controller;
    }

    public override void StartTask() {
        StartRequest();
    }

    /// <summary>
    /// The response body is not logged in this callback, only parse failures.
    /// </summary>
    private void OnHttpCompleted(UnityEngine.WWW www) {
        // A failed request returns before parsing, and no session data is stored.
        if (www.error != null) {
            UI.PromptUI.ShowPopupPanel(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_11), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_21), () => {
                StartRequest();
            }, () => {
                Utils.GameQuit();
            }, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2), config.network_retry_interval_ms, 0, UIWidget.Pivot.Center);
            return;
        }

        // With these defaults, an unparseable body keeps result at 0 and shows the failure popup.
        // An exception after result is read leaves utc and sign at their defaults.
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

        // A result above 0 is success. For example, result 1, utc 12345 and sign s store 12345 and
        // s, while 0 or a negative value leads to the popup.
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
        VietnameseLoginInfo VietnameseInfo = Game.CSStart.m_VietnameseUserInfo;
        // For example, klsso K, sid 7 and user_id 42 give
        // auth_vietnamese.php?klsso=K&sid=7&uid=42.
        string url = config.url_auth_server + "/" + "auth_vietnamese" + ".php?klsso=" + VietnameseInfo.klsso + "&sid=" + Game.CSStart.m_serverId + "&uid=" + VietnameseInfo.user_id;
        httpRequest.HttpGet(mController, url, 3, 0.5f, OnHttpCompleted);
    }
}


public class LoginTaskVietnameseLogin : LoginTask {
    private LoginController mController;

    public LoginTaskVietnameseLogin(LoginController controller) {
        mController = controller;
    }

    /// <summary>
    /// This task does not hide the login panels or enable the cameras. It only sets the platform,
    /// treating every device other than ios as Android, then chooses the login path.
    /// </summary>
    public override void StartTask() {
        VietnameseSDKProxy.Platform = (config.device == DEVICE_TYPES.ios)
            ? VietnameseSDKDefines.PlatformType.iOS
            : VietnameseSDKDefines.PlatformType.Android;
        // Only Return2LoginTypes.SdkLogin takes the ReLogin path. Every other value runs a normal
        // login.
        if (Game.CSStart.m_return2LoginType == Return2LoginTypes.SdkLogin) {
            ReLogin();
        } else {
            StartLogin();
        }
    }

    private void StartLogin() {
        Debuger.Log("bladebeauty::LoginTaskVietnameseLogin::StartLogin");
        // Init's callbacks show and hide the permanent wait panel. Login reports through OnLogin.
        VietnameseSDKProxy.Init(() => {
          PublicTipPanel.ShowAlertWaitDataPermanent();
        }, () => {
          PublicTipPanel.HideAlertWaitDataPermanent();
        });
        VietnameseSDKProxy.Login(OnLogin);
    }

    private void ReLogin() {
        Debuger.Log("bladebeauty::LoginTaskVietnameseReLogin::ReLogin");
        // Runs the same Init as StartLogin before calling the SDK's ReLogin, which reports through
        // the same OnLogin.
        VietnameseSDKProxy.Init(() => {
          PublicTipPanel.ShowAlertWaitDataPermanent();
        }, () => {
          PublicTipPanel.HideAlertWaitDataPermanent();
        });
        VietnameseSDKProxy.ReLogin(OnLogin);
    }

    /// <summary>
    /// Both login paths arrive here. Storing the info is what supplies klsso and user_id to the
    /// auth URL.
    /// </summary>
    private void OnLogin(VietnameseLoginInfo loginInfo) {
        Debuger.Log("bladebeauty::LoginTaskVietnameseLogin::OnLogin result");
        Game.CSStart.m_uid = loginInfo.user_id;
        Game.CSStart.m_VietnameseUserInfo = loginInfo;
        EventWrapper.Dispatch(GameEvent.LoginTaskSdkLogin);
    }
}
