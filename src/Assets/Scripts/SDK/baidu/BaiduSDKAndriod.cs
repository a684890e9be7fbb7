/*
 * Calls named methods on the current Unity Android activity to log in, log out and pay. Login is
 * gated by BaiduCallback.isLogin; Logout is not, and it does not reset the flag.
 */
using UnityEngine;

public class BaiduSDKAndriod
{
	private BaiduSDKAndriod() { }

	public static void Init()
	{

	}

	/// <summary>
	/// Returns early while a login is pending; BaiduCallback clears the flag when the result
	/// arrives.
	/// </summary>
	public static void Login()
	{
		if (BaiduCallback.isLogin)
			return;
		BaiduCallback.isLogin = true;
		
		AndroidJavaClass jc  = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity");
		jo.Call("login");
	}
	
	public static void Logout()
	{	
		AndroidJavaClass jc  = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity");
		jo.Call("Logout");
	}
	
	/// <summary>
	/// price goes across as a Java long and the other values as Strings.
	/// </summary>
	public static void BaiduPay(long price, string sid, string roleid, string acer)
	{
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity");
		jo.Call("baiduPay", price, sid, roleid, acer);
	}
}
