public class QihooSDKIOS
{
    QihooSDKIOS() {
    }

    public static void Init()
    {
        iOSObjectCClass.VoidCall("_QihooInit");
    }

    public static void Login()
    {
        if (QihooCallback.isLogin)
            return;
        QihooCallback.isLogin = true;

        iOSObjectCClass.VoidCall("_QihooLogin");
    }

    public static void QihooPay(string uid, string amount, string sid, string roleid, string acer, string productName, string productId, string url)
    {
        iOSObjectCClass.VoidCall("_QihooPay", uid, amount, sid, roleid, acer, productName, productId, url);
    }

    public static void Quit()
    {
        iOSObjectCClass.VoidCall("_QihooQuit");
    }
}
