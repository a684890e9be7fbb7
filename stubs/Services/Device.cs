// Plain stand-in for the device behind the game's activity (AndroidMediator's native calls): it answers
// with the settings' language and device facts, keeps what it is told (crash report, server id,
// notifications), and shows alert dialogs by printing them until the player (the host's "alert ok" or
// "alert cancel", or a test) answers. Answers go to the game object "SdkCommonCallback".
using System;
using System.Collections.Generic;

namespace ZM.Services
{
    public static class Device
    {
        const string Callback = "SdkCommonCallback";

        /// <summary>The alert dialog on screen: title, content and its two buttons; null when none.</summary>
        public static string[] Alert;
        public static readonly List<string> Notifications = new List<string>();

        internal static void Register()
        {
            Alert = null;
            Notifications.Clear();
            Activity.Register("getCurrentSystemlanguage", a => Activity.Setting("device_language", "def"));
            Activity.Register("IsEmulator", a => false);
            Activity.Register("IsOpenByPushMessageGodInvite", a => false);
            Activity.Register("GetApplicationMemoryUse", a => 200);
            foreach (string told in new[] { "RegisterCrashReport", "SetServerId", "SetRegisterTime", "OpenApk", "ShowHttpNotice" })
            {
                string name = told;
                Activity.Register(name, a => { Activity.Record(name + " " + string.Join(" ", a)); return null; });
            }
            foreach (string add in new[] { "AddFashionNotification", "AddGiftNotification", "AddMealNotification" })
            {
                string name = add;
                Activity.Register(name, a => { Notifications.Add(name + " " + string.Join(" ", a)); return null; });
            }
            Activity.Register("ResetNotificatoins", a => { Notifications.Clear(); return null; });
            Activity.Register("RegisterNotifications", a => { Activity.Record("notifications registered: " + Notifications.Count); return null; });
            Activity.Register("ShowAlertDialog", a =>
            {
                Alert = new[] { (string)a[0], (string)a[1], (string)a[2], (string)a[3] };
                Activity.Record("alert: " + a[0] + ": " + a[1] + " [ok: " + a[2] + "] [cancel: " + a[3] + "]");
                return null;
            });
            Activity.Register("GetDeviceInfomation", a =>
            {
                Activity.SendMessage(Callback, "OnGetDeviceInfomation", Json(new Dictionary<string, string>
                {
                    { "device_id", UnityEngine.SystemInfo.deviceUniqueIdentifier }, { "os_version", Activity.Setting("device_os", "4.4") },
                    { "device_manufacturer", Activity.Setting("device_manufacturer", "stand-in") },
                    { "device_model", Activity.Setting("device_model", "stand-in phone") },
                    { "performance_level", "3" }, { "memory_level", "3" },
                }));
                return null;
            });
            Activity.Register("GetMemoryInfomation", a =>
            {
                Activity.SendMessage(Callback, "OnGetMemoryInfomation", "{\"sys_mem_total\":2048,\"sys_mem_free\":1024,\"app_mem_use\":200}");
                return null;
            });
            Activity.Register("GetTLogInfo", a =>
            {
                Activity.SendMessage(Callback, "OnGetTLogInfomation", Json(new Dictionary<string, string>
                {
                    { "provider", "stand-in" }, { "device_id", UnityEngine.SystemInfo.deviceUniqueIdentifier }, { "tel_imei", "0" },
                    { "mac_id", "00:00:00:00:00:00" }, { "device_model", Activity.Setting("device_model", "stand-in phone") },
                    { "os_version", Activity.Setting("device_os", "4.4") }, { "network_type", "wifi" }, { "cpu_info", "stand-in" },
                    { "total_memory", "2048" }, { "width_pixels", UnityEngine.Screen.width.ToString() },
                    { "height_pixels", UnityEngine.Screen.height.ToString() }, { "density_dpi", "160" },
                }));
                return null;
            });
        }

        /// <summary>The player presses a button of the alert dialog on screen.</summary>
        public static bool AnswerAlert(bool ok)
        {
            if (Alert == null) return false;
            Alert = null;
            Activity.SendMessage(Callback, "OnAlertDialogCallback", ok ? "ok" : "cancel");
            return true;
        }

        static string Json(Dictionary<string, string> values)
        {
            return System.Text.Json.JsonSerializer.Serialize(values);
        }
    }
}
