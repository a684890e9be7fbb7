using UnityEngine;

public class TaiwanSDKAndriod
{
    private TaiwanSDKAndriod() { }

    public static void Init()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("taiwanSDKInit");
    }

    public static void Login()
    {
        if (TaiwanCallback.isLogin)
            return;
        TaiwanCallback.isLogin = true;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("taiwanSDKLogin");
    }

    public static void TaiwanPay(string productId, string sid, string roleid, string acer)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("taiwanSDKPay", productId, sid, roleid, acer);
    }

    public static void FBInviteFriend()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("FBInviteFriend");
    }
}
