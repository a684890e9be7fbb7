/*
 * Sends login and payment requests to named methods on the current Unity Android activity. Login
 * is gated by WandoujiaCallback.isLogin, so no second request goes out while one is pending.
 */
using UnityEngine;

public class WandoujiaSDKAndriod
{
    private WandoujiaSDKAndriod() { }

    public static void Init()
    {

    }

    public static void Login()
    {
        if (WandoujiaCallback.isLogin)
            return;
        WandoujiaCallback.isLogin = true;
        
        AndroidJavaClass jc  = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity");
        jo.Call("doSdkLogin");
    }

    /// <summary>
    /// moneyInFen is passed as a Java long and the other values as Strings.
    /// </summary>
    public static void WandoujiaPay(string orderDesc, long moneyInFen, string sid, string roleId, string obtainRMB)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity");
        jo.Call("wandouPay", orderDesc, moneyInFen, sid, roleId, obtainRMB);
    }
}
