using UnityEngine;
using LitJson;

/// <summary>
/// 上次进入游戏的记录, 存在 PlayerPrefs 里
/// </summary>
public static class LoginHistoryAccessor
{
    const string KEY = "login_history";

    public static void SaveLoginHistroy(LoginHistroy history)
    {
        PlayerPrefs.SetString(KEY, JsonMapper.ToJson(history));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 上次保存的记录, 没有或读不出时为 null
    /// </summary>
    public static LoginHistroy LoadLoginHistroy()
    {
        string json = PlayerPrefs.GetString(KEY);
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }

        try
        {
            return JsonMapper.ToObject<LoginHistroy>(json);
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("LoginHistoryAccessor.LoadLoginHistroy, read failed, error:" + e.Message);
            return null;
        }
    }
}
