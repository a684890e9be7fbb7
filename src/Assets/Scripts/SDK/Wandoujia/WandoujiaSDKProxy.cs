/*
 * Game-facing front that keeps the screen lock routines from Init and sends login and payment to
 * WandoujiaSDKAndriod or WandoujiaSDKIOS according to the static platform value. Login first
 * stores the caller's handler in WandoujiaCallback.onLogin so that the native result can reach it.
 */
using UnityEngine;

public class WandoujiaSDKProxy
{
    public delegate void LockScreenRoutine();
    private static LockScreenRoutine mLockScreen = null;
    private static LockScreenRoutine mUnlockScreen;
    /// <summary>
    /// Android by default, since it is the enum's first member.
    /// </summary>
    private static WandoujiaSDKDefines.PlatformType mPlatformType;

    public static WandoujiaSDKDefines.PlatformType Platform
    {
        get { return mPlatformType; }
        set { mPlatformType = value; }
    }

    public static void Init(LockScreenRoutine lockScreen, LockScreenRoutine unlockScreen)
    {
        mLockScreen = lockScreen;
        mUnlockScreen = unlockScreen;

        if (mPlatformType == WandoujiaSDKDefines.PlatformType.iOS)
        {
            WandoujiaSDKIOS.Init();
        }
        else
        {
            WandoujiaSDKAndriod.Init(); 
        }
    }

    /// <summary>
    /// Init must have stored both routines, or this throws NullReferenceException.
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

    /// <summary>
    /// If an Android login is pending, no request is sent, but this handler replaces the earlier
    /// one.
    /// </summary>
    public static void Login(WandoujiaSDKDefines.OnLoginNotify callback)
    {
        WandoujiaCallback.onLogin = callback;

        if (mPlatformType == WandoujiaSDKDefines.PlatformType.Android)
        {
            WandoujiaSDKAndriod.Login();
        }
        else
        {
            WandoujiaSDKIOS.Login();
        }
    }

    /// <summary>
    /// Arguments are forwarded unchanged to WandoujiaSDKAndriod.WandoujiaPay when the platform is
    /// Android.
    /// </summary>
    public static void Pay(string orderDesc, long moneyInFen, string sid, string roleId, string obtainRMB)
    {
        if (mPlatformType == WandoujiaSDKDefines.PlatformType.Android)
        {
            WandoujiaSDKAndriod.WandoujiaPay(orderDesc, moneyInFen, sid, roleId, obtainRMB);
        }
        else
        {
           
        }
    }
}
