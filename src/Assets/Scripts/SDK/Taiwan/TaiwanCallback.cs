using UnityEngine;
using LitJson;

// Receives the Taiwan SDK's answers (UnitySendMessage from the native side).
public class TaiwanCallback : MonoBehaviour
{
    public static TaiwanSDKDefines.OnLoginNotify onLogin = null;
    public static TaiwanSDKDefines.OnPayCallBack onPay = null;
    // call from native
    public static bool isLogin = false;

    public void OnLogin(string ret)
    {
        TaiwanLoginInfo login_info = ReadTaiwanLoginInfo(ret);
        CallLoginCallback(login_info);
    }

    public void OnPayCallBack(string json_ret)
    {
        NGamePayCallbackInfo callbackInfo = new NGamePayCallbackInfo();

        bool bRet = false;
        if (System.Boolean.TryParse(json_ret, out bRet))
        {
            callbackInfo.isSuccess = bRet;
        }

        CallPayCallback(callbackInfo);
    }

    TaiwanLoginInfo ReadTaiwanLoginInfo(string json_ret)
    {
        TaiwanLoginInfo login_info = new TaiwanLoginInfo();

        try
        {
            JsonData jd_ret = JsonMapper.ToObject(json_ret);

            login_info.user_id = (string)jd_ret["user_id"];
            login_info.token = (string)jd_ret["token"];
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("ReadTaiwanLoginInfo has exception, parse login info failed, msg:" + e.Message);
        }
        return login_info;
    }

    void CallLoginCallback(TaiwanLoginInfo info)
    {
        isLogin = false;
        TaiwanSDKDefines.OnLoginNotify callback = TaiwanCallback.onLogin;
        TaiwanCallback.onLogin = null;
        if (callback != null)
            callback(info);
    }

    void CallPayCallback(NGamePayCallbackInfo info)
    {
        TaiwanSDKDefines.OnPayCallBack callback = TaiwanCallback.onPay;
        TaiwanCallback.onPay = null;
        if (callback != null)
            callback(info);
    }
}
