public class TaiwanSDKDefines
{
    public delegate void OnLoginNotify(TaiwanLoginInfo loginInfo);

    public enum PlatformType
    {
        PLATFORM_ANDROID,
        PLATFORM_IOS,
    }
}
