public class UCSDKIOS
{
    UCSDKIOS() {
    }

    public static void Init()
    {
        iOSObjectCClass.VoidCall("_UCInit");
    }

    public static void Login()
    {
        if (UCCallback.isLogin)
            return;
        UCCallback.isLogin = true;

        iOSObjectCClass.VoidCall("_UCLogin");
    }
}
