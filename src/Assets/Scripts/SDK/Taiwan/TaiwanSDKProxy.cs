using UnityEngine;

public class TaiwanSDKProxy
{
    public delegate void LockScreenRoutine();
    private static LockScreenRoutine mLockScreen = null;
    private static LockScreenRoutine mUnlockScreen;
    private static TaiwanSDKDefines.PlatformType mPlatformType;

    public static TaiwanSDKDefines.PlatformType Platform
    {
        get { return mPlatformType; }
        set { mPlatformType = value; }
    }

    public static void Init(LockScreenRoutine lockScreen, LockScreenRoutine unlockScreen)
    {
        mLockScreen = lockScreen;
        mUnlockScreen = unlockScreen;

        if (mPlatformType == TaiwanSDKDefines.PlatformType.PLATFORM_IOS)
        {
            TaiwanSDKIOS.Init();
        }
        else
        {
            TaiwanSDKAndriod.Init();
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

    public static void Login(TaiwanSDKDefines.OnLoginNotify callback)
    {
        TaiwanCallback.onLogin = callback;

        if (mPlatformType == TaiwanSDKDefines.PlatformType.PLATFORM_ANDROID)
        {
            TaiwanSDKAndriod.Login();
        }
        else
        {
            TaiwanSDKIOS.Login();
        }
    }

    // productId: the store's item (Google Play or App Store)
    public static void Pay(string productId, string sid, string roleid, string acer)
    {
        if (mPlatformType == TaiwanSDKDefines.PlatformType.PLATFORM_ANDROID)
        {
            TaiwanSDKAndriod.TaiwanPay(productId, sid, roleid, acer);
        }
        else
        {
            TaiwanSDKIOS.TaiwanPay(productId, sid, roleid, acer);
        }
    }

    // Facebook friends invitation
    public static void FBInviteFriend()
    {
        if (mPlatformType == TaiwanSDKDefines.PlatformType.PLATFORM_ANDROID)
        {
            TaiwanSDKAndriod.FBInviteFriend();
        }
        else
        {
            TaiwanSDKIOS.FBInviteFriend();
        }
    }
}
