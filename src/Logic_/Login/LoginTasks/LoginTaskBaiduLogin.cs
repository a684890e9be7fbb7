/// <summary>
/// Signs the player in through the channel SDK and hands the resulting account to the rest of
/// login. StartTask selects the iOS or Android platform from config.device, hides both login
/// panels, enables the cameras and calls StartLogin. OnLogin stores the user id and the full login
/// info in Game.CSStart, where the auth task reads them, and then dispatches LoginTaskSdkLogin.
/// </summary>
public class LoginTaskBaiduLogin : LoginTask
{
    private LoginController mController;

	public LoginTaskBaiduLogin(LoginController controller)
    {
        mController = controller;
    }

    public override void StartTask()
    {
        BaiduSDKProxy.Platform = config.device == DEVICE_TYPES.ios ? BaiduSDKDefines.PlatformType.iOS : BaiduSDKDefines.PlatformType.Android;
        mController.loginPanel.SetActive(false);
        mController.developLoginPanel.SetActive(false);
        mController.cameraScene.enabled = true;
        mController.cameraUI.enabled = true;
        StartLogin();
    }

    private void StartLogin()
    {
        // The two callbacks show and hide a persistent waiting alert around SDK initialization.
        BaiduSDKProxy.Init(
            () =>
            {
                PublicTipPanel.ShowAlertWaitDataPermanent();
            },
            () =>
            {
                PublicTipPanel.HideAlertWaitDataPermanent();
            });

        // Returning to login with the SdkLogin return type uses ReLogin; any other entry uses a
        // fresh Login.
        if (Game.CSStart.m_return2LoginType == Return2LoginTypes.SdkLogin)
        {
            BaiduSDKProxy.ReLogin(OnLogin); 
        }
        else
        {
            BaiduSDKProxy.Login(OnLogin);
        }
    }

    private void OnLogin(BaiduLoginInfo loginInfo)
    {
        Game.CSStart.m_uid = loginInfo.user_id;
        Game.CSStart.m_baiduUserInfo = loginInfo;
        EventWrapper.Dispatch(GameEvent.LoginTaskSdkLogin);
    }
}
