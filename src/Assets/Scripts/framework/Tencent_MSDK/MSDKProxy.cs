/*
 * Static front for the QQ and WeChat SDK. It keeps the platform, the login type, the pay server
 * URL and the screen lock delegates, and turns each game request into a call on MSDKAndroid or
 * MSDKiOS. Set Platform first, then call an Init overload; Login, CheckToken, GetMyInfo, Pay and
 * ThumbShare branch on the login type Init stored, which stays GUEST after the short overload.
 * Requests that expect an answer first place their callback in the matching MSDKCallback field, so
 * it is ready before any reply. A newer request of the same kind replaces a pending callback,
 * which then never fires.
 */
using System;
using UnityEngine;

public class MSDKProxy
{
	public delegate void LockScreenRoutine();
	private static LockScreenRoutine mLockScreen = null;
	private static LockScreenRoutine mUnlockScreen;
	private static MSDKDefines.PlatformType mPlatformType;
	/// <summary>
	/// Starts as GUEST. GetMyInfo and ThumbShare reject GUEST on both platforms, and Login rejects
	/// it on Android.
	/// </summary>
	private static MSDK_LOGIN_TYPE mUserType = MSDK_LOGIN_TYPE.GUEST;
	/// <summary>
	/// Read only by the iOS payment path in Pay.
	/// </summary>
	private static string mPayUrl = string.Empty;
	
	public static MSDKDefines.PlatformType Platform {
		get {
			return mPlatformType;
		}
		set {
			mPlatformType = value;
		}
	}
	
	public static void Init(LockScreenRoutine lockScreen, LockScreenRoutine unlockScreen)
	{
		mLockScreen = lockScreen;
		mUnlockScreen = unlockScreen;
		// Only iOS initialises its SDK here; Android needs no setup at this point.
		if (mPlatformType == MSDKDefines.PlatformType.iOS) {
			MSDKiOS.Init();
		}
	}
	
	// 当前登录方式
	public static MSDK_LOGIN_TYPE UserType {
		get {
			return mUserType;
		}
	}

	// 以某种方式登录前初始化, payUrl 为支付服务器
	public static void Init(MSDK_LOGIN_TYPE loginType, string payUrl, LockScreenRoutine lockScreen, LockScreenRoutine unlockScreen)
	{
		// The login type and pay URL are stored first, and then the two-argument Init does the
		// platform setup.
		mUserType = loginType;
		mPayUrl = payUrl;
		Init(lockScreen, unlockScreen);
	}
	
	/// <summary>
	/// MSDKCallback calls this when a login timeout starts or ends. Both delegates are invoked
	/// without a null check, so Init must have run first.
	/// </summary>
	public static void LockScreen(bool lockScreen) {
		if (lockScreen) {
			mLockScreen();
		}
		else {
			mUnlockScreen();
		}
	}
	
	// 登录
	public static void QQLogin(MSDKDefines.OnLoginNotify callback)
	{
		// Replaces any pending login callback, and the replaced one is never called.
		MSDKCallback.onLogin = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.QQLogin();
		}
		else {
		}
	}
	
	// 游戏圈登录
	public static void QQClubLogin()
	{
	}
	
	// 游戏好友登录
	public static void QQFriendLogin(MSDKDefines.OnLoginNotify callback)
	{
		// On Android this takes the same path as QQLogin, and so does QQOpenServiceLogin below.
		MSDKCallback.onLogin = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.QQLogin();
		}
		else {
		}
	}
	
	public static void QQOpenServiceLogin(MSDKDefines.OnLoginNotify callback)
	{
		MSDKCallback.onLogin = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.QQLogin();
		}
		else {
		}
	}
	
	// WXP登录
	public static void WXLogin(MSDKDefines.OnLoginNotify callback)
	{
		MSDKCallback.onLogin = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.WXLogin();
		}
		else {
		}
	}
	
	// 微信好友登录
	public static void WXFriendLogin(MSDKDefines.OnLoginNotify callback)
	{
		MSDKCallback.onLogin = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.WXLogin();
		}
		else {
		}
	}
	
	// 查询QQ游戏好友信息
	public static void QQQueryFriendInfo(MSDKDefines.OnRelationNotify callback)
	{
		MSDKCallback.onRelation = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.QQGetGameFriendInfo();
		}
		else {
		}
	}
	
	// 查询微信游戏好友信息
	public static void WXQueryFriendInfo(MSDKDefines.OnRelationNotify callback)
	{
		MSDKCallback.onRelation = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.WXGetGameFriendInfo();
		}
		else {
		}
	}
	
	// 检查QQ平台是否已经安装
	public static bool IsQQInstalled()
	{
		return IsPlatformInstalled("qq");
	}
	
	// 检查微信是否已经安装
	public static bool IsWXInstalled()
	{
		return IsPlatformInstalled("wx");
	}
	
	//检查是否安装平台
	public static bool IsPlatformInstalled(string platform) {
		// Every platform other than Android goes to the iOS bridge. The callers above pass the
		// keys "qq" and "wx".
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			return MSDKAndroid.IsPlatformInstalled(platform);
		}
		else {
			return MSDKiOS.IsPlatformInstalled(platform);
		}
	}

	// QQ游戏内分享图片到群
	public static void QQPhotoShareToClub(MSDKDefines.OnShareNotify callback, string sharePicData)
	{
		MSDKCallback.onShare = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
		}
		else {
		}
	}
	
	// QQ游戏内打开群聊
	public static void QQOpenClubMessage(MSDKDefines.OnShareNotify callback, string clubId)
	{
		MSDKCallback.onShare = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
		}
		else {
		}
	}
	
	// QQ游戏内检查QQ游戏圈是否已经加入
	public static void QQCheckClubJoined(MSDKDefines.OnShareNotify callback)
	{
		MSDKCallback.onShare = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
		}
		else {
		}
	}
	
	// QQ发送文本分享给好友
	public static void QQTextShare(MSDKDefines.OnShareNotify callback, string title, string desc, string url)
	{
		MSDKCallback.onShare = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			// A text share goes through the thumbnail share, with toSession set to true and an
			// empty thumbnail URL.
			MSDKAndroid.QQThumbShare(true, title, desc, url, String.Empty);
		}
		else {
		}
	}
	
	// QQ发送图片和文本消息分享给好友
	public static void QQPhotoShare(MSDKDefines.OnShareNotify callback, bool toSession, string title, string desc, string url, string urlThumb)
	{
		MSDKCallback.onShare = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.QQThumbShare(toSession, title, desc, url, urlThumb);
		}
		else {
		}
	}
	
	// 微信授权过期，刷新
	public static void RefreshWXToken()
	{
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.RefreshWXToken();
		}
		else {
		}
	}
	
	// 微信发送文本分享给好友
	public static void WXTextShare(MSDKDefines.OnShareNotify callback, string title, string desc, string url, byte[] thumbData)
	{
		MSDKCallback.onShare = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.WXThumbShare(title, desc, url, thumbData);
		}
		else {
		}
	}
	
	// 微信发送图片和文本消息分享给朋友
	public static void WXPhotoShare(MSDKDefines.OnShareNotify callback, bool toSession, string title, string desc, string url, byte[] thumbData)
	{
		MSDKCallback.onShare = callback;
		// On Android toSession is not passed on, because MSDKAndroid.WXThumbShare has no such
		// parameter.
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.WXThumbShare(title, desc, url, thumbData);
		}
		else {
		}
	}

	// 腾讯支付
	public static void QQPay(string openId, string tokenPay, string pf, string pfKey, string saveValue, string zoneId)
	{
		// No callback is set here, so a result goes to whatever MSDKCallback.onPay already holds.
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.QQPay(openId, tokenPay, pf, pfKey, saveValue, zoneId);
		}
	}
	
	// 微信支付
	public static void WXPay(string openId, string tokenAccess, string pf, string pfKey, string saveValue, string zoneId)
	{
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.WXPay(openId, tokenAccess, pf, pfKey, saveValue, zoneId);
		}
	}
	
	
	// 腾讯openservice 支付
	public static void QQOpenService(string openId, string tokenPay, string pf, string pfKey, string zoneId, string title, bool forSuperUser)
	{
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.QQOpenService(openId, tokenPay, pf, pfKey, zoneId, title, forSuperUser);
		}
	}

	// 以当前方式登录
	public static void Login(MSDKDefines.OnLoginNotify callback)
	{
		// The callback is stored before the switch, so the default branch clears it before
		// answering. Otherwise a later native login result could call it a second time.
		MSDKCallback.onLogin = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			// On Android only QQ and WX start a native login. Any other type fails synchronously,
			// before Login returns. On iOS every type is passed on, GUEST included.
			switch (mUserType) {
			case MSDK_LOGIN_TYPE.QQ:
				MSDKAndroid.QQLogin();
				break;
			case MSDK_LOGIN_TYPE.WX:
				MSDKAndroid.WXLogin();
				break;
			default:
				//Android 没有游客登录
				MSDKCallback.onLogin = null;
				callback(MSDKDefines.LoginResult.Failure, null);
				break;
			}
		}
		else {
			MSDKiOS.Login(mUserType);
		}
	}
	
	// 用本地保存的票据登录
	public static void CheckToken(MSDKDefines.OnLoginNotify callback)
	{
		MSDKCallback.onLogin = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			// MSDKAndroid maps every non-WX type, GUEST included, to the QQ token check.
			MSDKAndroid.CheckToken(mUserType);
		}
		else {
			MSDKiOS.CheckToken(mUserType);
		}
	}
	
	public static void Logout()
	{
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.Logout();
		}
		else {
			MSDKiOS.Logout();
		}
	}
	
	// 查询自己的昵称和性别
	public static void GetMyInfo(MSDKDefines.OnRelationNotify callback)
	{
		MSDKCallback.onRelation = callback;
		// GUEST gets Failure synchronously, before any platform branch, on both Android and iOS.
		if (mUserType == MSDK_LOGIN_TYPE.GUEST) {
			//游客没有平台资料
			MSDKCallback.onRelation = null;
			callback(MSDKDefines.RelationResult.Failure, null);
			return;
		}
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			// Every non-WX type takes the QQ query.
			if (mUserType == MSDK_LOGIN_TYPE.WX) {
				MSDKAndroid.WXGetMyInfo();
			}
			else {
				MSDKAndroid.QQGetMyInfo();
			}
		}
		else {
			MSDKiOS.GetMyInfo(mUserType);
		}
	}
	
	// 支付的分区: 服务器_角色
	public static string GetZoneId(int serverId, ulong roleId)
	{
		// Example: serverId 3 and roleId 1001 give "3_1001".
		return serverId + "_" + roleId;
	}
	
	// 支付, productId 为 iOS 的商品
	public static void Pay(MsdkLoginInfo loginInfo, string saveValue, string zoneId, string productId, MSDKDefines.OnPayNotify callback)
	{
		// WX pays with the access token and every other type with the pay token. iOS also receives
		// productId and mPayUrl, which the Android calls do not take.
		MSDKCallback.onPay = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			if (mUserType == MSDK_LOGIN_TYPE.WX) {
				MSDKAndroid.WXPay(loginInfo.open_id, loginInfo.token_access, loginInfo.pf, loginInfo.pf_key, saveValue, zoneId);
			}
			else {
				MSDKAndroid.QQPay(loginInfo.open_id, loginInfo.token_pay, loginInfo.pf, loginInfo.pf_key, saveValue, zoneId);
			}
		}
		else {
			string token = mUserType == MSDK_LOGIN_TYPE.WX ? loginInfo.token_access : loginInfo.token_pay;
			MSDKiOS.Pay(loginInfo.open_id, token, loginInfo.pf, loginInfo.pf_key, saveValue, zoneId, productId, mPayUrl);
		}
	}
	
	// 开通QQ会员/超级会员
	public static void OpenService(MsdkLoginInfo loginInfo, string zoneId, string title, bool forSuperUser, MSDKDefines.OnOpenServiceNotify callback)
	{
		MSDKCallback.onOpenService = callback;
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			// Uses token_pay on both platforms, whatever the login type.
			MSDKAndroid.QQOpenService(loginInfo.open_id, loginInfo.token_pay, loginInfo.pf, loginInfo.pf_key, zoneId, title, forSuperUser);
		}
		else {
			MSDKiOS.OpenService(loginInfo.open_id, loginInfo.token_pay, loginInfo.pf, loginInfo.pf_key, zoneId, title, forSuperUser);
		}
	}
	
	// 游戏服务器查询QQ会员信息要用的登录票据
	public static string GetQQVipQueryJson(MsdkLoginInfo loginInfo)
	{
		// Serialises the five credential fields of loginInfo into one JSON object. The channel,
		// nickname and gender fields are left out.
		LitJson.JsonData json = new LitJson.JsonData();
		json["open_id"] = loginInfo.open_id;
		json["token_access"] = loginInfo.token_access;
		json["token_pay"] = loginInfo.token_pay;
		json["pf"] = loginInfo.pf;
		json["pf_key"] = loginInfo.pf_key;
		return json.ToJson();
	}
	
	// 本机IP, 登录验证时带给验证服务器
	public static string GetUserIp()
	{
		try {
			foreach (System.Net.IPAddress address in System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName())) {
				if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) {
					return address.ToString();
				}
			}
		}
		catch (Exception ex) {
			Debuger.LogWarning("MSDKProxy.GetUserIp failed, error:" + ex.Message);
		}
		return "127.0.0.1";
	}
	
	// 带缩略图分享给好友(toSession)或者朋友圈/空间; 微信要先下载缩略图
	public static void ThumbShare(MonoBehaviour owner, bool toSession, string title, string desc, string thumbUrl, MSDKDefines.OnShareNotify callback)
	{
		// The callback is set before the branch, so the guest branch clears it before answering
		// synchronously.
		MSDKCallback.onShare = callback;
		if (mUserType == MSDK_LOGIN_TYPE.QQ) {
			if (mPlatformType == MSDKDefines.PlatformType.Android) {
				// On Android, QQ receives the thumbnail URL both as the link and as the thumbnail.
				MSDKAndroid.QQThumbShare(toSession, title, desc, thumbUrl, thumbUrl);
			}
			else {
				MSDKiOS.ThumbShare(mUserType, toSession, title, desc, thumbUrl, null);
			}
		}
		else if (mUserType == MSDK_LOGIN_TYPE.WX) {
			// WeChat needs the image bytes, so the download runs as a coroutine on owner. If owner
			// is destroyed or deactivated before the download finishes, the share never starts.
			owner.StartCoroutine(WXThumbShare(toSession, title, desc, thumbUrl));
		}
		else {
			//游客不能分享
			MSDKCallback.onShare = null;
			callback(MSDKDefines.ShareResult.Failure);
		}
	}
	
	private static System.Collections.IEnumerator WXThumbShare(bool toSession, string title, string desc, string thumbUrl)
	{
		WWW www = new WWW(thumbUrl);
		yield return www;
		
		// A failed download still shares, sending an empty thumbnail.
		byte[] thumbData = string.IsNullOrEmpty(www.error) ? www.bytes : new byte[0];
		// toSession is used on iOS only.
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.WXThumbShare(title, desc, thumbUrl, thumbData);
		}
		else {
			MSDKiOS.ThumbShare(mUserType, toSession, title, desc, thumbUrl, thumbData);
		}
	}
}
