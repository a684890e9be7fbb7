/*
 * Calls named methods on the current Unity Android activity for login, logout and payment. Login
 * and ReLogin share the DownjoyCallback.isLogin guard, so while either is pending, the other
 * returns without calling Java.
 */
using UnityEngine;

public class DownjoySDKAndriod
{
	private DownjoySDKAndriod() { }

	public static void Init()
	{

	}

	public static void Login()
	{
		if (DownjoyCallback.isLogin)
			return;
		DownjoyCallback.isLogin = true;
		
		AndroidJavaClass jc  = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity");
		jo.Call("downjoyLogin");
	}
	
	/// <summary>
	/// Sets isLogin as Login does, so the flag stays set until DownjoyCallback handles a login
	/// result.
	/// </summary>
	public static void ReLogin()
	{
		if (DownjoyCallback.isLogin)
			return;
		DownjoyCallback.isLogin = true;
		AndroidJavaClass jc  = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity");
		jo.Call("downjoyLogout");
	}
	
	/// <summary>
	/// money is passed as a Java float and the other values as Strings, in this order.
	/// </summary>
	public static void DownjoyPay(float money,string productame,string desci,string serverName,string roleName,string serverId,string roleId, string rechargeCount)
	{
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity");
		jo.Call("downjoyPayment", money,productame,desci,serverName,roleName,serverId,roleId, rechargeCount);
	}
}
