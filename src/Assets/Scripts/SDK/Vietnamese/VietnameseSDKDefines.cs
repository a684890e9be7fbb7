/*
 * Declares the handler types that VietnameseCallback invokes, and the platform enum, whose default
 * value is Android, that VietnameseSDKProxy branches on.
 */
using UnityEngine;

public class VietnameseSDKDefines
{
    public delegate void OnLoginNotify(VietnameseLoginInfo loginInfo);
    public delegate void OnPayCallBack(VietnamesePayCallbackInfo payCallbackInfo);

    public delegate void OnExitGame();

    public enum PlatformType
    {
        Android,
        iOS,
    }
}
