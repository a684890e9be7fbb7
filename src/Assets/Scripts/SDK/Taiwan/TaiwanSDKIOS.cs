public class TaiwanSDKIOS
{
    TaiwanSDKIOS() {
    }

    public static void Init()
    {
        iOSObjectCClass.VoidCall("_TaiwanInit");
    }

    public static void Login()
    {
        if (TaiwanCallback.isLogin)
            return;
        TaiwanCallback.isLogin = true;

        iOSObjectCClass.VoidCall("_TaiwanLogin");
    }

    public static void TaiwanPay(string productId, string sid, string roleid, string acer)
    {
        iOSObjectCClass.VoidCall("_TaiwanPay", productId, sid, roleid, acer);
    }

    public static void FBInviteFriend()
    {
        iOSObjectCClass.VoidCall("_FBInviteFriend");
    }
}
