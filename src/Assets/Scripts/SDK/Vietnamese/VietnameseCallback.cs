/*
 * Receives login and payment results as strings from native code and passes them to static
 * handlers that are cleared before they run. Login text is parsed as JSON into a
 * VietnameseLoginInfo, and payment text is read as a boolean. Every login result resets isLogin,
 * so VietnameseSDKAndriod.Login can send a new request.
 */
using UnityEngine;
using System;
using LitJson;

public class VietnameseCallback : MonoBehaviour
{
    public static VietnameseSDKDefines.OnLoginNotify onLogin = null;
    public static VietnameseSDKDefines.OnPayCallBack onPay = null;
    public static VietnameseSDKDefines.OnExitGame onExitGame = null;
    // call from native
    public static bool isLogin = false;

    public void OnLogin(string ret)
    {
        VietnameseLoginInfo login_info = ReadVietnameseLoginInfo(ret);
        CallLoginCallback(login_info);
    }

    /// <summary>
    /// Boolean.TryParse accepts "true" or "false" in any case. Anything else, such as "1", leaves
    /// isSuccess at its default false, and the handler still runs and sees a failure.
    /// </summary>
    public void OnPayCallBack(string json_ret)
    {
        VietnamesePayCallbackInfo callbackInfo = new VietnamesePayCallbackInfo();

        bool bRet = false;
        if (System.Boolean.TryParse(json_ret, out bRet))
        {
            callbackInfo.isSuccess = bRet;
        }

        CallPayCallback(callbackInfo);
    }

    /// <summary>
    /// Any JSON or lookup error is caught and logged. Fields read before the error keep their
    /// values and the rest stay null; for example, a payload without "klsso" gives a set user_id
    /// and a null klsso.
    /// </summary>
    VietnameseLoginInfo ReadVietnameseLoginInfo(string json_ret)
    {
        VietnameseLoginInfo login_info = new VietnameseLoginInfo();

        string errcode = "0";
        try
        {
            JsonData jd_ret = JsonMapper.ToObject(json_ret);

            login_info.user_id = (string)jd_ret["user_id"];
            login_info.klsso = (string)jd_ret["klsso"];

        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("ReadVietnameseLoginInfo has exception, parse login info failed, msg:" + e.Message);
        }
        return login_info;
    }

    /// <summary>
    /// onLogin is copied and nulled before the call, so each handler fires once, and a handler that
    /// starts a new login can register a replacement without it being wiped.
    /// </summary>
    void CallLoginCallback(VietnameseLoginInfo info)
    {
        isLogin = false;
        VietnameseSDKDefines.OnLoginNotify callback = VietnameseCallback.onLogin;
        VietnameseCallback.onLogin = null;
        if (callback != null)
            callback(info);
    }

    void CallPayCallback(VietnamesePayCallbackInfo info)
    {
        VietnameseSDKDefines.OnPayCallBack callback = VietnameseCallback.onPay;
        VietnameseCallback.onPay = null;
        if (callback != null)
            callback(info);
    }
}
