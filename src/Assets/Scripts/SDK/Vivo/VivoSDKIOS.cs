/// <summary>
/// iOS class whose methods all have empty bodies, so calls that VivoSDKProxy routes here do
/// nothing.
/// </summary>
public class VivoSDKIOS
{
    VivoSDKIOS() {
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

    public static void UCPay()
    {
    }

    public static void GameRestoreBuy(string srvId, string userId, string roldId)
    {
    }
}
