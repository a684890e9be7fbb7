/*
 * Runs the Wandoujia SDK login. StartTask picks the SDK platform from config.device, hides both
 * login panels and enables the scene and UI cameras. StartLogin then sets up the SDK with
 * callbacks that show and hide the wait indicator, and starts the login.
 */
using LitJson;
using UnityEngine;



public class LoginTaskWandoujiaLogin : LoginTask
{
	public LoginTaskWandoujiaLogin(LoginController controller)
	{
		mController = controller;
	}
	
	public override void StartTask()
	{
		WandoujiaSDKProxy.Platform = (config.device == DEVICE_TYPES.ios) ? (WandoujiaSDKDefines.PlatformType.iOS) : (WandoujiaSDKDefines.PlatformType.Android);
		
		mController.loginPanel.SetActive(false);
		mController.developLoginPanel.SetActive(false);
		mController.cameraScene.enabled = true;
		mController.cameraUI.enabled = true;



		StartLogin();
	}
	
	void StartLogin()
	{
		//login
		WandoujiaSDKProxy.Init(
			delegate() {PublicTipPanel.ShowAlertWaitDataPermanent();},
			delegate() {PublicTipPanel.HideAlertWaitDataPermanent();}
		);
		
		WandoujiaSDKProxy.Login(OnLogin);
	}

	/// <summary>
	/// Stores the SDK user id as m_uid and keeps the whole login info, whose ouid and token the
	/// auth request reads, then dispatches LoginTaskSdkLogin.
	/// </summary>
	void OnLogin(WandoujiaLoginInfo loginInfo)
	{
		Game.CSStart.m_uid = loginInfo.user_id;
		Game.CSStart.m_wandoujiaUserInfo = loginInfo;

		EventWrapper.Dispatch(GameEvent.LoginTaskSdkLogin);
	}

	private LoginController mController;
}
