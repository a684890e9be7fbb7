/*
 * Entry point for game code that stores the screen lock routines and, for each request, branches
 * on the static platform value to VivoSDKAndriod or VivoSDKIOS. Login and Relogin put the caller's
 * handler into VivoCallback.onLogin before asking the native side, so the result delivered to
 * VivoCallback reaches that handler.
 */
using UnityEngine;

public class VivoSDKProxy
{
    public delegate void LockScreenRoutine();
    private static LockScreenRoutine mLockScreen = null;
    private static LockScreenRoutine mUnlockScreen;
    /// <summary>
    /// Defaults to Android, the enum's first member, until Platform is set.
    /// </summary>
    private static VivoSDKDefines.PlatformType mPlatformType;

    public static VivoSDKDefines.PlatformType Platform
    {
        get { return mPlatformType; }
        set { mPlatformType = value; }
    }
    
    public static void Init(LockScreenRoutine lockScreen, LockScreenRoutine unlockScreen)
    {
        mLockScreen = lockScreen;
        mUnlockScreen = unlockScreen;
        
        if (mPlatformType == VivoSDKDefines.PlatformType.iOS)
        {
            VivoSDKIOS.Init();
        }
        else
        {
            VivoSDKAndriod.Init(); 
        }
    }
    
    /// <summary>
    /// Throws NullReferenceException if Init has not stored the routine being called.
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
    /// If an Android login is already pending, the request is skipped but the handler is still
    /// swapped, so the pending result goes to this callback.
    /// </summary>
    public static void Login(VivoSDKDefines.OnLoginNotify callback)
    {
        VivoCallback.onLogin = callback;
        
        if (mPlatformType == VivoSDKDefines.PlatformType.Android)
        {
            VivoSDKAndriod.Login();
        }
        else
        {
            VivoSDKIOS.Login();
        }
    }
    
    /// <summary>
    /// On Android this ignores isLogin, so it sends a request even while a login is pending.
    /// </summary>
    public static void Relogin(VivoSDKDefines.OnLoginNotify callback)
    {
        VivoCallback.onLogin = callback;
        
        if (mPlatformType == VivoSDKDefines.PlatformType.Android)
        {
            VivoSDKAndriod.Relogin();
        }
        else
        {
           
        }
    }
    
    /// <summary>
    /// All twelve arguments are forwarded unchanged, in order, when the platform is Android.
    /// </summary>
    public static void Pay(string productName,string productDes,string price,string acer, string viplevel, int rolelevel,string party,string roleId,string roleName,string sid, string serverName, string url)
    {
        if (mPlatformType == VivoSDKDefines.PlatformType.Android)
        {
            VivoSDKAndriod.VivoPay(productName, productDes, price, acer, viplevel, rolelevel, party, roleId, roleName, sid, serverName, url);
        }
        else
        {
           
        }
    }
}
