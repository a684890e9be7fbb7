using UnityEngine;

public class VietnameseSDKDefines
{
    public delegate void OnLoginNotify(VietnameseLoginInfo loginInfo);

    public delegate void OnExitGame();

    public enum PlatformType
    {
        Android,
        iOS,
    }
}
