/// <summary>
/// Sends device services to the Android or iOS mediator, according to the DEVICE_TYPES stored by
/// Init. Every method except getCurrentSystemlanguage switches on mPlatformType, and pc or any
/// unmatched value either does nothing or supplies fixed values. Some calls exist only on Android
/// and are dropped on iOS. The callback queries answer later on Android, where AndroidMediator
/// parks the delegate in SdkCommonCallback. On the pc path they answer synchronously, before the
/// method returns. Init must run first, or routing uses whichever member has the enum's zero value.
/// </summary>
public static class DeviceProxy {
    /// <summary>
    /// Holds the enum's zero value until Init assigns it; Uninit leaves it untouched, so calls
    /// after Uninit still route to the same platform.
    /// </summary>
    private static DEVICE_TYPES mPlatformType = default(DEVICE_TYPES);
    public static void Init(DEVICE_TYPES platformType) {
        mPlatformType = platformType;
    }
    public static void Uninit() {
    }
    public static bool IsEmulator() {
        // Only Android is asked; iOS, pc and any other value report false.
        bool result = false;
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                result = AndroidMediator.IsEmulator();
                break;
            case DEVICE_TYPES.ios:
                break;
            case DEVICE_TYPES.pc:
            default:
                break;
        }
        return result;
    }
    /// <summary>
    /// Android-only; on iOS and pc the registration is silently dropped.
    /// </summary>
    public static void RegisterCrashReport(string url, string clientVersion, string platform, string channel) {
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                AndroidMediator.RegisterCrashReport(url, clientVersion, platform, channel);
                break;
            case DEVICE_TYPES.ios:
                break;
            case DEVICE_TYPES.pc:
            default:
                break;
        }
    }
    /// <summary>
    /// Unlike the other methods, this one routes on its curretnDevice argument rather than
    /// mPlatformType, so it works before Init; pc and unknown types get "def".
    /// </summary>
    public static string getCurrentSystemlanguage(DEVICE_TYPES curretnDevice) {
        string curSysLanguage = "def";
        switch (curretnDevice) {
            case DEVICE_TYPES.android:
                curSysLanguage = AndroidMediator.GetCurrentSystemLanguage();
                break;
            case DEVICE_TYPES.ios:
                curSysLanguage = iOSMediator.GetCurrentSystemLanguage();
                break;
            case DEVICE_TYPES.pc:
            default:
                break;
        }
        return curSysLanguage;
    }
    /// <summary>
    /// Forwarded to both mobile mediators; a no-op on pc.
    /// </summary>
    public static void SetServerId(string serverId, string uid, string serverName) {
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                AndroidMediator.SetServerId(serverId, uid, serverName);
                break;
            case DEVICE_TYPES.ios:
                iOSMediator.SetServerId(serverId, uid, serverName);
                break;
            case DEVICE_TYPES.pc:
            default:
                break;
        }
    }
    /// <summary>
    /// Android-only; ignored on iOS and pc.
    /// </summary>
    public static void OpenApk(string apkPath) {
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                AndroidMediator.OpenApk(apkPath);
                break;
            case DEVICE_TYPES.ios:
                break;
            case DEVICE_TYPES.pc:
            default:
                break;
        }
    }
    /// <summary>
    /// On pc neither callback is ever invoked, so a caller waiting on a button choice will not
    /// continue there; negativeCallback may be null.
    /// </summary>
    public static void ShowAlertDialog(string title, string content, string positiveButtonName, string negativeButtonName, SdkCommonCallback.ShowAlertDialogCallback positiveCallback, SdkCommonCallback.ShowAlertDialogCallback negativeCallback = null) {
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                AndroidMediator.ShowAlertDialog(title, content, positiveButtonName, negativeButtonName, positiveCallback, negativeCallback);
                break;
            case DEVICE_TYPES.ios:
                iOSMediator.ShowAlertDialog(title, content, positiveButtonName, negativeButtonName, positiveCallback, negativeCallback);
                break;
            case DEVICE_TYPES.pc:
            default:
                break;
        }
    }
    public static void GetDeviceInfomation(SdkCommonCallback.GetDeviceInfomationCallback callback) {
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                AndroidMediator.GetDeviceInfomation(callback);
                break;
            case DEVICE_TYPES.ios:
                iOSMediator.GetDeviceInfomation(callback);
                break;
            case DEVICE_TYPES.pc:
            default:
                {
                    // Fallback built and delivered synchronously: device id from
                    // UnityEngine.SystemInfo, fixed "unity" strings, and level 3 for performance
                    // and memory.
                    DeviceBaseInfo di = new DeviceBaseInfo();
                    di.device_id = UnityEngine.SystemInfo.deviceUniqueIdentifier;
                    di.os_version = "unity";
                    di.device_manufacturer = "unity";
                    di.device_model = "unity";
                    di.performanceLevel = 3;
                    di.memoryLevel = 3;
                    callback(di);
                }
                break;
        }
    }
    public static void GetMemoryInfomation(SdkCommonCallback.GetMemoryInfomationCallback callback) {
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                AndroidMediator.GetMemoryInfomation(callback);
                break;
            case DEVICE_TYPES.ios:
                iOSMediator.GetMemoryInfomation(callback);
                break;
            case DEVICE_TYPES.pc:
            default:
                {
                    // Fixed figures for desktop: 1024*1024*2 = 2,097,152 free, 1024*1024*4 =
                    // 4,194,304 total, and 0 used by the app.
                    DeviceMemoryInfo mi = new DeviceMemoryInfo();
                    mi.app_mem_use = 0;
                    mi.sys_mem_free = 1024 * 1024 * 2;
                    mi.sys_mem_total = 1024 * 1024 * 4;
                    callback(mi);
                }
                break;
        }
    }
    /// <summary>
    /// Read synchronously from the mediator; pc and unknown types report 0.
    /// </summary>
    public static int GetApplicationMemoryUse() {
        int memSize = 0;
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                memSize = AndroidMediator.GetApplicationMemoryUse();
                break;
            case DEVICE_TYPES.ios:
                memSize = iOSMediator.GetApplicationMemoryUse();
                break;
            case DEVICE_TYPES.pc:
            default:
                memSize = 0;
                break;
        }
        return memSize;
    }
    public static void GetTLogInfomation(SdkCommonCallback.GetTLogInfomationCallback callback) {
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                AndroidMediator.GetTLogInfomation(callback);
                break;
            case DEVICE_TYPES.ios:
                iOSMediator.GetTLogInfomation(callback);
                break;
            case DEVICE_TYPES.pc:
            default:
                // Delivers an empty TLogBaseInfo with default field values, synchronously.
                callback(new TLogBaseInfo());
                break;
        }
    }
    public static void ShowHttpNotice(string httpUrl) {
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                AndroidMediator.ShowHttpNotice(httpUrl);
                break;
            case DEVICE_TYPES.ios:
                iOSMediator.ShowHttpNotice(httpUrl);
                break;
            case DEVICE_TYPES.pc:
            default:
                break;
        }
    }
    /// <summary>
    /// Android-only; every other platform reports false.
    /// </summary>
    public static bool IsOpenByPushMessageGodInvite() {
        bool result = false;
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                result = AndroidMediator.IsOpenByPushMessageGodInvite();
                break;
            case DEVICE_TYPES.ios:
                break;
            case DEVICE_TYPES.pc:
            default:
                break;
        }
        return result;
    }
    /// <summary>
    /// The fashion, gift and meal schedulers go to both mobile mediators, while
    /// RegisterNotifications, SetRegisterTime and ResetNotifications below reach Android only.
    /// </summary>
    public static void AddFashionNotification(int days, string time, string title, string content) {
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                AndroidMediator.AddFashionNotification(days, time, title, content);
                break;
            case DEVICE_TYPES.ios:
                iOSMediator.AddFashionNotification(days, time, title, content);
                break;
            case DEVICE_TYPES.pc:
            default:
                break;
        }
    }
    public static void AddGiftNotification(int days, string time, string title, string content) {
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                AndroidMediator.AddGiftNotification(days, time, title, content);
                break;
            case DEVICE_TYPES.ios:
                iOSMediator.AddGiftNotification(days, time, title, content);
                break;
            case DEVICE_TYPES.pc:
            default:
                break;
        }
    }
    public static void AddMealNotification(string time, string title, string content) {
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                AndroidMediator.AddMealNotification(time, title, content);
                break;
            case DEVICE_TYPES.ios:
                iOSMediator.AddMealNotification(time, title, content);
                break;
            case DEVICE_TYPES.pc:
            default:
                break;
        }
    }
    public static void RegisterNotifications() {
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                AndroidMediator.RegisterNotifications();
                break;
            case DEVICE_TYPES.ios:
                break;
            case DEVICE_TYPES.pc:
            default:
                break;
        }
    }
    public static void SetRegisterTime(long time) {
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                AndroidMediator.SetRegisterTime(time);
                break;
            case DEVICE_TYPES.ios:
                break;
            case DEVICE_TYPES.pc:
            default:
                break;
        }
    }
    public static void ResetNotifications() {
        switch (mPlatformType) {
            case DEVICE_TYPES.android:
                AndroidMediator.ResetNotifications();
                break;
            case DEVICE_TYPES.ios:
                break;
            case DEVICE_TYPES.pc:
            default:
                break;
        }
    }
}
