/*
 * Starts the Joy SDK login, and when the SDK calls back, stores the login info on Game.CSStart and
 * dispatches LoginTaskSdkLogin. It sets m_uid from login_id and keeps m_joyUserInfo for
 * LoginTaskJoyAuth's request. StartTask hides both login panels, enables both cameras, then picks
 * ReLogin or a fresh Login. Each path first calls Init with callbacks that show and hide the
 * permanent waiting tip.
 */
using public_tip;
using UnityEngine;

/// <summary>
/// JoySDK登录
/// </summary>
public class LoginTaskJoyLogin : LoginTask
{
    LoginController mController;

    public LoginTaskJoyLogin(LoginController controller)
    {
        mController = controller;
    }

    public override void StartTask()
    {
        // iOS maps to PlatformType value 1 and every other device to 0, set before any Init or
        // Login call below.
        JoySDKProxy.Platform = (JoySDKDefines.PlatformType)(config.device == DEVICE_TYPES.ios ? 1 : 0);

        mController.loginPanel.SetActive(false);
        mController.developLoginPanel.SetActive(false);
        mController.cameraScene.enabled = true;
        mController.cameraUI.enabled = true;

        // ReLogin is used only when the game returned to login with type SdkLogin.
        if (Game.CSStart.m_return2LoginType == Return2LoginTypes.SdkLogin)
            ReLogin();
        else
            StartLogin();
    }

    void StartLogin()
    {
        Debuger.Log("loginlog::LoginTaskJoyLogin::StartLogin");

        JoySDKProxy.Init(
            () => { PublicTipPanel.ShowAlertWaitDataPermanent(); },
            () => { PublicTipPanel.HideAlertWaitDataPermanent(); });

        JoySDKProxy.Login(OnLogin);
    }

    void ReLogin()
    {
        Debuger.Log("loginlog::LoginTaskJoyReLogin::ReLogin");

        JoySDKProxy.Init(
            () => { PublicTipPanel.ShowAlertWaitDataPermanent(); },
            () => { PublicTipPanel.HideAlertWaitDataPermanent(); });

        JoySDKProxy.ReLogin(OnLogin);
    }

    void OnLogin(JoyLoginInfo loginInfo)
    {
        Debuger.Log("loginlog::LoginTaskJoyLogin::OnLogin result");

        Game.CSStart.m_uid = loginInfo.login_id;
        Game.CSStart.m_joyUserInfo = loginInfo;
        EventWrapper.Dispatch(GameEvent.LoginTaskSdkLogin);
    }
}
