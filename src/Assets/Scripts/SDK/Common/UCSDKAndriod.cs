using UnityEngine;

public class UCSDKAndriod
{
    private UCSDKAndriod() { }

    public static void Init()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ucSDKInit");
    }

    public static void Login()
    {
        if (UCCallback.isLogin)
            return;
        UCCallback.isLogin = true;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ucSDKLogin");
    }

    public static void UCPay(int sid, string roleid, string rolename, string grade, float amount, string url, string acer)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ucSDKPay", sid, roleid, rolename, grade, amount, url, acer);
    }
}
