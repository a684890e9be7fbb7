/*
 * Static front for the Zalmevia SDK that sends each request to ZalmeviaSDKAndriod or
 * ZalmeviaSDKiOS according to Platform, which means Android when never set. Login and ReLogin
 * first store the callback in ZalmeviaCallback, so it is in place before the native side answers.
 * The other methods register no callback.
 */
using UnityEngine;
using System.Net;

public class ZalmeviaSDKProxy
{
    public delegate void LockScreenRoutine();
    private static LockScreenRoutine mLockScreen = null;
    private static LockScreenRoutine mUnlockScreen;
    private static ZalmeviaSDKDefines.PlatformType mPlatformType;

    public static ZalmeviaSDKDefines.PlatformType Platform {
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
        if (mPlatformType == ZalmeviaSDKDefines.PlatformType.iOS) {
        } 
    }

    /// <summary>
    /// The delegates are called without a null check, so Init must come first.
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
    public static void Login(ZalmeviaSDKDefines.OnLoginNotify callback)
    {
        ZalmeviaCallback.onLogin = callback;
        if (mPlatformType == ZalmeviaSDKDefines.PlatformType.Android) {
            ZalmeviaSDKAndriod.ZalmeviaLogin();
        }
        else {
            // The iOS path does not touch ZalmeviaCallback.isLogin.
            ZalmeviaSDKiOS.ZalmeviaLogin ();
        }
    }
	
	public static void ReLogin(ZalmeviaSDKDefines.OnLoginNotify callback)
	{
		ZalmeviaCallback.onLogin = callback;
		// Android switches account inside its SDK, while iOS logs out and then logs in again, in
		// that order.
		if (mPlatformType == ZalmeviaSDKDefines.PlatformType.Android) {
			ZalmeviaSDKAndriod.ZalmeviaChangeService();
		}
		else {
			ZalmeviaSDKiOS.ZalmeviaLogout ();
			ZalmeviaSDKiOS.ZalmeviaLogin ();
		}
	}

	public static string GetUserIp()
	{
		string tMyString = string.Empty;
		try {
			//获取本机名 	
			string tHostName = Dns.GetHostName();
			IPHostEntry tIpEntry = Dns.GetHostEntry(tHostName);
			if (tIpEntry.AddressList.Length > 0) {
				tMyString = tIpEntry.AddressList[0].ToString();
			}
		} catch (System.Exception ex) {
			Debuger.Log(ex.Message);
			tMyString = string.Empty;
		}

		return tMyString;
	}

	public static void ZalmeviaBindGuestUser()
	{
		if (mPlatformType == ZalmeviaSDKDefines.PlatformType.Android)
		{
			ZalmeviaSDKAndriod.ZalmeviaBindGuestUser ();
		} else {
			ZalmeviaSDKiOS.ZalmeviaVisitorBind();
		}
	}
	
	public static void ZalmeviaServiceView(string roleName,string gameName)
	{
		if (mPlatformType == ZalmeviaSDKDefines.PlatformType.Android)
		{
			ZalmeviaSDKAndriod.ZalmeviaServiceView (roleName);
		} else {
			// gameName is used on iOS only.
			ZalmeviaSDKiOS.ZalmeviaServiceView(roleName,gameName);
		}
	}

	public static void ZalmeviaPay(string roleName,string roleId){
		if (mPlatformType == ZalmeviaSDKDefines.PlatformType.Android) 
		{
			ZalmeviaSDKAndriod.ZalmeviaPay(roleName,roleId);
		}else{
			// iOS opens a store view with roleId alone, and roleName is not sent.
			ZalmeviaSDKiOS.ZalmeviaStoreView(roleId);
		}
	}

	public static void ZalmeviaFBShare(string title,string caption,string description,string link,string pictureUrl){
		if (mPlatformType == ZalmeviaSDKDefines.PlatformType.Android) 
		{
			ZalmeviaSDKAndriod.ZalmeviaFBShare(title,caption,description,link,pictureUrl);
		}else{
			ZalmeviaSDKiOS.ZalmeviaFBShare(title,caption,description,link,pictureUrl);
		}
	}

	public static bool ZalmeviaIsVisitor(){
		if (mPlatformType == ZalmeviaSDKDefines.PlatformType.Android) 
		{
			return ZalmeviaSDKAndriod.ZalmeviaisVisitor();
		}else{
			// Both bridges return the native bool directly.
			return ZalmeviaSDKiOS.ZalmeviaisVisitor();
		}
	}

	public static void ZalmeviaFansViews(){
		if (mPlatformType == ZalmeviaSDKDefines.PlatformType.Android) 
		{
			ZalmeviaSDKAndriod.ZalmeviaFBFansView ();
		} else {
			ZalmeviaSDKiOS.ZalmeviaFansView();
		}

	}	
}
