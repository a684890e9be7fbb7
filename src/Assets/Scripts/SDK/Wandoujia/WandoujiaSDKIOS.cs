/// <summary>
/// iOS class whose methods all have empty bodies, so WandoujiaSDKProxy calls routed here do
/// nothing.
/// </summary>
public class WandoujiaSDKIOS
{
    WandoujiaSDKIOS() {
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

    public static void QihooPay()
    {
    }

    public static void GameRestoreBuy(string srvId, string userId, string roldId)
    {
    }
}
