public class TaiwanSDKDefines
{
    public delegate void OnLoginNotify(TaiwanLoginInfo loginInfo);
    public delegate void OnPayCallBack(NGamePayCallbackInfo payCallbackInfo);

    public enum PlatformType
    {
        PLATFORM_ANDROID,
        PLATFORM_IOS,
    }
}
