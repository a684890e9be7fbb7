public class NGameSDKDefines
{
    public delegate void OnLoginNotify(NGameLoginInfo loginInfo);
    public delegate void OnPayCallBack(NGamePayCallbackInfo payCallbackInfo);

    public enum PlatformType
    {
        Android,
        iOS,
    }
}
