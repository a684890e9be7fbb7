/*
 * Android side of DeviceProxy. Every method gets the current activity from
 * com.unity3d.player.UnityPlayer and calls a Java method by its string name, which must match the
 * Java side exactly. Plain queries such as language, emulator check, memory use and push-open flag
 * return directly. The dialog and the device, memory and log-info queries store the caller's
 * delegate in a static SdkCommonCallback field, then call Java. The reply later comes through
 * SdkCommonCallback's matching handler. Each field holds one delegate, so a second request before
 * the reply replaces the first caller's callback.
 */
using UnityEngine;

public class AndroidMediator
{
    private AndroidMediator() { }

    public static string GetCurrentSystemLanguage()
    {
        // The initial value is always replaced by the Java result; "def" is only returned for pc
        // by DeviceProxy.
        string curSysLanguage ="def";

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        curSysLanguage = jo.Call<System.String>("getCurrentSystemlanguage");

        return curSysLanguage;
    }

    public static void RegisterCrashReport(string url, string clientVersion, string platform, string channel)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("RegisterCrashReport", url, clientVersion, platform, channel);
    }

    public static bool IsEmulator()
    {
        bool result = false;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Synchronous; returns whatever boolean the Java method gives.
        result = jo.Call<System.Boolean>("IsEmulator");

        return result;
    }

    public static void SetServerId(string serverId, string uid, string serverName)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("SetServerId", serverId, uid, serverName);
    }

    public static void OpenApk(string apkPath)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("OpenApk", apkPath);
    }

    public static void ShowAlertDialog(string title, string content, string positiveButtonName, string negativeButtonName, SdkCommonCallback.ShowAlertDialogCallback positiveCallback, SdkCommonCallback.ShowAlertDialogCallback negativeCallback)
    {
        // Both callbacks are stored before the dialog is requested so they are in place when the
        // reply arrives; a null negativeCallback leaves the negative button with no C# action.
        SdkCommonCallback.onShowAlertDialogReturnPositive = positiveCallback;
        SdkCommonCallback.onShowAlertDialogReturnNegative = negativeCallback;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ShowAlertDialog", title, content, positiveButtonName, negativeButtonName);
    }

    public static void GetDeviceInfomation(SdkCommonCallback.GetDeviceInfomationCallback callback)
    {
        // Stored first, then Java is triggered; the result arrives later through
        // SdkCommonCallback.OnGetDeviceInfomation.
        SdkCommonCallback.onGetDeviceInfomation = callback;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("GetDeviceInfomation");
    }

    public static void GetMemoryInfomation(SdkCommonCallback.GetMemoryInfomationCallback callback)
    {
        // Same pattern: the reply comes back through SdkCommonCallback.OnGetMemoryInfomation.
        SdkCommonCallback.onGetMemoryInfomation = callback;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("GetMemoryInfomation");
    }

    public static void GetTLogInfomation(SdkCommonCallback.GetTLogInfomationCallback callback)
    {
        SdkCommonCallback.onGetTLogInfomation = callback;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The Java method here is "GetTLogInfo"; its reply is handled by
        // SdkCommonCallback.OnGetTLogInfomation.
        jo.Call("GetTLogInfo");
    }

    public static int GetApplicationMemoryUse()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Synchronous; the int comes straight from the Java call.
        return jo.Call<System.Int32>("GetApplicationMemoryUse");
    }

    public static void ShowHttpNotice(string httpUrl)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ShowHttpNotice", httpUrl);
    }

    public static bool IsOpenByPushMessageGodInvite()
    {
        bool result = false;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        result = jo.Call<System.Boolean>("IsOpenByPushMessageGodInvite");

        return result;
    }

    public static void AddFashionNotification(int days, string time, string title, string content)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // days is passed as a Java int and time as a string, in the same order the Java method
        // declares them.
        jo.Call("AddFashionNotification", days, time, title, content);
    }

    public static void AddGiftNotification(int days, string time, string title, string content)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("AddGiftNotification", days, time, title, content);
    }

    public static void AddMealNotification(string time, string title, string content)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("AddMealNotification", time, title, content);
    }

    public static void RegisterNotifications()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("RegisterNotifications");
    }

    public static void SetRegisterTime(long time)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The long is passed through unchanged to the Java method.
        jo.Call("SetRegisterTime", time);
    }

    public static void ResetNotifications()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ResetNotificatoins");
    }
}
