public class UCSDKDefines
{
    public delegate void OnLoginNotify(UCLoginInfo loginInfo);

    public enum PlatformType
    {
        Android,
        iOS,
    }
}
