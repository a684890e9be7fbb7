/*
 * Calls methods by name on the current Unity Android activity for login, relogin, quit, payment
 * and reporting. Each method looks up UnityPlayer.currentActivity again and passes its arguments
 * through AndroidJavaObject.Call, so the activity must have a method with the same name and
 * matching Java parameter types. Only Login uses the VietnameseCallback.isLogin flag.
 */
using UnityEngine;

public class VietnameseSDKAndriod
{
    private VietnameseSDKAndriod() { }

    /// <summary>
    /// Returns at once while a login is pending. The flag is cleared only in VietnameseCallback
    /// when the login result arrives, so a second request before then sends nothing.
    /// </summary>
    public static void Login()
    {
        if (VietnameseCallback.isLogin)
            return;
        VietnameseCallback.isLogin = true;

        AndroidJavaClass jc  = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity");
        jo.Call("login");
    }

    /// <summary>
    /// Unlike Login, this neither checks nor sets isLogin.
    /// </summary>
    public static void ReLogin()
    {
        AndroidJavaClass jc  = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("relogin");
    }

    public static void GameQuit()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("quit");
    }

    /// <summary>
    /// price and appRate go across as Java ints and the other values as Strings, in this order.
    /// </summary>
    public static void VietnamesePay(string itemName, int price, int appRate, string serverId, string roleId)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity");
        jo.Call("doPay", itemName, price, appRate, serverId, roleId);
    }

    public static void SubmitRoleInfo(string roleId, string roleName, string roleLevel, string rolePower, string vipLevel)
    {
        AndroidJavaClass jc  = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("SubmitRoleInfo", roleId, roleName, roleLevel, rolePower, vipLevel);
    }
    /// <summary>
    /// level goes across as a Java int and roleId as a String.
    /// </summary>
    public static void SubmitAppsFlyerByLevel(string roleId, int level)
    {
        AndroidJavaClass jc  = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
        jo.Call("SubmitAppsFlyerByLevel", roleId, level);
    }
}
