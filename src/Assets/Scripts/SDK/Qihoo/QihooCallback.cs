using UnityEngine;
using LitJson;

// Receives the 360 SDK's answers (UnitySendMessage from the native side).
public class QihooCallback : MonoBehaviour
{
    public static QihooSDKDefines.OnLoginNotify onLogin = null;
    public static QihooSDKDefines.OnPayCallBack onPay = null;
    // call from native
    public static bool isLogin = false;

    public void OnLogin(string ret)
    {
        QihooLoginInfo login_info = ReadQihooLoginInfo(ret);
        CallLoginCallback(login_info);
    }

    public void OnPayCallBack(string json_ret)
    {
        QihooPayCallbackInfo callbackInfo = new QihooPayCallbackInfo();

        bool bRet = false;
        if (System.Boolean.TryParse(json_ret, out bRet))
        {
            callbackInfo.isSuccess = bRet;
        }

        CallPayCallback(callbackInfo);
    }

    QihooLoginInfo ReadQihooLoginInfo(string json_ret)
    {
        QihooLoginInfo login_info = new QihooLoginInfo();

        try
        {
            JsonData jd_ret = JsonMapper.ToObject(json_ret);

            login_info.token = (string)jd_ret["token"];
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("ReadQihooLoginInfo has exception, parse login info failed, msg:" + e.Message);
        }
        return login_info;
    }

    void CallLoginCallback(QihooLoginInfo info)
    {
        isLogin = false;
        QihooSDKDefines.OnLoginNotify callback = QihooCallback.onLogin;
        QihooCallback.onLogin = null;
        if (callback != null)
            callback(info);
    }

    void CallPayCallback(QihooPayCallbackInfo info)
    {
        QihooSDKDefines.OnPayCallBack callback = QihooCallback.onPay;
        QihooCallback.onPay = null;
        if (callback != null)
            callback(info);
    }
}
