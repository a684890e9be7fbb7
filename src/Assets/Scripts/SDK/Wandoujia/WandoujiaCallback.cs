/*
 * Converts native login and payment result strings into WandoujiaLoginInfo and
 * WandoujiaPayCallbackInfo and delivers each to its static handler once. Login JSON fills the user
 * fields, and payment text is parsed as a boolean. A login result also resets isLogin, so
 * WandoujiaSDKAndriod.Login can send a new request.
 */
using UnityEngine;
using System;
using LitJson;

public class WandoujiaCallback : MonoBehaviour
{
    public static WandoujiaSDKDefines.OnLoginNotify onLogin = null;
    public static WandoujiaSDKDefines.OnPayCallBack onPay = null;
    // call from native
    public static bool isLogin = false;

    public void OnLogin(string ret)
    {
        WandoujiaLoginInfo login_info = ReadWandoujiaLoginInfo(ret);
        CallLoginCallback(login_info);
    }

    /// <summary>
    /// Text that cannot be parsed, such as "ok", leaves isSuccess false, and the handler still
    /// runs.
    /// </summary>
    public void OnPayCallBack(string json_ret)
    {
        WandoujiaPayCallbackInfo callbackInfo = new WandoujiaPayCallbackInfo();
        
        bool bRet = false;
        if(Boolean.TryParse(json_ret, out bRet))
        {
            callbackInfo.isSuccess = bRet;
        }

        CallPayCallback(callbackInfo);
    }
    
    /// <summary>
    /// Errors from malformed JSON, missing keys or non-string values are logged and not rethrown;
    /// fields assigned before the error keep their values.
    /// </summary>
    WandoujiaLoginInfo ReadWandoujiaLoginInfo(string json_ret)
    {
        WandoujiaLoginInfo login_info = new WandoujiaLoginInfo();

        try
        {
            JsonData jd_ret = JsonMapper.ToObject(json_ret);

            login_info.user_id = (string)jd_ret["user_id"];
            // The JSON key read here is "originaluserid", not "ouid".
            login_info.ouid = (string)jd_ret["originaluserid"];
            login_info.token = (string)jd_ret["token"];

        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("ReadWandoujiaLoginInfo has exception, parse login info failed, msg:" + e.Message);
        }
        return login_info;
    }

    /// <summary>
    /// Clearing onLogin before the call makes the handler fire once and keeps any handler
    /// registered inside the callback.
    /// </summary>
    void CallLoginCallback(WandoujiaLoginInfo info)
    {
        isLogin = false;
        WandoujiaSDKDefines.OnLoginNotify callback = WandoujiaCallback.onLogin;
        WandoujiaCallback.onLogin = null;
        if (callback != null)
            callback(info);
    }
    
    void CallPayCallback(WandoujiaPayCallbackInfo info)
    {
        WandoujiaSDKDefines.OnPayCallBack callback = WandoujiaCallback.onPay;
        WandoujiaCallback.onPay = null;
        if (callback != null)
            callback(info);
    }
}
