/*
 * Routes Downjoy login, re-login and payment requests from the game to the Android bridge, and
 * keeps the platform choice and the screen lock and unlock delegates in static fields. Set
 * Platform before calling Init, because Init reads it and the default enum value is Android. Each
 * request first stores its callback in DownjoyCallback and only then starts the native call, so
 * the callback is in place before the native side can answer.
 */
using UnityEngine;

public class DownjoySDKProxy
{
    public delegate void LockScreenRoutine();

    private static LockScreenRoutine mLockScreen = null;
    private static LockScreenRoutine mUnlockScreen;
    private static DownjoySDKDefines.PlatformType mPlatformType;

    public static DownjoySDKDefines.PlatformType Platform {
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
        if (mPlatformType == DownjoySDKDefines.PlatformType.iOS) {
        } else {
            DownjoySDKAndriod.Init();
        }
    }

    /// <summary>
    /// Both delegates are called without a null check, so Init must have run before any lock or
    /// unlock request.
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
    public static void Login(DownjoySDKDefines.OnLoginNotify callback)
    {
        DownjoyCallback.onLogin = callback;
        if (mPlatformType == DownjoySDKDefines.PlatformType.Android) {
            DownjoySDKAndriod.Login();
        }
        else {
        }
    }

    // 重登陆
    public static void ReLogin(DownjoySDKDefines.OnLoginNotify callback)
    {
        DownjoyCallback.onLogin = callback;
        if (mPlatformType == DownjoySDKDefines.PlatformType.Android) {
            DownjoySDKAndriod.ReLogin();
        }
        else {
        }
    }	

	//h5支付
	public static void Pay(DownjoySDKDefines.OnPayCallBack callback,float money,string productame,string desci,string serverName,string roleName,string serverId,string roleId,string rechargeCount)
	{
		DownjoyCallback.onPay = callback;
		if (mPlatformType == DownjoySDKDefines.PlatformType.Android) {
			DownjoySDKAndriod.DownjoyPay(money,productame,desci,serverName,roleName,serverId,roleId,rechargeCount);
		}
		else {
		}
	}
}
