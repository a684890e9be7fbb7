/*
 * Verifies a Zalmevia SDK login with the auth server and records the session it returns.
 * StartRequest builds a GET from the m_zalmeviaUserInfo that LoginTaskZalmeviaLogin stored, and
 * HttpRetry hands the reply to OnHttpCompleted. A transport error or a result not above zero opens
 * a popup whose buttons either re-send the request or quit the game. A positive result stores utc
 * and sign on Game.CSStart, moves loginStep to AUTH_SESSION and dispatches LoginTaskSdkAuth.
 */
using UnityEngine;
using System;
using LitJson;
using TcpProto;

/// <summary>
/// 第三方服务器登录验证任务
/// </summary>
public class LoginTaskZalmeviaAuth : LoginTask
{
    LoginController mController;
    /// <summary>
    /// One instance, reused by the first request and by each retry from the popups.
    /// </summary>
    HttpRetry httpRequest = new HttpRetry();

    public LoginTaskZalmeviaAuth(LoginController controller)
    {
        mController = controller;
    }

    public override void StartTask()
    {
        StartRequest();
    }

    void OnHttpCompleted(WWW www)
    {
        // Nothing is parsed on a transport error; retry re-runs StartRequest with the login info
        // current at that moment.
        if (www.error != null)  // 错误弹窗
        {
            public_tip.PopupPanelPromptUI ui = UI.PromptUI.ShowPopupPanel(
                                  Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_11), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_21),
                                  () =>
                                  {
                                      StartRequest();
                                  },
                                  () =>
                                  {
                                      Utils.GameQuit();
                                  },
                                  Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2), config.network_retry_interval_ms, 0);

            return;
        }

        int result = 0;
        int utc = 0;
        int consts_hash = 0;
        string sign = string.Empty;

        // Any exception is only logged; a body without a readable result keeps result at 0 and
        // takes the failure popup.
        try
        {
            JsonData json = JsonMapper.ToObject(www.text);

            result = (int)json["result"];
            utc = (int)json["utc"];
            sign = (string)json["sign"];
        }
        catch (Exception e)
        {
            Debuger.Log("Call LoginTaskMsdkAuth::OnHttpCompleted, parse json failed, error:" + e.Message);
        }

        // server登录鉴权成功
        if (result > 0)
        {
            // utc arrives as a JSON int and is widened to the ulong session field.
            Game.CSStart.m_authSessionUTC = (ulong)utc;
            Game.CSStart.m_authSessionSign = sign;
            Game.CSStart.loginStep = LOGIN_STEP.AUTH_SESSION;
            EventWrapper.Dispatch(GameEvent.LoginTaskSdkAuth);
        }
        else
        {
            // Also reached when parsing failed, since result then stays 0.
            public_tip.PopupPanelPromptUI ui = UI.PromptUI.ShowPopupPanel(
                                  Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_22), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_23),
                                  () =>
                                  {
                                      StartRequest();
                                  },
                                  () =>
                                  {
                                      Utils.GameQuit();
                                  },
                                  Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2), config.network_retry_interval_ms, 0);
        }
    }

    void StartRequest()
    {
        ZalmeviaLoginInfo loginInfo = Game.CSStart.m_zalmeviaUserInfo;

        // Example: token T, server 5 and login id U give
        // <url_auth_server>/auth_zalmevia.php?token=T&sid=5&uid=U, values appended as they are.
        string requestUrl = config.url_auth_server + "/auth_zalmevia.php?token=" + loginInfo.user_vlaue + "&sid=" + Game.CSStart.m_serverId + "&uid=" + loginInfo.login_id;
        httpRequest.HttpGet(mController, requestUrl, 3, 0.5f, OnHttpCompleted);
    }
}
