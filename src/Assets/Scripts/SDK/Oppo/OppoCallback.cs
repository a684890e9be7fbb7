using UnityEngine;
using LitJson;

// Receives the Oppo SDK's answers (UnitySendMessage from the native side).
public class OppoCallback : MonoBehaviour
{
    public static OppoSDKDefines.OnLoginNotify onLogin = null;
    public static OppoSDKDefines.OnPayCallBack onPay = null;
    // call from native
    public static bool isLogin = false;

    public void OnLogin(string ret)
    {
        OppoLoginInfo login_info = ReadOppoLoginInfo(ret);
        CallLoginCallback(login_info);
    }

    public void OnPayCallBack(string json_ret)
    {
        OppoPayCallbackInfo callbackInfo = new OppoPayCallbackInfo();

        bool bRet = false;
        if (System.Boolean.TryParse(json_ret, out bRet))
        {
            callbackInfo.isSuccess = bRet;
        }

        CallPayCallback(callbackInfo);
    }

    OppoLoginInfo ReadOppoLoginInfo(string json_ret)
    {
        OppoLoginInfo login_info = new OppoLoginInfo();

        try
        {
            JsonData jd_ret = JsonMapper.ToObject(json_ret);

            login_info.user_id = (string)jd_ret["user_id"];
            login_info.token = (string)jd_ret["token"];
            login_info.tokensecret = (string)jd_ret["tokensecret"];
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("ReadOppoLoginInfo has exception, parse login info failed, msg:" + e.Message);
        }
        return login_info;
    }

    void CallLoginCallback(OppoLoginInfo info)
    {
        isLogin = false;
        OppoSDKDefines.OnLoginNotify callback = OppoCallback.onLogin;
        OppoCallback.onLogin = null;
        if (callback != null)
            callback(info);
    }

    void CallPayCallback(OppoPayCallbackInfo info)
    {
        OppoSDKDefines.OnPayCallBack callback = OppoCallback.onPay;
        OppoCallback.onPay = null;
        if (callback != null)
            callback(info);
    }
}
