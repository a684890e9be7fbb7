/*
 * Routes login and payment requests from game code to platform-specific classes, choosing by the
 * static Platform value, and keeps the screen lock and unlock routines passed to Init. Platform
 * should be assigned before Init and Login, since both branch on it. Login stores its callback in
 * UCCallback.onLogin before starting the request.
 */
using UnityEngine;


public class UCSDKProxy
{
    public delegate void LockScreenRoutine();
    private static LockScreenRoutine mLockScreen = null;
    private static LockScreenRoutine mUnlockScreen;
    /// <summary>
    /// Keeps its default value until Platform is assigned.
    /// </summary>
    private static UCSDKDefines.PlatformType mPlatformType;

    public static UCSDKDefines.PlatformType Platform
    {
        get { return mPlatformType; }
        set { mPlatformType = value; }
    }

    public static void Init(LockScreenRoutine lockScreen, LockScreenRoutine unlockScreen)
    {
        mLockScreen = lockScreen;
        mUnlockScreen = unlockScreen;

        if (mPlatformType == UCSDKDefines.PlatformType.iOS)
        {
            UCSDKIOS.Init();
        }
        else
        {
            UCSDKAndriod.Init(); 
        }
    }

    /// <summary>
    /// Init must run first: until it does, both routines are null, and either branch throws
    /// NullReferenceException.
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
    /// The callback is stored before the platform call so that it is already in place when a result
    /// arrives.
    /// </summary>
    public static void Login(UCSDKDefines.OnLoginNotify callback)
    {
        UCCallback.onLogin = callback;

        if (mPlatformType == UCSDKDefines.PlatformType.Android)
        {
            UCSDKAndriod.Login();
        }
        else
        {
            UCSDKIOS.Login();
        }
    }

    /// <summary>
    /// Forwards every argument unchanged, and only when Platform is Android.
    /// </summary>
    public static void Pay(int sid, string roleid, string rolename, string grade, float amount, string url, string acer)
    {
        if (mPlatformType == UCSDKDefines.PlatformType.Android)
        {
            UCSDKAndriod.UCPay(sid, roleid, rolename, grade, amount, url, acer);
        }
        else
        {
           
        }
    }

}
