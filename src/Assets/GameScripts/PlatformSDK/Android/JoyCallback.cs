/*
 * Receives login results from the native side as a JSON string, parses them into JoyLoginInfo and
 * hands them to the one-shot onLogin delegate. isLogin is the in-progress flag that
 * JoySDKAndriod.JoyLogin sets and this class clears whenever a result arrives.
 */
using UnityEngine;
using System;
using LitJson;

public class JoyCallback : MonoBehaviour {
    public static JoySDKDefines.OnLoginNotify onLogin = null;
    public static JoySDKDefines.OnExitGame onExitGame;
	public static bool isLogin = false;
    public void OnLogin(string ret)
    {
        JoyLoginInfo info = ReadJoyLoginInfo(ret);
        CallLoginCallback(info);
    }
    
    /// <summary>
    /// On bad JSON, a missing key or a non-string value, the warning is logged and a JoyLoginInfo
    /// with null fields is still returned, so the callback fires anyway.
    /// </summary>
    private JoyLoginInfo ReadJoyLoginInfo(string json_ret)
    {
        JoyLoginInfo joyLoginInfo = new JoyLoginInfo();
        string tLogEvent = "0";

        try
        {
            JsonData logData = JsonMapper.ToObject(json_ret);
            
            joyLoginInfo.login_id = (string)logData["login_id"];
            joyLoginInfo.user_vlaue = (string)logData["user_vlaue"];

        }
        catch (Exception e)
        {
            Debuger.LogWarning("ReadJoyLoginInfo has exception, parse login info failed, msg:" + e.Message);
        }
        return joyLoginInfo;
    }
    
    private void CallLoginCallback(JoyLoginInfo info)
    {
		isLogin = false;
		// The slot is cleared before the call, so a handler that starts another login keeps its
		// newly registered callback.
		JoySDKDefines.OnLoginNotify callback = onLogin;
        onLogin = null;
		if(callback!=null)
		{
			callback(info);
		}
    }
}
