/*
 * Drives QQ and WeChat login, token checks, friend and profile queries, sharing and payment by
 * calling Java methods by name on the current Unity Android activity. Each method looks up
 * UnityPlayer.currentActivity afresh and forwards its arguments unchanged. IsPlatformInstalled is
 * the one method that returns a result, the Java bool; the others return nothing. MSDKProxy calls
 * into this class when its platform is Android, and the private constructor leaves it as static
 * methods only.
 */
using UnityEngine;

public class MSDKAndroid
{
	#region JavaClass

	#endregion
	
	#region Properties

	#endregion
	
	#region Private Constructors and Modes
	private MSDKAndroid()
	{
	}

	#endregion
	
	#region Interface
	public static bool IsPlatformInstalled(string platform)
	{
		bool ret = false;
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		ret = jo.Call<bool>("IsPlatformInstalled", platform);
		
		return ret;
	}
	
	public static void QQLogin()
	{
		// A pending login blocks a second request. The flag stays true until
		// MSDKCallback.CallLoginCallback or its login timeout clears it, so repeated taps while
		// the native login screen is up start only one login.
		if (MSDKCallback.isLogin) {return;}
		MSDKCallback.isLogin = true;
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("QQLogin");
	}
	
	public static void WXLogin()
	{
		// Uses the same pending-login flag as QQLogin, so a QQ login and a WeChat login can never
		// be in flight together.
		if (MSDKCallback.isLogin) {return;}
		MSDKCallback.isLogin = true;
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("WXLogin");
	}
	
	public static void CheckToken(MSDK_LOGIN_TYPE platformType)
	{
		// Every type other than WX is sent as "qq", and that includes GUEST. These are the same
		// keys MSDKProxy passes to IsPlatformInstalled.
		string platform = "qq";
		if (platformType == MSDK_LOGIN_TYPE.WX) {
			platform = "wx";
		}

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("CheckToken", platform);
	}
	
	public static void Logout()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("Logout");
	}
	
	public static void QQGetMyInfo()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("QQGetMyInfo");
	}
	
	public static void WXGetMyInfo()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("WXGetMyInfo");
	}

	public static void QQGetGameFriendInfo()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// The Java method here is QQGetFriendsInfo; its name differs from this wrapper's.
		jo.Call("QQGetFriendsInfo");
	}
	
	public static void WXGetGameFriendInfo()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("WXGetFriendsInfo");
	}
	
	public static void QQThumbShare(bool toSession, string title, string desc, string url, string urlThumb)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("QQThumbShare", toSession, title, desc, url, urlThumb);
	}
	
	/// <summary>
	/// Unlike the QQ share, this call takes no session or timeline flag, and the thumbnail travels
	/// as raw bytes rather than as a URL.
	/// </summary>
	public static void WXThumbShare(string title, string desc, string url, byte[] thumbData)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("WXThumbShare", title, desc, url, thumbData);
	}
	
	public static void QQPhotoShare(bool toSession, string photoPath)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("QQPhotoShare", toSession, photoPath);
	}
	
	public static void WXPhotoShare(bool toSession, byte[] photoData)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("WXPhotoShare", toSession, photoData);
	}
	
	public static void RefreshWXToken()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("RefreshWXToken");
	}
	
	public static void QQPay(string openId, string tokenPay, string pf, string pfKey, string saveValue, string zoneId)
	{
		// The Java method has the wrapper's own name. QQPay sends the pay token here, while WXPay
		// sends the access token in the same slot.
		DoPay("QQPay", openId, tokenPay, pf, pfKey, saveValue, zoneId);
	}
	
	public static void WXPay(string openId, string tokenAccess, string pf, string pfKey, string saveValue, string zoneId)
	{
		DoPay("WXPay", openId, tokenAccess, pf, pfKey, saveValue, zoneId);
	}
	
	/// <summary>
	/// Unlike the pay calls, this one takes no save value.
	/// </summary>
	public static void QQOpenService(string openId, string tokenPay, string pf, string pfKey, string zoneId, string title, bool forSuperUser)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("QQOpenService", openId, tokenPay, pf, pfKey, zoneId, title, forSuperUser);
	}

	/// <summary>
	/// QQPay and WXPay share this method and differ only in methodName. The argument order is the
	/// order the Java method receives them in.
	/// </summary>
	static void DoPay(string methodName, string openId, string tokenPay, string pf, string pfKey, string saveValue, string zoneId)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call(methodName, openId, tokenPay, pf, pfKey, saveValue, zoneId);
	}
	
	public static void WGShowNotice()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// The Java method here is ShowQQNotice; its name differs from this wrapper's.
		jo.Call("ShowQQNotice");
	}

	#endregion
}
