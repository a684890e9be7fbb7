/*
 * Game-facing front that keeps the screen lock routines and forwards login, relogin and payment to
 * BaiduSDKAndriod when the static platform value is Android, which is its default. Login and
 * ReLogin store the caller's handler in BaiduCallback.onLogin before the native request.
 */
using UnityEngine;

public class BaiduSDKProxy
{
	public delegate void LockScreenRoutine();
	private static LockScreenRoutine mLockScreen = null;
	private static LockScreenRoutine mUnlockScreen;
	private static BaiduSDKDefines.PlatformType mPlatformType;

	public static BaiduSDKDefines.PlatformType Platform
	{
		get { return mPlatformType; }
		set { mPlatformType = value; }
	}


	public static void Init(LockScreenRoutine lockScreen, LockScreenRoutine unlockScreen)
	{
		mLockScreen = lockScreen;
		mUnlockScreen = unlockScreen;

		if (mPlatformType == BaiduSDKDefines.PlatformType.iOS)
		{
			
		}
		else
		{
			BaiduSDKAndriod.Init(); 
		}
	}

	/// <summary>
	/// Throws NullReferenceException unless Init stored the routine first.
	/// </summary>
	public static void LockScreen(bool lockScreen)
	{
		if (lockScreen)
		{
			mLockScreen();
		}
		else
		{
			mUnlockScreen();
		}
	}

	public static void Login(BaiduSDKDefines.OnLoginNotify callback)
	{
		BaiduCallback.onLogin = callback;

		if (mPlatformType == BaiduSDKDefines.PlatformType.Android)
		{
			BaiduSDKAndriod.Login();
		}
		else
		{
		}
	}
	
	/// <summary>
	/// Logout always runs, but if a login is still pending, the following Login returns early, so
	/// the pending result is what reaches the new handler.
	/// </summary>
	public static void ReLogin(BaiduSDKDefines.OnLoginNotify callback)
	{
		BaiduCallback.onLogin = callback;
		
		if (mPlatformType == BaiduSDKDefines.PlatformType.Android)
		{
			BaiduSDKAndriod.Logout();
						
			BaiduSDKAndriod.Login();
		}
		else
		{
		}
	}

	public static void Pay(long price, string sid, string roleid, string acer)
	{
		if (mPlatformType == BaiduSDKDefines.PlatformType.Android)
		{
			BaiduSDKAndriod.BaiduPay(price, sid, roleid, acer);
		}
		else
		{
		}
	}
}
