// The iOS side of MSDKProxy: the MSDK calls made through the Objective-C bridge (iOSObjectCClass); the
// native side answers MSDKCallback by UnitySendMessage, as on Android.
public class MSDKiOS
{
	private MSDKiOS()
	{
	}

	public static void Init()
	{
		iOSObjectCClass.VoidCall("_MSDKInit");
	}

	public static bool IsPlatformInstalled(string platform)
	{
		return iOSObjectCClass.iOSCall<bool>("_MSDKIsPlatformInstalled", platform);
	}

	public static void Login(MSDK_LOGIN_TYPE loginType)
	{
		if (MSDKCallback.isLogin) {return;}
		MSDKCallback.isLogin = true;

		iOSObjectCClass.VoidCall("_MSDKLogin", (int)loginType);
	}

	public static void CheckToken(MSDK_LOGIN_TYPE loginType)
	{
		iOSObjectCClass.VoidCall("_MSDKCheckToken", (int)loginType);
	}

	public static void Logout()
	{
		iOSObjectCClass.VoidCall("_MSDKLogout");
	}

	public static void GetMyInfo(MSDK_LOGIN_TYPE loginType)
	{
		iOSObjectCClass.VoidCall("_MSDKGetMyInfo", (int)loginType);
	}

	// Apple in-app purchase of productId; the receipt goes to the pay server at payUrl
	public static void Pay(string openId, string token, string pf, string pfKey, string saveValue, string zoneId, string productId, string payUrl)
	{
		iOSObjectCClass.VoidCall("_MSDKPay", openId, token, pf, pfKey, saveValue, zoneId, productId, payUrl);
	}

	public static void OpenService(string openId, string tokenPay, string pf, string pfKey, string zoneId, string title, bool forSuperUser)
	{
		iOSObjectCClass.VoidCall("_MSDKOpenService", openId, tokenPay, pf, pfKey, zoneId, title, forSuperUser);
	}

	public static void ThumbShare(MSDK_LOGIN_TYPE loginType, bool toSession, string title, string desc, string url, byte[] thumbData)
	{
		iOSObjectCClass.VoidCall("_MSDKThumbShare", thumbData, (int)loginType, toSession, title, desc, url);
	}
}
