/*
 * Handler signatures for VivoCallback, and the platform enum, defaulting to Android, that
 * VivoSDKProxy reads.
 */
using UnityEngine;

public class VivoSDKDefines
{
    public delegate void OnLoginNotify(VivoLoginInfo loginInfo);
    public delegate void OnPayCallBack(VivoPayCallbackInfo payCallbackInfo);

    public enum PlatformType
    {
        Android,
        iOS,
    }
}
