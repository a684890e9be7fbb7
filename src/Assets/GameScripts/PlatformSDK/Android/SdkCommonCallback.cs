/*
 * Receives replies from the native side as strings and delivers each to the one-shot delegate that
 * AndroidMediator stored. Every delegate type has a single static slot, and a handler parses the
 * reply, calls the slot's delegate and clears it. Device and log replies carry numbers as JSON
 * strings passed through int.Parse. The memory reply carries JSON integers cast directly. Any
 * exception in a handler is logged and swallowed, so the caller's callback then never runs.
 */
using UnityEngine;
using System;
using LitJson;

public class SdkCommonCallback : MonoBehaviour {

    public delegate void ShowAlertDialogCallback();
    /// <summary>
    /// Each slot holds at most one pending delegate; AndroidMediator writes them and the handlers
    /// below call and clear them.
    /// </summary>
    public static ShowAlertDialogCallback onShowAlertDialogReturnPositive = null;
    public static ShowAlertDialogCallback onShowAlertDialogReturnNegative = null;

    public delegate void GetDeviceInfomationCallback(DeviceBaseInfo di);
    public static GetDeviceInfomationCallback onGetDeviceInfomation = null;

    public delegate void GetMemoryInfomationCallback(DeviceMemoryInfo mi);
    public static GetMemoryInfomationCallback onGetMemoryInfomation = null;

    public delegate void GetTLogInfomationCallback(TLogBaseInfo tLogInfo);
    public static GetTLogInfomationCallback onGetTLogInfomation = null;

    #region AlertDialog
    /// <summary>
    /// "ok" selects the positive callback; any other string, null included, selects the negative
    /// one. Only the slot that fired is cleared, and the other keeps its delegate until the next
    /// ShowAlertDialog overwrites it.
    /// </summary>
    public void OnAlertDialogCallback(string type)
    {
        if ("ok" == type)
        {
            if (onShowAlertDialogReturnPositive != null)
            {
                onShowAlertDialogReturnPositive();
                onShowAlertDialogReturnPositive = null;
            }
        }
        else
        {
            if (onShowAlertDialogReturnNegative != null)
            {
                onShowAlertDialogReturnNegative();
                onShowAlertDialogReturnNegative = null;
            }
        }
    }
    #endregion

    #region HttpDown
    public void OnRetrieveExternalStoragePath(string path)
    {
    }
    #endregion

    #region DeviceInfomation
    public void OnGetDeviceInfomation(string ret)
    {
        try
        {
            JsonData jsonRet = JsonMapper.ToObject(ret);

            DeviceBaseInfo di = new DeviceBaseInfo();

            di.device_id = (String)jsonRet["device_id"];
            di.os_version = (String)jsonRet["os_version"];
            di.device_manufacturer = (String)jsonRet["device_manufacturer"];
            di.device_model = (String)jsonRet["device_model"];
            // These levels arrive as JSON strings, e.g. "3" parses to 3; a non-numeric string
            // throws FormatException, caught below, and the callback is not called.
            di.performanceLevel = int.Parse((String)jsonRet["performance_level"]);
            di.memoryLevel = int.Parse((String)jsonRet["memory_level"]);

            // Runs only after every field parsed; a missing key or wrong JSON type aborts before
            // this line, and a null slot throws here and is logged.
            onGetDeviceInfomation(di);
            onGetDeviceInfomation = null;
        }
        catch (Exception e)
        {
            Debuger.Log("OnGetDeviceInfomation failed, error:" + e.Message);
        }
    }

    public void OnGetMemoryInfomation(string ret)
    {
        try
        {
            JsonData jsonRet = JsonMapper.ToObject(ret);

            DeviceMemoryInfo mi = new DeviceMemoryInfo();

            // Unlike the device and log replies, these are cast straight from JSON numbers, so the
            // Java side must send integers, not numeric strings.
            mi.sys_mem_total = (Int32)jsonRet["sys_mem_total"];
            mi.sys_mem_free = (Int32)jsonRet["sys_mem_free"];
            mi.app_mem_use = (Int32)jsonRet["app_mem_use"];

            // The slot is cleared before the call, so a callback that requests memory info again
            // keeps its new registration.
            GetMemoryInfomationCallback callback = onGetMemoryInfomation;
            onGetMemoryInfomation = null;
            callback(mi);
        }
        catch (Exception e)
        {
            Debuger.Log("OnGetMemoryInfomation failed, error:" + e.Message);
        }
    }

    public void OnGetTLogInfomation(string ret)
    {
        try
        {
            JsonData jsonRet = JsonMapper.ToObject(ret);

            TLogBaseInfo tLogInfo = new TLogBaseInfo();

            tLogInfo.Provider = (String)jsonRet["provider"];
            tLogInfo.DeviceId = (String)jsonRet["device_id"];
            tLogInfo.ProviderIMEI = (String)jsonRet["tel_imei"];
            tLogInfo.MacId = (String)jsonRet["mac_id"];
            tLogInfo.DeviceModel = (String)jsonRet["device_model"];
            tLogInfo.OsVersion = (String)jsonRet["os_version"];
            tLogInfo.NetworkType = (String)jsonRet["network_type"];
            tLogInfo.CPUInfo = (String)jsonRet["cpu_info"];
            // total_memory and the screen figures arrive as numeric strings, e.g. "1080" parses to
            // 1080; any non-numeric value skips the callback via the catch below.
            tLogInfo.TotalMemory = int.Parse((String)jsonRet["total_memory"]);
            tLogInfo.widthPixels = int.Parse((String)jsonRet["width_pixels"]);
            tLogInfo.heightPixels = int.Parse((String)jsonRet["height_pixels"]);
            tLogInfo.densityDpi = int.Parse((String)jsonRet["density_dpi"]);

            onGetTLogInfomation(tLogInfo);
            onGetTLogInfomation = null;
        }
        catch (Exception e)
        {
            Debuger.Log("OnGetTLogInfomation failed, error:" + e.Message);
        }
    }
    #endregion
}
