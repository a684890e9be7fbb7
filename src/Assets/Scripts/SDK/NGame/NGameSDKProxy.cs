using UnityEngine;

public class NGameSDKProxy
{
    public delegate void LockScreenRoutine();
    private static LockScreenRoutine mLockScreen = null;
    private static LockScreenRoutine mUnlockScreen;
    private static NGameSDKDefines.PlatformType mPlatformType;

    public static NGameSDKDefines.PlatformType Platform
    {
        get { return mPlatformType; }
        set { mPlatformType = value; }
    }

    public static void Init(LockScreenRoutine lockScreen, LockScreenRoutine unlockScreen)
    {
        mLockScreen = lockScreen;
        mUnlockScreen = unlockScreen;

        if (mPlatformType == NGameSDKDefines.PlatformType.iOS)
        {
            NGameSDKIOS.Init();
        }
        else
        {
            NGameSDKAndriod.Init();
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

    // payUrl: where the SDK's payments are reported
    public static void Login(NGameSDKDefines.OnLoginNotify callback, string payUrl)
    {
        NGameCallback.onLogin = callback;

        if (mPlatformType == NGameSDKDefines.PlatformType.Android)
        {
            NGameSDKAndriod.NGameLogin(payUrl);
        }
        else
        {
            NGameSDKIOS.NGameLogin(payUrl);
        }
    }

    // productId: the store's item; acer: the amount the purchase gives; bIsPayBefore: the role has paid before
    public static void Pay(NGameSDKDefines.OnPayCallBack callback, string productId, string roleName, string acer, string price, bool bIsPayBefore)
    {
        NGameCallback.onPay = callback;

        if (mPlatformType == NGameSDKDefines.PlatformType.Android)
        {
            NGameSDKAndriod.NGamePay(productId, roleName, acer, price, bIsPayBefore);
        }
        else
        {
            NGameSDKIOS.NGamePay(productId, roleName, acer, price, bIsPayBefore);
        }
    }

    // purchases that were paid but not delivered yet are delivered again
    public static void NGameQueryInventory(string sid, string uid, string roleid)
    {
        if (mPlatformType == NGameSDKDefines.PlatformType.Android)
        {
            NGameSDKAndriod.NGameQueryInventory(sid, uid, roleid);
        }
        else
        {
            NGameSDKIOS.NGameQueryInventory(sid, uid, roleid);
        }
    }

    public static void NGameShare(string title, string caption, string description, string link, string pictureUrl)
    {
        if (mPlatformType == NGameSDKDefines.PlatformType.Android)
        {
            NGameSDKAndriod.NGameShare(title, caption, description, link, pictureUrl);
        }
        else
        {
            NGameSDKIOS.NGameShare(title, caption, description, link, pictureUrl);
        }
    }
}
