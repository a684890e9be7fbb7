public class OppoSDKIOS
{
    OppoSDKIOS() {
    }

    public static void Init()
    {
        iOSObjectCClass.VoidCall("_OppoInit");
    }

    public static void Login()
    {
        if (OppoCallback.isLogin)
            return;
        OppoCallback.isLogin = true;

        iOSObjectCClass.VoidCall("_OppoLogin");
    }
}
