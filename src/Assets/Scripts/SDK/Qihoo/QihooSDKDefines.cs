public class QihooSDKDefines
{
    public delegate void OnLoginNotify(QihooLoginInfo loginInfo);
    public delegate void OnPayCallBack(QihooPayCallbackInfo payCallbackInfo);

    public enum PlatformType
    {
        PLATFORM_ANDROID,
        PLATFORM_IOS,
    }
}
