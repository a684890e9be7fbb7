using UnityEngine;
using System;
using LitJson;

// Receives the XiaoMi SDK's answers (UnitySendMessage from the native side).
public class XiaoMiCallback : MonoBehaviour
{
    public static XiaoMiSDKDefines.OnLoginNotify onLogin = null;
    public static XiaoMiSDKDefines.OnPayCallBack onPay = null;
    // call from native
    public static bool isLogin = false;

    public void OnLogin(string ret)
    {
        XiaoMiLoginInfo login_info = ReadXiaoMiLoginInfo(ret);
        CallLoginCallback(login_info);
    }

    public void OnPayCallBack(string json_ret)
    {
        XiaoMiPayCallbackInfo callbackInfo = new XiaoMiPayCallbackInfo();

        bool bRet = false;
        if (Boolean.TryParse(json_ret, out bRet))
        {
            callbackInfo.isSuccess = bRet;
        }

        CallPayCallback(callbackInfo);
    }

    XiaoMiLoginInfo ReadXiaoMiLoginInfo(string json_ret)
    {
        XiaoMiLoginInfo login_info = new XiaoMiLoginInfo();

        try
        {
            JsonData jd_ret = JsonMapper.ToObject(json_ret);

            login_info.user_id = (string)jd_ret["user_id"];
            login_info.session = (string)jd_ret["session"];
            login_info.original_uid = (string)jd_ret["original_uid"];
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("ReadXiaoMiLoginInfo has exception, parse login info failed, msg:" + e.Message);
        }
        return login_info;
    }

    void CallLoginCallback(XiaoMiLoginInfo info)
    {
        isLogin = false;
        XiaoMiSDKDefines.OnLoginNotify callback = XiaoMiCallback.onLogin;
        XiaoMiCallback.onLogin = null;
        if (callback != null)
            callback(info);
    }

    void CallPayCallback(XiaoMiPayCallbackInfo info)
    {
        XiaoMiSDKDefines.OnPayCallBack callback = XiaoMiCallback.onPay;
        XiaoMiCallback.onPay = null;
        if (callback != null)
            callback(info);
    }
}
