public class OppoSDKDefines
{
    public delegate void OnLoginNotify(OppoLoginInfo loginInfo);
    public delegate void OnPayCallBack(OppoPayCallbackInfo payCallbackInfo);

    public enum PlatformType
    {
        PLATFORM_ANDROID,
        PLATFORM_IOS,
    }
}
