using UnityEngine;

public class XiaoMiSDKAndriod
{
    private XiaoMiSDKAndriod() { }

    public static void Init()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("xiaomiSDKInit");
    }

    public static void Login()
    {
        if (XiaoMiCallback.isLogin)
            return;
        XiaoMiCallback.isLogin = true;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("xiaomiSDKLogin");
    }

    public static void XiaoMiPay(int amount, string balance, string vip, string level, string party, string roleName, string roleId, string serverName, string acer, string url, string sid)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("xiaomiSDKPay", amount, balance, vip, level, party, roleName, roleId, serverName, acer, url, sid);
    }
}
