public class NGameSDKIOS
{
    NGameSDKIOS() {
    }

    public static void Init()
    {
        iOSObjectCClass.VoidCall("_NGameInit");
    }

    public static void NGameLogin(string payUrl)
    {
        if (NGameCallback.isLogin)
            return;
        NGameCallback.isLogin = true;

        iOSObjectCClass.VoidCall("_NGameLogin", payUrl);
    }

    public static void NGamePay(string productId, string roleName, string acer, string price, bool bIsPayBefore)
    {
        iOSObjectCClass.VoidCall("_NGamePay", productId, roleName, acer, price, bIsPayBefore);
    }

    public static void NGameQueryInventory(string sid, string uid, string roleid)
    {
        iOSObjectCClass.VoidCall("_NGameQueryInventory", sid, uid, roleid);
    }

    public static void NGameShare(string title, string caption, string description, string link, string pictureUrl)
    {
        iOSObjectCClass.VoidCall("_NGameShare", title, caption, description, link, pictureUrl);
    }
}
