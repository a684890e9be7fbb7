public class XiaoMiSDKDefines
{
    public delegate void OnLoginNotify(XiaoMiLoginInfo loginInfo);
    public delegate void OnPayCallBack(XiaoMiPayCallbackInfo payCallbackInfo);

    public enum PlatformType
    {
        Android,
        IOS,
    }
}
