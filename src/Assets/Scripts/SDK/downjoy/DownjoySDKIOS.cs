/// <summary>
/// iOS class whose static methods all have empty bodies, so calling any of them has no effect and
/// sends nothing to DownjoyCallback.
/// </summary>
public class DownjoySDKIOS
{
	DownjoySDKIOS() {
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

	public static void DownjoyPay(string appId, string roleName, string rechargeCount, string rechargePricce, bool bIsPayBefore)
	{
	}
	
	public static void DownjoyShare(string title, string caption, string description, string link, string pictureUrl)
	{
	}

	public static void GameRestoreBuy(string srvId, string userId, string roldId)
	{
	}
}
