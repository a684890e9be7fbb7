/*
 * Drives Zalmevia login, account switching, guest binding, service and store views, Facebook
 * sharing and visitor checks by calling Java methods by name on the current Unity Android
 * activity. Each call looks up UnityPlayer.currentActivity afresh. ZalmeviaisVisitor is the one
 * call that returns a value, the Java bool.
 */
using UnityEngine;

public class ZalmeviaSDKAndriod
{
	#region Private Constructors and Modes
	private ZalmeviaSDKAndriod()
	{
	}
	

	#endregion
	
	#region Interface
	public static void ZalmeviaLogin()
	{
		// isLogin blocks a second login until ZalmeviaCallback.CallLoginCallback clears it. Until
		// then, later calls return here without reaching Java.
		if (ZalmeviaCallback.isLogin) {return;}
		ZalmeviaCallback.isLogin = true;
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("ZalmeviaLogin");
	}

	// 去切换fb时回调
	public static void ZalmeviaChangeService()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// The Java method here is ChangeService. ZalmeviaSDKProxy.ReLogin uses this call on
		// Android, and it does not set isLogin.
		jo.Call("ChangeService");
	}
	
	public static void ZalmeviaBindGuestUser(){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("BindGuestUser");
	}

	public static void ZalmeviaServiceView(string roleName){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// Only the role name is sent; the iOS path also takes a game name.
		jo.Call("ServiceView",roleName);
	}

	public static void ZalmeviaPay(string roleName,string roleId){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("ZalmeviaPay",roleName,roleId);
	}

	public static void ZalmeviaFBShare(string title,string caption,string description,string link,string pictureUrl){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("ZalmeviaFBShare",title,caption,description,link,pictureUrl);
	}

	public static bool ZalmeviaisVisitor(){
		 bool ret = false;
		 AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		 AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		 ret = jo.Call<bool>("ZalmeviaisVisitor");
		 return ret;

	}
	
	public static void ZalmeviaFBFansView(){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("ZalmeviaFBFansView");
	}
	
	#endregion
}
