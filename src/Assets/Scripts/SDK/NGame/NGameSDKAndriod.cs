using UnityEngine;

public class NGameSDKAndriod
{
    private NGameSDKAndriod() { }

    public static void Init()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("NGameInit");
    }

    public static void NGameLogin(string payUrl)
    {
        if (NGameCallback.isLogin)
            return;
        NGameCallback.isLogin = true;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("NGameLogin", payUrl);
    }

    public static void NGamePay(string productId, string roleName, string acer, string price, bool bIsPayBefore)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("NGamePay", productId, roleName, acer, price, bIsPayBefore);
    }

    public static void NGameQueryInventory(string sid, string uid, string roleid)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("NGameQueryInventory", sid, uid, roleid);
    }

    public static void NGameShare(string title, string caption, string description, string link, string pictureUrl)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("NGameShare", title, caption, description, link, pictureUrl);
    }
}
