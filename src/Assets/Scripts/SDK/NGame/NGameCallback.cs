using UnityEngine;
using System;
using LitJson;

// Receives the NGame SDK's answers (UnitySendMessage from the native side).
public class NGameCallback : MonoBehaviour
{
    public static NGameSDKDefines.OnLoginNotify onLogin = null;
    public static NGameSDKDefines.OnPayCallBack onPay = null;
    // call from native
    public static bool isLogin = false;

    public void OnLogin(string ret)
    {
        NGameLoginInfo login_info = ReadNGameLoginInfo(ret);
        CallLoginCallback(login_info);
    }

    public void OnPayCallBack(string json_ret)
    {
        NGamePayCallbackInfo callbackInfo = new NGamePayCallbackInfo();

        bool bRet = false;
        if (Boolean.TryParse(json_ret, out bRet))
        {
            callbackInfo.isSuccess = bRet;
        }

        CallPayCallback(callbackInfo);
    }

    NGameLoginInfo ReadNGameLoginInfo(string json_ret)
    {
        NGameLoginInfo login_info = new NGameLoginInfo();

        try
        {
            JsonData jd_ret = JsonMapper.ToObject(json_ret);

            login_info.user_id = (string)jd_ret["user_id"];
            login_info.user_token = (string)jd_ret["user_token"];
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("ReadNGameLoginInfo has exception, parse login info failed, msg:" + e.Message);
        }
        return login_info;
    }

    void CallLoginCallback(NGameLoginInfo info)
    {
        isLogin = false;
        NGameSDKDefines.OnLoginNotify callback = NGameCallback.onLogin;
        NGameCallback.onLogin = null;
        if (callback != null)
            callback(info);
    }

    void CallPayCallback(NGamePayCallbackInfo info)
    {
        NGameSDKDefines.OnPayCallBack callback = NGameCallback.onPay;
        NGameCallback.onPay = null;
        if (callback != null)
            callback(info);
    }
}
