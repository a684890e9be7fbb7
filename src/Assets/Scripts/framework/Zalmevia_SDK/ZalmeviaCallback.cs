/*
 * Receives the Zalmevia login result as a JSON string on a scene object and reads login_id and
 * user_vlaue from it. It then hands the result to the callback that ZalmeviaSDKProxy stored in
 * onLogin, clearing the field first so the callback fires once.
 */
using LitJson;
using System;
using UnityEngine;

public class ZalmeviaCallback : MonoBehaviour
{
	public static ZalmeviaSDKDefines.OnExitGame onExitGame;
	public static bool isLogin;
	public static ZalmeviaSDKDefines.OnLoginNotify onLogin = null;

	
	#region Native Callback
	public void OnLogin(string ret)
	{
		ZalmeviaLoginInfo loginInfo = ReadZalmeviaLoginInfo(ret);
		CallLoginCallback(loginInfo);
	}
	#endregion
	
	#region Helper Method


	private ZalmeviaLoginInfo ReadZalmeviaLoginInfo(string json_ret)
	{
		ZalmeviaLoginInfo loginInfo = new ZalmeviaLoginInfo();
		
		try {
			JsonData jsonData = JsonMapper.ToObject(json_ret);
			
			loginInfo.login_id = (string)jsonData["login_id"];
			loginInfo.user_vlaue = (string)jsonData["user_vlaue"];
		}
		catch (Exception ex) {
			Debuger.LogWarning("ReadZalmeviaLoginInfo has exception, parse login info failed, msg:" + ex.Message);
		}

		
		return loginInfo;
	}

	
	private void CallLoginCallback(ZalmeviaLoginInfo info)
	{
		// Clearing isLogin lets ZalmeviaSDKAndriod.ZalmeviaLogin start again. The callback runs
		// even when parsing failed, in which case the fields are left null.
		isLogin = false;
		
		ZalmeviaSDKDefines.OnLoginNotify callback = onLogin;
		onLogin = null;
		if (callback != null) {
			callback(info);
		}
	}
	


	#endregion
}
