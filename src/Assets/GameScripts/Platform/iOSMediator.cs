// The iOS side of DeviceProxy: the same device calls as AndroidMediator, made through the Objective-C
// bridge (iOSObjectCClass); answers come back to SdkCommonCallback by UnitySendMessage, as on Android.
public class iOSMediator
{
    private iOSMediator() { }

    public static string GetCurrentSystemLanguage()
    {
        string curSysLanguage = iOSObjectCClass.iOSCall<string>("_GetCurrentSystemLanguage");
        if (string.IsNullOrEmpty(curSysLanguage))
        {
            curSysLanguage = "def";
        }
        return curSysLanguage;
    }

    public static void SetServerId(string serverId, string uid, string serverName)
    {
        iOSObjectCClass.VoidCall("_SetServerId", serverId, uid, serverName);
    }

    public static void OpenUpdateApp()
    {
        iOSObjectCClass.VoidCall("_OpenUpdateApp");
    }

    public static void ShowAlertDialog(string title, string content, string positiveButtonName, string negativeButtonName, SdkCommonCallback.ShowAlertDialogCallback positiveCallback, SdkCommonCallback.ShowAlertDialogCallback negativeCallback)
    {
        SdkCommonCallback.onShowAlertDialogReturnPositive = positiveCallback;
        SdkCommonCallback.onShowAlertDialogReturnNegative = negativeCallback;

        iOSObjectCClass.VoidCall("_ShowAlertDialog", title, content, positiveButtonName, negativeButtonName);
    }

    public static void GetDeviceInfomation(SdkCommonCallback.GetDeviceInfomationCallback callback)
    {
        SdkCommonCallback.onGetDeviceInfomation = callback;

        iOSObjectCClass.VoidCall("_GetDeviceInfomation");
    }

    public static void GetMemoryInfomation(SdkCommonCallback.GetMemoryInfomationCallback callback)
    {
        SdkCommonCallback.onGetMemoryInfomation = callback;

        iOSObjectCClass.VoidCall("_GetMemoryInfomation");
    }

    public static void GetTLogInfomation(SdkCommonCallback.GetTLogInfomationCallback callback)
    {
        SdkCommonCallback.onGetTLogInfomation = callback;

        iOSObjectCClass.VoidCall("_GetTLogInfo");
    }

    public static int GetApplicationMemoryUse()
    {
        return iOSObjectCClass.iOSCall<int>("_GetApplicationMemoryUse");
    }

    public static void ShowHttpNotice(string httpUrl)
    {
        iOSObjectCClass.VoidCall("_ShowHttpNotice", httpUrl);
    }

    public static void AddFashionNotification(int days, string time, string title, string content)
    {
        iOSObjectCClass.VoidCall("_AddFashionNotification", days, time, title, content);
    }

    public static void AddGiftNotification(int days, string time, string title, string content)
    {
        iOSObjectCClass.VoidCall("_AddGiftNotification", days, time, title, content);
    }

    public static void AddMealNotification(string time, string title, string content)
    {
        iOSObjectCClass.VoidCall("_AddMealNotification", time, title, content);
    }
}
