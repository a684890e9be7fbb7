/*
 * Runs the XiaoMi SDK login. It sets the SDK platform from config.device, hides the login panels,
 * enables the scene and UI cameras, sets up the SDK with wait-indicator callbacks and starts the
 * login. The login callback fills Game.CSStart for the XiaoMi auth task and dispatches
 * LoginTaskSdkLogin.
 */
using LitJson;
using UnityEngine;



public class LoginTaskXiaoMiLogin : LoginTask
{
	public LoginTaskXiaoMiLogin(LoginController controller)
	{
		mController = controller;
	}
	
	public override void StartTask()
	{
		XiaoMiSDKProxy.Platform = (config.device == DEVICE_TYPES.ios) ? (XiaoMiSDKDefines.PlatformType.IOS) : (XiaoMiSDKDefines.PlatformType.Android);
		
		mController.loginPanel.SetActive(false);
		mController.developLoginPanel.SetActive(false);
		mController.cameraScene.enabled = true;
		mController.cameraUI.enabled = true;



		StartLogin();
	}
	
	void StartLogin()
	{
		//login
		XiaoMiSDKProxy.Init(
			delegate() {PublicTipPanel.ShowAlertWaitDataPermanent();},
			delegate() {PublicTipPanel.HideAlertWaitDataPermanent();}
		);
		
		XiaoMiSDKProxy.Login(OnLogin);
	}

	void OnLogin(XiaoMiLoginInfo loginInfo)
	{
		Game.CSStart.m_uid = loginInfo.user_id;
		Game.CSStart.m_xiaomiUserInfo = loginInfo;
		Debuger.Log("OnLogin:" + Game.CSStart.m_uid);
        
		EventWrapper.Dispatch(GameEvent.LoginTaskSdkLogin);
	}

	private LoginController mController;
}
