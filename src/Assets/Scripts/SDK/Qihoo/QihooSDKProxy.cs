using UnityEngine;

public class QihooSDKProxy
{
    public delegate void LockScreenRoutine();
    private static LockScreenRoutine mLockScreen = null;
    private static LockScreenRoutine mUnlockScreen;
    private static QihooSDKDefines.PlatformType mPlatformType;

    public static QihooSDKDefines.PlatformType Platform
    {
        get { return mPlatformType; }
        set { mPlatformType = value; }
    }

    public static void Init(LockScreenRoutine lockScreen, LockScreenRoutine unlockScreen)
    {
        mLockScreen = lockScreen;
        mUnlockScreen = unlockScreen;

        if (mPlatformType == QihooSDKDefines.PlatformType.PLATFORM_IOS)
        {
            QihooSDKIOS.Init();
        }
        else
        {
            QihooSDKAndriod.Init();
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

    public static void Login(QihooSDKDefines.OnLoginNotify callback)
    {
        QihooCallback.onLogin = callback;

        if (mPlatformType == QihooSDKDefines.PlatformType.PLATFORM_ANDROID)
        {
            QihooSDKAndriod.Login();
        }
        else
        {
            QihooSDKIOS.Login();
        }
    }

    public static void Pay(string uid, string amount, string sid, string roleid, string acer, string productName, string productId, string url)
    {
        if (mPlatformType == QihooSDKDefines.PlatformType.PLATFORM_ANDROID)
        {
            QihooSDKAndriod.QihooPay(uid, amount, sid, roleid, acer, productName, productId, url);
        }
        else
        {
            QihooSDKIOS.QihooPay(uid, amount, sid, roleid, acer, productName, productId, url);
        }
    }

    public static void Quit()
    {
        if (mPlatformType == QihooSDKDefines.PlatformType.PLATFORM_ANDROID)
        {
            QihooSDKAndriod.Quit();
        }
        else
        {
            QihooSDKIOS.Quit();
        }
    }
}
