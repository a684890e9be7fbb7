/*
 * Turns native login and payment result strings into VivoLoginInfo and VivoPayCallbackInfo objects
 * and passes each to the matching static handler. Login results are parsed as JSON and payment
 * results as a plain boolean. Handlers fire once, and each login result also clears isLogin, which
 * lets VivoSDKAndriod.Login send again.
 */
using UnityEngine;
using System;
using LitJson;

public class VivoCallback : MonoBehaviour
{
    public static VivoSDKDefines.OnLoginNotify onLogin = null;
    public static VivoSDKDefines.OnPayCallBack onPay = null;
    // call from native
    public static bool isLogin = false;

    public void OnLogin(string ret)
    {
        VivoLoginInfo login_info = ReadVivoLoginInfo(ret);
        CallLoginCallback(login_info);
    }

    /// <summary>
    /// Input that is not "true" or "false" (in any case) fails TryParse, and isSuccess stays false.
    /// </summary>
    public void OnPayCallBack(string json_ret)
    {
        VivoPayCallbackInfo callbackInfo = new VivoPayCallbackInfo();
        
        bool bRet = false;
        if(Boolean.TryParse(json_ret, out bRet))
        {
            callbackInfo.isSuccess = bRet;
        }
        
        CallPayCallback(callbackInfo);
    }
    
    /// <summary>
    /// The raw string is logged before parsing. If parsing or any key lookup fails, the exception
    /// is caught and the partly filled object is returned; for example, a missing "token" leaves
    /// token null while user_id and ouid are set.
    /// </summary>
    VivoLoginInfo ReadVivoLoginInfo(string json_ret)
    {   
        Debuger.Log("json: "+json_ret);
        VivoLoginInfo login_info = new VivoLoginInfo();

        try
        {
            JsonData jd_ret = JsonMapper.ToObject(json_ret);
            
            login_info.user_id = (string)jd_ret["user_id"];
            login_info.ouid = (string)jd_ret["ouid"];
            login_info.token = (string)jd_ret["token"];
            
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("ReadVivoLoginInfo has exception, parse login info failed, msg:" + e.Message);
        }
        return login_info;
    }

    /// <summary>
    /// The handler is taken and cleared before it runs, so it fires once and any handler it
    /// registers for a new login survives.
    /// </summary>
    void CallLoginCallback(VivoLoginInfo info)
    {
        isLogin = false;
        VivoSDKDefines.OnLoginNotify callback = VivoCallback.onLogin;
        VivoCallback.onLogin = null;
        if (callback != null)
            callback(info);
    }
    
    void CallPayCallback(VivoPayCallbackInfo info)
    {
        VivoSDKDefines.OnPayCallBack callback = VivoCallback.onPay;
        VivoCallback.onPay = null;
        if (callback != null)
            callback(info);
    }
}
