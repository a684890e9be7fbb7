using UnityEngine;

public class OppoSDKAndriod
{
    private OppoSDKAndriod() { }

    public static void Init()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("oppoSDKInit");
    }

    public static void Login()
    {
        if (OppoCallback.isLogin)
            return;
        OppoCallback.isLogin = true;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("oppoSDKLogin");
    }

    public static void OppoPay(string productId, string productName, string url, int amount, string roleid, string sid, string acer)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("oppoSDKPay", productId, productName, url, amount, roleid, sid, acer);
    }
}
