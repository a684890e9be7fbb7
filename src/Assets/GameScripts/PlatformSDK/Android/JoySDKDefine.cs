/*
 * Shared platform enum and the delegate types for login results and game exit.
 */
using UnityEngine;

public class JoySDKDefines
{
    public enum PlatformType
    {
        Android = 0,
        iOS = 1
    }

    public delegate void OnLoginNotify(JoyLoginInfo loginInfo);
    public delegate void OnExitGame();
}
