/*
 * Front end that sends login-SDK calls to the Android or iOS bridge, chosen by Platform. Init
 * stores the screen lock and unlock routines and starts the iOS SDK only if Platform is iOS at
 * that moment, so Platform should be set before Init. Login and ReLogin put the callback in
 * JoyCallback.onLogin before starting the native flow, so the later result is delivered to it.
 */
using UnityEngine;

public class JoySDKProxy
{
    public delegate void LockScreenRoutine();

    /// <summary>
    /// Starts as iOS; any value other than Android takes the iOS branch in every method below.
    /// </summary>
    private static JoySDKDefines.PlatformType mPlatformType = JoySDKDefines.PlatformType.iOS;

    public static JoySDKDefines.PlatformType Platform
    {
        get
        {
            return mPlatformType;
        }
        set
        {
            mPlatformType = value;
        }
    }

    private static LockScreenRoutine mLockScreen;
    private static LockScreenRoutine mUnlockScreen;

    public static void Init(LockScreenRoutine lockScreen, LockScreenRoutine unlockScreen)
    {
        mLockScreen = lockScreen;
        mUnlockScreen = unlockScreen;
        // Android needs no init call here; only iOS is initialised.
        if (mPlatformType == JoySDKDefines.PlatformType.iOS)
        {
            JoySDKiOS.Init();
        }
    }

    /// <summary>
    /// Runs a routine stored by Init; before Init both are null and this throws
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

    public static void Login(JoySDKDefines.OnLoginNotify callback)
    {
        JoyCallback.onLogin = callback;
        if (mPlatformType == JoySDKDefines.PlatformType.Android)
        {
            JoySDKAndriod.JoyLogin();
        }
        else
        {
            JoySDKiOS.JoyLogin();
        }
    }

    /// <summary>
    /// On Android this goes through ChangeService rather than JoyLogin, so JoyCallback.isLogin is
    /// not set; on iOS it logs out, then logs in again.
    /// </summary>
    public static void ReLogin(JoySDKDefines.OnLoginNotify callback)
    {
        JoyCallback.onLogin = callback;
        if (mPlatformType == JoySDKDefines.PlatformType.Android)
        {
            JoySDKAndriod.JoyChangeService();
        }
        else
        {
            JoySDKiOS.JoyLogout();
            JoySDKiOS.JoyLogin();
        }
    }

    /// <summary>
    /// Returns the first address DNS lists for the local host name, which may be IPv4 or IPv6;
    /// empty when the list is empty or the lookup throws.
    /// </summary>
    public static string GetUserIp()
    {
        string ret_ip = string.Empty;
        try
        {
            string name = System.Net.Dns.GetHostName();
            System.Net.IPHostEntry ipadrlist = System.Net.Dns.GetHostEntry(name);
            if (ipadrlist.AddressList.Length > 0)
            {
                ret_ip = ipadrlist.AddressList[0].ToString();
            }
        }
        catch (System.Exception ex)
        {
            Debuger.Log(ex.Message);
            ret_ip = string.Empty;
        }

        return ret_ip;
    }

    public static void JoyBindGuestUser()
    {
        if (mPlatformType == JoySDKDefines.PlatformType.Android)
        {
            JoySDKAndriod.JoyBindGuestUser();
        }
        else
        {
            JoySDKiOS.JoyVisitorBind();
        }
    }

    public static void JoyServiceView(string roleName, string gameName)
    {
        if (mPlatformType == JoySDKDefines.PlatformType.Android)
        {
            JoySDKAndriod.JoyServiceView(roleName);
        }
        else
        {
            // iOS also receives gameName; the Android bridge takes roleName only.
            JoySDKiOS.JoyServiceView(roleName, gameName);
        }
    }

    public static void JoyPay(string roleName, string roleId)
    {
        if (mPlatformType == JoySDKDefines.PlatformType.Android)
        {
            JoySDKAndriod.JoyPay(roleName, roleId);
        }
        else
        {
            // iOS opens the store view with roleId alone; roleName is used only on Android.
            JoySDKiOS.JoyStoreView(roleId);
        }
    }

    public static void JoyFBShare(string title, string caption, string description, string link, string pictureUrl)
    {
        if (mPlatformType == JoySDKDefines.PlatformType.Android)
        {
            JoySDKAndriod.JoyFBShare(title, caption, description, link, pictureUrl);
        }
        else
        {
            JoySDKiOS.JoyFBShare(title, caption, description, link, pictureUrl);
        }
    }

    public static bool ZalmeviaIsVisitor()
    {
        if (mPlatformType == JoySDKDefines.PlatformType.Android)
        {
            return JoySDKAndriod.JoyisVisitor();
        }
        else
        {
            return JoySDKiOS.JoyisVisitor();
        }
    }

    public static void JoyFansViews()
    {
        if (mPlatformType == JoySDKDefines.PlatformType.Android)
        {
            JoySDKAndriod.JoyFBFansView();
        }
        else
        {
            JoySDKiOS.JoyFansView();
        }
    }
}
