/*
 * Receives the results of native QQ and WeChat operations as method calls on a scene object. It
 * turns their JSON strings into result enums and model objects and hands them to the callbacks
 * that MSDKProxy stored in the static delegate fields. Each dispatch reads the delegate, clears
 * the field and only then invokes it, so each registered callback fires at most once. Login has an
 * extra guard: when the app resumes with a login still pending, the screen is locked and a
 * five-second coroutine reports UserCancelled unless a real login result arrives first.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MSDKCallback : MonoBehaviour
{
	public static MSDKDefines.OnRelationNotify onRelation;
	public static MSDKDefines.OnPayNotify onPay;
	public static MSDKDefines.OnOpenServiceNotify onOpenService;
	public static MSDKDefines.OnShareNotify onShare;
	public static bool isLogin;
	/// <summary>
	/// Static, and mirrors whether MSDKProxy.LockScreen was last told to lock or to unlock.
	/// </summary>
	private static bool isWaitingForLoginTimeout;
	/// <summary>
	/// Kept so that a later resume or a login result can stop a running timeout before it reports.
	/// </summary>
	private Coroutine loginTimeoutCoroutine;

	public static MSDKDefines.OnLoginNotify onLogin = null;
	
	#region MonoBehaviour

	public void OnActivityResume(string dummy)
	{
		// A resume with no pending login does nothing.
		if (!isLogin) { return;}
		
		SetWaitingForLoginTimeout(true);
		// A running timer is restarted rather than stacked, so a second resume gives the login
		// another full five seconds.
		if (loginTimeoutCoroutine != null) { StopCoroutine(loginTimeoutCoroutine); }
		loginTimeoutCoroutine = StartCoroutine(WaitForLoginCompleted(5));
	}
	#endregion
	
	#region Native Callback
	public void OnLogin(string ret)
	{
		MsdkLoginInfo loginInfo = ReadMsdkLoginInfo(ret);
		CallLoginCallback(MSDKDefines.LoginResult.Success, loginInfo);
	}
	
	public void OnLoginFailed(string flag)
	{
		CallLoginCallback(MSDKDefines.LoginResult.Failure, null);
	}
	
	public void OnLoginFailedUserCancel(string dummy)
	{
		CallLoginCallback(MSDKDefines.LoginResult.UserCancelled, null);
	}
	
	public void OnLoginFailedWXNotIntall(string dummy)
	{
		CallLoginCallback(MSDKDefines.LoginResult.WXNotInstall, null);
	}

	public void OnQueryRelation(string ret)
	{
		
		try {
			JsonData jsonData = JsonMapper.ToObject(ret);
			
			List<MsdkRelationInfo> relationList = new List<MsdkRelationInfo>();
			// Expects a JSON array whose items each carry open_id, nick_name and gender strings.
			// An empty array reports Success with an empty list.
			for (int i=0; i<jsonData.Count; i++) {
				MsdkRelationInfo relationInfo = new MsdkRelationInfo();
				JsonData contactInfo = jsonData[i];
				relationInfo.OpenId = (string)contactInfo["open_id"];
				relationInfo.NickName = (string)contactInfo["nick_name"];
				relationInfo.Gender = (string)contactInfo["gender"];
				
				relationList.Add(relationInfo);
			}
			
			CallRelationCallback(MSDKDefines.RelationResult.Success, relationList);

		}
		catch (Exception ex) {
			// A parse error is only logged. No callback runs, and onRelation keeps its value for a
			// later result.
			Debuger.Log(ex.Message);
		}
	}
	
	public void OnQueryRelationFailure(string dummy)
	{
		CallRelationCallback(MSDKDefines.RelationResult.Failure, null);
	}
	
	public void OnOrderFailure(string ret)
	{
		CallPayCallback(MSDKDefines.PayResult.OrderFailure, null);
	}
	
	public void OnPayNeedLogin()
	{
		CallPayCallback(MSDKDefines.PayResult.TokenExpired, null);
	}
	
	public void OnPayFailure(string errorMessage)
	{
		CallPayCallback(MSDKDefines.PayResult.PayFailure, null);
	}
	
	public void OnDistributeGoodsFinish(string ret)
	{
		MsdkPayInfo payInfo = new MsdkPayInfo();
		
		// The fields are filled in order, so an exception on one leaves it and every later field
		// at its default. Success is still reported with that partial payInfo.
		try {
			JsonData jsonData = JsonMapper.ToObject(ret);
			
			payInfo.ExtendInfo = (string)jsonData["extendInfo"];
			payInfo.PayChannel = (int)jsonData["payChannel"];
			payInfo.PayReserve1 = (string)jsonData["payReserve1"];
			payInfo.PayReserve2 = (string)jsonData["payReserve2"];
			payInfo.PayReserve3 = (string)jsonData["payReserve3"];
			payInfo.PayState = (int)jsonData["payState"];
			payInfo.RealSaveNum = (int)jsonData["realSaveNum"];
			payInfo.ResultCode = (int)jsonData["resultCode"];
			payInfo.ResultInerCode = (int)jsonData["resultInerCode"];
			payInfo.ResultMsg = (string)jsonData["resultMsg"];


		} catch (Exception ex) {
			Debug.LogException(ex);
		}
		
		CallPayCallback(MSDKDefines.PayResult.Success, payInfo);
	}
	
	public void OnDistributeGoodsFailure(string ret)
	{
		CallPayCallback(MSDKDefines.PayResult.DistributeGoodsFailure, null);
	}
	
	public void OnOpenServiceNeedLogin()
	{
		CallOpenServiceCallback(MSDKDefines.OpenServiceResult.TokenExpired, string.Empty);
	}
	
	public void OnOpenServiceSuccess(string ret)
	{
		CallOpenServiceCallback(MSDKDefines.OpenServiceResult.Success, ret);
	}
	
	public void OnOpenServiceFailure(string ret)
	{
		CallOpenServiceCallback(MSDKDefines.OpenServiceResult.DistributeGoodsFailure, ret);
	}
	
	public void OnOpenServicePayFailure(string ret)
	{
		CallOpenServiceCallback(MSDKDefines.OpenServiceResult.PayFailure, ret);
	}
	
	public void OnShareNotify(string ret)
	{
		// Starts as Failure, so malformed JSON or a missing or non-true result key reports
		// Failure. Only "result": true yields Success.
		MSDKDefines.ShareResult shareRet = MSDKDefines.ShareResult.Failure;
		try {
			JsonData jsonData = JsonMapper.ToObject(ret);
			
			bool result = (bool) jsonData["result"];
			if (result) {
				shareRet = MSDKDefines.ShareResult.Success;
			}
		}
		catch (Exception) {
			
		}

		MSDKDefines.OnShareNotify callback = onShare;
		onShare = null;
		
		if (callback != null) {
			callback(shareRet);
		}
	}
	#endregion
	
	#region Helper Method
	private void CallLoginCallback(MSDKDefines.LoginResult result, MsdkLoginInfo info)
	{
		// The flag, the lock and the timer are cleared before the callback runs, so a callback
		// that starts a new login is not undone afterwards.
		isLogin = false;
		SetWaitingForLoginTimeout(false);
		if (loginTimeoutCoroutine != null) { StopCoroutine(loginTimeoutCoroutine); loginTimeoutCoroutine = null; }
		
		MSDKDefines.OnLoginNotify callback = onLogin;
		onLogin = null;
		if (callback != null) {
			callback(result, info);
		}
	}
	
	private void CallRelationCallback(MSDKDefines.RelationResult result, List<MsdkRelationInfo> relationList)
	{
		MSDKDefines.OnRelationNotify callback = onRelation;
		onRelation = null;
		if (callback != null) {
			callback(result, relationList);
		}
	}
	
	private void CallPayCallback(MSDKDefines.PayResult result, MsdkPayInfo payInfo)
	{
		MSDKDefines.OnPayNotify callback = onPay;
		onPay = null;
		if (callback != null) {
			callback(result, payInfo);
		}
	}
	
	private void CallOpenServiceCallback(MSDKDefines.OpenServiceResult result, string msg)
	{
		MSDKDefines.OnOpenServiceNotify callback = onOpenService;
		onOpenService = null;
		if (callback != null) {
			callback(result, msg);
		}
	}
	
	private MsdkLoginInfo ReadMsdkLoginInfo(string jsonString)
	{
		MsdkLoginInfo loginInfo = new MsdkLoginInfo();
		// The channels default to "0", so a failed JSON read still parses them to zero.
		string register_channel = "0";
		string install_channel = "0";
		
		try {
			JsonData jsonData = JsonMapper.ToObject(jsonString);
			
			loginInfo.open_id = (string)jsonData["open_id"];
			loginInfo.token_access = (string)jsonData["token_access"];
			loginInfo.token_pay = (string)jsonData["token_pay"];
			loginInfo.pf = (string)jsonData["pf"];
			loginInfo.pf_key = (string)jsonData["pf_key"];

			register_channel = (string)jsonData["register_channel"];
			install_channel = (string)jsonData["install_channel"];
		}
		catch (Exception ex) {
			Debug.LogWarning("ReadMsdkLoginInfo has exception, parse login info failed, msg:" + ex.Message);
		}
		
		// The channels are parsed in order. With register_channel "12" and install_channel "abc",
		// register_channel becomes 12 and install_channel stays 0. If register_channel fails,
		// install_channel is never parsed and both end up 0.
		try {
			loginInfo.register_channel = int.Parse(register_channel);
			loginInfo.install_channel = int.Parse(install_channel);
		}
		catch (Exception ex) {
			Debug.LogWarning("ReadMsdkLoginInfo has exception, parse register channel failed, msg:" + ex.Message);
			loginInfo.register_channel = 0;
		}
		
		return loginInfo;
	}
	
	private void SetWaitingForLoginTimeout(bool setup)
	{
		// Only a change of state reaches MSDKProxy.LockScreen, so lock and unlock calls stay
		// paired.
		if (isWaitingForLoginTimeout == setup) { return; }
		
		isWaitingForLoginTimeout = setup;
		MSDKProxy.LockScreen(isWaitingForLoginTimeout);
	}
	
	private IEnumerator WaitForLoginCompleted(int seconds)
	{
		yield return new WaitForSeconds(seconds);
		// Cleared first so that CallLoginCallback below does not try to stop this running
		// coroutine. The flag and lock resets it repeats then change nothing.
		loginTimeoutCoroutine = null;
		
		isLogin = false;
		SetWaitingForLoginTimeout(false);
		
		CallLoginCallback(MSDKDefines.LoginResult.UserCancelled, null);
	}
	
	private IEnumerator StartHttpGet(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		// Don't care about return
	}
	#endregion
}
