public class OppoSDKDefines
{
    public delegate void OnLoginNotify(OppoLoginInfo loginInfo);

    public enum PlatformType
    {
        PLATFORM_ANDROID,
        PLATFORM_IOS,
    }
}
