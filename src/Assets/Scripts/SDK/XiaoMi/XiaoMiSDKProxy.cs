using UnityEngine;

public class XiaoMiSDKProxy
{
    public delegate void LockScreenRoutine();
    private static LockScreenRoutine mLockScreen = null;
    private static LockScreenRoutine mUnlockScreen;
    private static XiaoMiSDKDefines.PlatformType mPlatformType;

    public static XiaoMiSDKDefines.PlatformType Platform
    {
        get { return mPlatformType; }
        set { mPlatformType = value; }
    }

    public static void Init(LockScreenRoutine lockScreen, LockScreenRoutine unlockScreen)
    {
        mLockScreen = lockScreen;
        mUnlockScreen = unlockScreen;

        if (mPlatformType == XiaoMiSDKDefines.PlatformType.IOS)
        {
            XiaoMiSDKIOS.Init();
        }
        else
        {
            XiaoMiSDKAndriod.Init();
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

    public static void Login(XiaoMiSDKDefines.OnLoginNotify callback)
    {
        XiaoMiCallback.onLogin = callback;

        if (mPlatformType == XiaoMiSDKDefines.PlatformType.Android)
        {
            XiaoMiSDKAndriod.Login();
        }
        else
        {
            XiaoMiSDKIOS.Login();
        }
    }

    public static void Pay(XiaoMiSDKDefines.OnPayCallBack callback, int amount, string balance, string vip, string level, string party, string roleName, string roleId, string serverName, string acer, string url, string sid)
    {
        XiaoMiCallback.onPay = callback;

        if (mPlatformType == XiaoMiSDKDefines.PlatformType.Android)
        {
            XiaoMiSDKAndriod.XiaoMiPay(amount, balance, vip, level, party, roleName, roleId, serverName, acer, url, sid);
        }
        else
        {
        }
    }
}
