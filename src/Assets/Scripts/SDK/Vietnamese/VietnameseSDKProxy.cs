/*
 * Front for game code in which each call branches on the static platform value and forwards to
 * VietnameseSDKAndriod or, for login, to VietnameseSDKiOS. Login and ReLogin first store the
 * caller's handler in VietnameseCallback.onLogin, where the native result later finds it. The
 * screen lock routines are kept from Init for use by LockScreen.
 */
using UnityEngine;

public class VietnameseSDKProxy
{
    public delegate void LockScreenRoutine();
    private static LockScreenRoutine mLockScreen = null;
    private static LockScreenRoutine mUnlockScreen;
    /// <summary>
    /// When unset, this holds Android, the enum's first member, so Login goes to
    /// VietnameseSDKAndriod unless Platform is assigned iOS first.
    /// </summary>
    private static VietnameseSDKDefines.PlatformType mPlatformType;

    public static VietnameseSDKDefines.PlatformType Platform
    {
        get { return mPlatformType; }
        set { mPlatformType = value; }
    }


    public static void Init(LockScreenRoutine lockScreen, LockScreenRoutine unlockScreen)
    {
        mLockScreen = lockScreen;
        mUnlockScreen = unlockScreen;

        if (mPlatformType == VietnameseSDKDefines.PlatformType.iOS)
        {

        }
        else
        {

        }
    }

    /// <summary>
    /// Init must have stored both routines; otherwise the chosen one is null and the call throws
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
    /// Storing the handler before the request keeps it ready for VietnameseCallback.OnLogin. On
    /// Android, if a login is pending, no new request is sent, but the handler is still replaced,
    /// so the pending result goes to this newer handler.
    /// </summary>
    public static void Login(VietnameseSDKDefines.OnLoginNotify callback)
    {
        VietnameseCallback.onLogin = callback;

        if (mPlatformType == VietnameseSDKDefines.PlatformType.Android)
        {
            VietnameseSDKAndriod.Login();
        }
        else
        {
            VietnameseSDKiOS.Login();
        }
    }

    /// <summary>
    /// On Android this goes through VietnameseSDKAndriod.ReLogin, which ignores the isLogin flag.
    /// On iOS it calls Logout and then Login.
    /// </summary>
    public static void ReLogin(VietnameseSDKDefines.OnLoginNotify callback)
    {
        VietnameseCallback.onLogin = callback;

        if (mPlatformType == VietnameseSDKDefines.PlatformType.Android)
        {
            VietnameseSDKAndriod.ReLogin();
        }
        else
        {
            VietnameseSDKiOS.Logout();
            VietnameseSDKiOS.Login();
        }
    }

    public static void GameQuit()
    {
        if (mPlatformType == VietnameseSDKDefines.PlatformType.Android)
        {
            VietnameseSDKAndriod.GameQuit();
        }
        else
        {

        }
    }

    /// <summary>
    /// Arguments are forwarded unchanged to VietnameseSDKAndriod.VietnamesePay when the platform is
    /// Android.
    /// </summary>
    public static void Pay(string itemName, int price, int appRate, string serverId, string roleId)
    {
        if (mPlatformType == VietnameseSDKDefines.PlatformType.Android)
        {
            VietnameseSDKAndriod.VietnamesePay(itemName, price, appRate, serverId, roleId);
        }
        else
        {

        }

    }
    /// <summary>
    /// Role details are passed through as strings, in the same order, when the platform is Android.
    /// </summary>
    public static void SubmitRoleInfo(string roleId, string roleName, string roleLevel, string rolePower, string vipLevel)
    {
        if (mPlatformType == VietnameseSDKDefines.PlatformType.Android)
        {
            VietnameseSDKAndriod.SubmitRoleInfo(roleId, roleName, roleLevel, rolePower, vipLevel);
        }
        else
        {

        }
    }
    public static void SubmitAppsFlyerByLevel(string roleId, int level)
    {
        if (mPlatformType == VietnameseSDKDefines.PlatformType.Android)
        {
            VietnameseSDKAndriod.SubmitAppsFlyerByLevel(roleId, level);
        }
        else
        {

        }
    }
}
