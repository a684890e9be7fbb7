/*
 * Starts the NGame SDK login without touching the login panels or cameras. On callback it stores
 * user_id as m_uid and keeps the login info for LoginTaskNGameAuth, then dispatches
 * LoginTaskSdkLogin. There is no relogin branch: every start calls Init, then Login with the pay
 * server URL.
 */
using public_tip;
using UnityEngine;

/// <summary>
/// NGameSDK登录
/// </summary>
public class LoginTaskNGameLogin : LoginTask
{
    LoginController mController;

    public LoginTaskNGameLogin(LoginController controller)
    {
        mController = controller;
    }

    public override void StartTask()
    {
        // iOS maps to PlatformType value 1 and every other device to 0.
        NGameSDKProxy.Platform = (NGameSDKDefines.PlatformType)(config.device == DEVICE_TYPES.ios ? 1 : 0);

        StartLogin();
    }

    void StartLogin()
    {
        NGameSDKProxy.Init(
            () => { PublicTipPanel.ShowAlertWaitDataPermanent(); },
            () => { PublicTipPanel.HideAlertWaitDataPermanent(); });

        NGameSDKProxy.Login(OnLogin, config.url_pay_server);
    }

    void OnLogin(NGameLoginInfo loginInfo)
    {
        Game.CSStart.m_uid = loginInfo.user_id;
        Game.CSStart.m_ngameUserInfo = loginInfo;
        EventWrapper.Dispatch(GameEvent.LoginTaskSdkLogin);
    }
}
