using UnityEngine;

public class QihooSDKAndriod
{
    private QihooSDKAndriod() { }

    public static void Init()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("qihooSDKInit");
    }

    public static void Login()
    {
        if (QihooCallback.isLogin)
            return;
        QihooCallback.isLogin = true;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("qihooSDKLogin");
    }

    public static void QihooPay(string uid, string amount, string sid, string roleid, string acer, string productName, string productId, string url)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("qihooSDKPay", uid, amount, sid, roleid, acer, productName, productId, url);
    }

    public static void Quit()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("qihooSDKQuit");
    }
}
