/*
 * iOS bridge for the login SDK. Each method passes a native entry-point name, plus any string
 * arguments, to iOSObjectCClass.VoidCall. JoyisVisitor instead uses iOSCall<bool> to read a value
 * back. The names must match the native side exactly.
 */
using UnityEngine;

public class JoySDKiOS
{
    private JoySDKiOS()
    {}

    public static void Init()
    {
        iOSObjectCClass.VoidCall("_JoyInit");
    }

    public static void JoyLogin()
    {
        iOSObjectCClass.VoidCall("_JoyLogin");
    }

    /// <summary>
    /// JoySDKProxy.ReLogin calls this just before JoyLogin to restart the login flow.
    /// </summary>
    public static void JoyLogout()
    {
        iOSObjectCClass.VoidCall("_JoyrExitsTheGame");
    }

    public static void JoySetServerId()
    {
        iOSObjectCClass.VoidCall("_JoySetServerId");
    }

    public static void JoyVisitorBind()
    {
        iOSObjectCClass.VoidCall("_JoyVisitorBind");
    }

    public static void JoyServiceView(string roleName, string gameName)
    {
        iOSObjectCClass.VoidCall("_JoyServiceView", roleName, gameName);
    }

    public static void JoyStoreView(string roleId)
    {
        iOSObjectCClass.VoidCall("_JoyStoreView", roleId);
    }

    public static bool JoyisVisitor()
    {
        // Returns the bool read back from the native call; the only method here that yields a
        // value.
        return iOSObjectCClass.iOSCall<bool>("_JoyisVisitor");
    }

    public static void JoyFBShare(string title, string caption, string description, string link, string pictureUrl)
    {
        iOSObjectCClass.VoidCall("_FBShare", title, caption, description, link, pictureUrl);
    }

    public static void JoyFansView()
    {
        iOSObjectCClass.VoidCall("_FBFansView");
    }
}
