/// <summary>
/// iOS class whose methods all have empty bodies, so calling any of them has no effect and reports
/// nothing to BaiduCallback.
/// </summary>
public class BaiduSDKIOS
{
	BaiduSDKIOS() {
	}
	
	public static void Init()
	{
	}
	
	public static void Login()
	{
	}
	
	public static void Logout()
	{
	}

	public static void BaiduPay(string appId, string roleName, string rechargeCount, string rechargePricce, bool bIsPayBefore)
	{
	}
	
	public static void BaiduShare(string title, string caption, string description, string link, string pictureUrl)
	{
	}

	public static void GameRestoreBuy(string srvId, string userId, string roldId)
	{
	}
}
