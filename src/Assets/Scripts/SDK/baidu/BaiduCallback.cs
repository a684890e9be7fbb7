/*
 * Receives native login, payment and account-change results as strings. Login JSON becomes a
 * BaiduLoginInfo and payment text a boolean, each passed once to its static handler, with isLogin
 * cleared on every login result. An account change reported as true closes the UI and network and
 * loads the Login scene.
 */
using UnityEngine;
using System;
using LitJson;
using static Game;

public class BaiduCallback : MonoBehaviour
{
	public static BaiduSDKDefines.OnLoginNotify onLogin = null;
	public static BaiduSDKDefines.OnPayCallBack onPay = null;
	// call from native
	public static bool isLogin = false;

	public void OnLogin(string ret)
	{
		BaiduLoginInfo login_info = ReadBaiduLoginInfo(ret);
		CallLoginCallback(login_info);
	}

	/// <summary>
	/// Text other than "true" or "false" leaves isSuccess false.
	/// </summary>
	public void OnPayCallBack(string json_ret)
	{
		BaiduPayCallbackInfo callbackInfo = new BaiduPayCallbackInfo();
		
		bool bRet = false;
		if(Boolean.TryParse(json_ret, out bRet))
		{
			callbackInfo.isSuccess = bRet;
		}

		CallPayCallback(callbackInfo);
	}
	
	public void OnChangeAccount(string ret)
	{
		// bool.Parse throws FormatException on anything other than "true" or "false" (in any
		// case).
		bool bRestrat = bool.Parse(ret);
		if(bRestrat)
		{
			// The return type is set before the UI, network and scene are touched, so it is
			// already in place when the Login scene starts loading.
			CSStart.m_return2LoginType = Return2LoginTypes.SdkLogin;
			
			GameUI.CloseAll();
			CSStart.m_network.Close();
			GlobalScene.StartLoad("Login");
		}
	}

	/// <summary>
	/// ouid is read from the "original_uid" key. On any parse or lookup error the exception is
	/// logged and the partly filled object is returned.
	/// </summary>
	BaiduLoginInfo ReadBaiduLoginInfo(string json_ret)
	{
		BaiduLoginInfo login_info = new BaiduLoginInfo();

		try
		{
			JsonData jd_ret = JsonMapper.ToObject(json_ret);

			login_info.user_id = (string)jd_ret["user_id"];
			login_info.ouid = (string)jd_ret["original_uid"];
			login_info.token = (string)jd_ret["token"];

		}
		catch (System.Exception e)
		{
			Debuger.LogWarning("ReadBaiduLoginInfo has exception, parse login info failed, msg:" + e.Message);
		}
		return login_info;
	}

	/// <summary>
	/// onLogin is nulled before it is invoked, so it fires once and the handler can still register
	/// a new one.
	/// </summary>
	void CallLoginCallback(BaiduLoginInfo info)
	{
		isLogin = false;
		BaiduSDKDefines.OnLoginNotify callback = BaiduCallback.onLogin;
		BaiduCallback.onLogin = null;
		if (callback != null)
			callback(info);
	}
	
	void CallPayCallback(BaiduPayCallbackInfo info)
	{
		BaiduSDKDefines.OnPayCallBack callback = BaiduCallback.onPay;
		BaiduCallback.onPay = null;
		if (callback != null)
			callback(info);
	}
}
