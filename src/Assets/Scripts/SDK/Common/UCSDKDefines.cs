public class UCSDKDefines
{
    public delegate void OnLoginNotify(UCLoginInfo loginInfo);
    public delegate void OnPayCallBack(UCPayCallbackInfo payCallbackInfo);

    public enum PlatformType
    {
        Android,
        iOS,
    }
}
