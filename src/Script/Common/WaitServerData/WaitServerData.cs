/*
 * Tells the player's reconnect handler that a request timed out once the configured timeout passes
 * after this component starts, unless the shared permanent flag is set.
 */
using UnityEngine;

/// <summary>
/// 等待服务器返回数据：非永久状态下，超过请求超时时间后通知重连处理器
/// </summary>
public class WaitServerData : MonoBehaviour {

    public static bool m_bPermanent = false;  //是否是永久

    void Start()
    {
        if (!m_bPermanent)
        {
            // The config value is in milliseconds, so 5000 gives a 5 second Invoke delay; the
            // static flag is read only here, so it must be set before Start runs.
            Invoke("WaitServerDataTimeout", config.request_timeout_ms / 1000.0f);
        }
    }

    void WaitServerDataTimeout()
    {
        if (Game.CSStart.m_csPlayer.m_ReconnecHandler != null)
        {
            Game.CSStart.m_csPlayer.m_ReconnecHandler.OnRequestTimeout();
        }
    }
}
