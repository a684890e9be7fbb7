using System;
using UnityEngine;

public class MSDKProxy
{
	public delegate void LockScreenRoutine();
	private static LockScreenRoutine mLockScreen = null;
	private static LockScreenRoutine mUnlockScreen;
	private static MSDKDefines.PlatformType mPlatformType;
	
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
		if (mPlatformType == MSDKDefines.PlatformType.iOS) {
			MSDKiOS.Init();
		}
	}
	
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
		if (mPlatformType == MSDKDefines.PlatformType.Android) {
			MSDKAndroid.WXThumbShare(title, desc, url, thumbData);
		}
		else {
		}
	}

	// 腾讯支付
	public static void QQPay(string openId, string tokenPay, string pf, string pfKey, string saveValue, string zoneId)
	{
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
}
