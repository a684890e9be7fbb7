public class XiaoMiSDKIOS
{
    XiaoMiSDKIOS() {
    }

    public static void Init()
    {
        iOSObjectCClass.VoidCall("_XiaoMiInit");
    }

    public static void Login()
    {
        if (XiaoMiCallback.isLogin)
            return;
        XiaoMiCallback.isLogin = true;

        iOSObjectCClass.VoidCall("_XiaoMiLogin");
    }
}
