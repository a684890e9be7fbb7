/*
 * Turns native login and payment result strings into DownjoyLoginInfo and DownjoyPayCallbackInfo
 * and passes each once to its static handler. A login result also clears isLogin, the flag that
 * both Login and ReLogin in DownjoySDKAndriod check.
 */
using UnityEngine;
using System;
using LitJson;

public class DownjoyCallback : MonoBehaviour
{
	public static DownjoySDKDefines.OnLoginNotify onLogin = null;
	public static DownjoySDKDefines.OnPayCallBack onPay = null;
	// call from native
	public static bool isLogin = false;

	public void OnLogin(string ret)
	{
		DownjoyLoginInfo login_info = ReadDownjoyLoginInfo(ret);
		CallLoginCallback(login_info);
	}

	/// <summary>
	/// A string that is not "true" or "false" leaves isSuccess false.
	/// </summary>
	public void OnPayCallBack(string json_ret)
	{
		DownjoyPayCallbackInfo callbackInfo = new DownjoyPayCallbackInfo();
		
		bool bRet = false;
		if(Boolean.TryParse(json_ret, out bRet))
		{
			callbackInfo.isSuccess = bRet;
		}

		CallPayCallback(callbackInfo);
	}
	
	/// <summary>
	/// original_uid is read from the key of the same name. Any parse or lookup error is logged, and
	/// the partly filled object is returned.
	/// </summary>
	DownjoyLoginInfo ReadDownjoyLoginInfo(string json_ret)
	{
		DownjoyLoginInfo login_info = new DownjoyLoginInfo();

		try
		{
			JsonData jd_ret = JsonMapper.ToObject(json_ret);

			login_info.user_id = (string)jd_ret["user_id"];
			login_info.original_uid = (string)jd_ret["original_uid"];
			login_info.token = (string)jd_ret["token"];

		}
		catch (System.Exception e)
		{
			Debuger.LogWarning("ReadDownjoyLoginInfo has exception, parse login info failed, msg:" + e.Message);
		}
		return login_info;
	}

	/// <summary>
	/// Clearing onLogin before the call makes the handler fire once without wiping a handler
	/// registered inside it.
	/// </summary>
	void CallLoginCallback(DownjoyLoginInfo info)
	{
		isLogin = false;
		DownjoySDKDefines.OnLoginNotify callback = DownjoyCallback.onLogin;
		DownjoyCallback.onLogin = null;
		if (callback != null)
			callback(info);
	}
	
	void CallPayCallback(DownjoyPayCallbackInfo info)
	{
		DownjoySDKDefines.OnPayCallBack callback = DownjoyCallback.onPay;
		DownjoyCallback.onPay = null;
		if (callback != null)
			callback(info);
	}
}
