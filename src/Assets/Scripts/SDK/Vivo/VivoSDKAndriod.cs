/*
 * Forwards login, account switching and payment to named methods on the current Unity Android
 * activity through AndroidJavaObject.Call. Only Login consults VivoCallback.isLogin.
 */
using UnityEngine;

public class VivoSDKAndriod
{
    private VivoSDKAndriod() { }
    
    public static void Init()
    {
        
    }
    
    /// <summary>
    /// Skips the request while a login is pending; VivoCallback clears the flag when the result
    /// arrives.
    /// </summary>
    public static void Login()
    {
        if (VivoCallback.isLogin)
            return;
        VivoCallback.isLogin = true;
        
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity");
        jo.Call("vivoSDKLogin");
    }
    
    public static void Relogin()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("vivoSDKSwitchAccountLogin");
    }
    
    /// <summary>
    /// All arguments are Strings except rolelevel, which is an int, and they reach doSDKPay in
    /// exactly this order, which must match its Java parameter list.
    /// </summary>
    public static void VivoPay(string productName,string productDes,string price,string acer, string viplevel, int rolelevel,string party,string roleId,string roleName,string sid,string serverName, string url)
    {

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity");
        jo.Call("doSDKPay",productName,productDes,price,acer,viplevel,rolelevel,party,roleId,roleName,sid, serverName, url);
    }
}
