using UnityEngine;

public class OppoSDKProxy
{
    public delegate void LockScreenRoutine();
    private static LockScreenRoutine mLockScreen = null;
    private static LockScreenRoutine mUnlockScreen;
    private static OppoSDKDefines.PlatformType mPlatformType;

    public static OppoSDKDefines.PlatformType Platform
    {
        get { return mPlatformType; }
        set { mPlatformType = value; }
    }

    public static void Init(LockScreenRoutine lockScreen, LockScreenRoutine unlockScreen)
    {
        mLockScreen = lockScreen;
        mUnlockScreen = unlockScreen;

        if (mPlatformType == OppoSDKDefines.PlatformType.PLATFORM_IOS)
        {
            OppoSDKIOS.Init();
        }
        else
        {
            OppoSDKAndriod.Init();
        }
    }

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

    public static void Login(OppoSDKDefines.OnLoginNotify callback)
    {
        OppoCallback.onLogin = callback;

        if (mPlatformType == OppoSDKDefines.PlatformType.PLATFORM_ANDROID)
        {
            OppoSDKAndriod.Login();
        }
        else
        {
            OppoSDKIOS.Login();
        }
    }

    // amount in fen
    public static void Pay(string productId, string productName, string url, int amount, string roleid, string sid, string acer)
    {
        if (mPlatformType == OppoSDKDefines.PlatformType.PLATFORM_ANDROID)
        {
            OppoSDKAndriod.OppoPay(productId, productName, url, amount, roleid, sid, acer);
        }
        else
        {
        }
    }
}
