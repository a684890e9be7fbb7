/*
 * Starts the Zalmevia SDK login, and on callback stores the login info on Game.CSStart and
 * dispatches LoginTaskSdkLogin. It sets m_uid from login_id and keeps m_zalmeviaUserInfo for
 * LoginTaskZalmeviaAuth's request. StartTask hides both login panels, enables both cameras, then
 * chooses ReLogin or a fresh Login. Each path first calls Init with callbacks that show and hide
 * the permanent waiting tip.
 */
using public_tip;
using UnityEngine;

/// <summary>
/// ZalmeviaSDK登录
/// </summary>
public class LoginTaskZalmeviaLogin : LoginTask
{
    LoginController mController;

    public LoginTaskZalmeviaLogin(LoginController controller)
    {
        mController = controller;
    }

    public override void StartTask()
    {
        // iOS maps to PlatformType value 1 and every other device to 0, set before Init and Login
        // below.
        ZalmeviaSDKProxy.Platform = (ZalmeviaSDKDefines.PlatformType)(config.device == DEVICE_TYPES.ios ? 1 : 0);

        mController.loginPanel.SetActive(false);
        mController.developLoginPanel.SetActive(false);
        mController.cameraScene.enabled = true;
        mController.cameraUI.enabled = true;

        // ReLogin only when the game returned to login with type SdkLogin; every other return type
        // gets a fresh Login.
        if (Game.CSStart.m_return2LoginType == Return2LoginTypes.SdkLogin)
            ReLogin();
        else
            StartLogin();
    }

    void StartLogin()
    {
        Debuger.Log("loginlog::LoginTaskZalmeviaLogin::StartLogin");

        ZalmeviaSDKProxy.Init(
            () => { PublicTipPanel.ShowAlertWaitDataPermanent(); },
            () => { PublicTipPanel.HideAlertWaitDataPermanent(); });

        ZalmeviaSDKProxy.Login(OnLogin);
    }

    void ReLogin()
    {
        Debuger.Log("loginlog::LoginTaskZalmeviaReLogin::ReLogin");

        ZalmeviaSDKProxy.Init(
            () => { PublicTipPanel.ShowAlertWaitDataPermanent(); },
            () => { PublicTipPanel.HideAlertWaitDataPermanent(); });

        ZalmeviaSDKProxy.ReLogin(OnLogin);
    }

    void OnLogin(ZalmeviaLoginInfo loginInfo)
    {
        Debuger.Log("loginlog::LoginTaskZalmeviaLogin::OnLogin result");

        Game.CSStart.m_uid = loginInfo.login_id;
        Game.CSStart.m_zalmeviaUserInfo = loginInfo;
        EventWrapper.Dispatch(GameEvent.LoginTaskSdkLogin);
    }
}
