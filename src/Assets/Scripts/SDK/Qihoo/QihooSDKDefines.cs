public class QihooSDKDefines
{
    public delegate void OnLoginNotify(QihooLoginInfo loginInfo);

    public enum PlatformType
    {
        PLATFORM_ANDROID,
        PLATFORM_IOS,
    }
}
