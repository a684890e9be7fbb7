/// <summary>
/// Runs the channel SDK sign-in and passes its result on. StartTask chooses the iOS or Android
/// platform from config.device, hides the normal and develop login panels, enables both cameras and
/// starts the login. OnLogin copies user_id into Game.CSStart.m_uid, keeps the full info for the
/// auth request, and dispatches LoginTaskSdkLogin.
/// </summary>
public class LoginTaskDownjoyLogin : LoginTask
{
    private LoginController mController;

	public LoginTaskDownjoyLogin(LoginController controller)
    {
        mController = controller;
    }

    public override void StartTask()
    {
        DownjoySDKProxy.Platform = config.device == DEVICE_TYPES.ios ? DownjoySDKDefines.PlatformType.iOS : DownjoySDKDefines.PlatformType.Android;
        mController.loginPanel.SetActive(false);
        mController.developLoginPanel.SetActive(false);
        mController.cameraScene.enabled = true;
        mController.cameraUI.enabled = true;
        StartLogin();
    }

    private void StartLogin()
    {
        // SDK initialization receives callbacks that show and then hide the permanent wait alert.
        DownjoySDKProxy.Init(
            () =>
            {
                PublicTipPanel.ShowAlertWaitDataPermanent();
            },
            () =>
            {
                PublicTipPanel.HideAlertWaitDataPermanent();
            });

        // The SdkLogin return type triggers ReLogin; every other way into the login screen calls
        // Login.
        if (Game.CSStart.m_return2LoginType == Return2LoginTypes.SdkLogin)
        {
            DownjoySDKProxy.ReLogin(OnLogin);
        }
        else
        {
            DownjoySDKProxy.Login(OnLogin);
        }
    }

    private void OnLogin(DownjoyLoginInfo loginInfo)
    {
        Game.CSStart.m_uid = loginInfo.user_id;
        Game.CSStart.m_downjoyUserInfo = loginInfo;
        EventWrapper.Dispatch(GameEvent.LoginTaskSdkLogin);
    }
}
