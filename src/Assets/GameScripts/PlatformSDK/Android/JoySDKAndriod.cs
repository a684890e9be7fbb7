/*
 * Android bridge for the login SDK. Each method gets the current activity from the
 * com.unity3d.player.UnityPlayer Java class and calls a Java method on it, so each string must
 * match a Java method name exactly or the call fails at run time. Login results do not return
 * here; they arrive through JoyCallback.OnLogin. Only JoyisVisitor returns a value synchronously.
 */
using UnityEngine;

public class JoySDKAndriod
{
    private JoySDKAndriod() { }

    public static void JoyLogin()
    {
		// While a login is pending, repeat calls return without reaching Java. JoySDKProxy.Login
		// has already replaced JoyCallback.onLogin by then, so the pending result goes to the
		// newest callback.
		if (JoyCallback.isLogin)
		{
			return;
		}
		JoyCallback.isLogin = true;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("JoyLogin");
    }

    public static void JoyChangeService()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ChangeService");
    }

    public static void JoyBindGuestUser()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("BindGuestUser");
    }

    public static void JoyServiceView(string roleName)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ServiceView", roleName);
    }

    public static void JoyPay(string roleName, string roleId)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The Java method called is "ZalmeviaPay", not a name matching this C# method.
        jo.Call("ZalmeviaPay", roleName, roleId);
    }

    public static void JoyFBShare(string title, string caption, string description, string link, string pictureUrl)
    {

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("JoyFBShare", title, caption, description, link, pictureUrl);
    }

    public static bool JoyisVisitor()
    {
        bool isVisitor = false;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Blocks on the Java call and returns the boolean it gives back.
        isVisitor = jo.Call<System.Boolean>("JoyisVisitor");

        return isVisitor;
    }

    public static void JoyFBFansView()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("JoyFBFansView");
    }
}
