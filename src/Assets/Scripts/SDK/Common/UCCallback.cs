using UnityEngine;
using LitJson;

// Receives the UC SDK's answers (UnitySendMessage from the native side).
public class UCCallback : MonoBehaviour
{
    public static UCSDKDefines.OnLoginNotify onLogin = null;
    public static UCSDKDefines.OnPayCallBack onPay = null;
    // call from native
    public static bool isLogin = false;

    public void OnLogin(string ret)
    {
        UCLoginInfo login_info = ReadUCLoginInfo(ret);
        CallLoginCallback(login_info);
    }

    public void OnPayCallBack(string json_ret)
    {
        UCPayCallbackInfo callbackInfo = new UCPayCallbackInfo();

        bool bRet = false;
        if (System.Boolean.TryParse(json_ret, out bRet))
        {
            callbackInfo.isSuccess = bRet;
        }

        CallPayCallback(callbackInfo);
    }

    UCLoginInfo ReadUCLoginInfo(string json_ret)
    {
        UCLoginInfo login_info = new UCLoginInfo();

        try
        {
            JsonData jd_ret = JsonMapper.ToObject(json_ret);

            login_info.token = (string)jd_ret["token"];
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("ReadUCLoginInfo has exception, parse login info failed, msg:" + e.Message);
        }
        return login_info;
    }

    void CallLoginCallback(UCLoginInfo info)
    {
        isLogin = false;
        UCSDKDefines.OnLoginNotify callback = UCCallback.onLogin;
        UCCallback.onLogin = null;
        if (callback != null)
            callback(info);
    }

    void CallPayCallback(UCPayCallbackInfo info)
    {
        UCSDKDefines.OnPayCallBack callback = UCCallback.onPay;
        UCCallback.onPay = null;
        if (callback != null)
            callback(info);
    }
}
