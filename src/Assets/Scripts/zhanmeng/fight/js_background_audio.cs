using UnityEngine;

/// <summary>
/// 战斗场景背景音乐：战斗胜利时停止
/// </summary>
public class js_background_audio : MonoBehaviour
{
    public void Stop()
    {
        AudioSource[] pAudioSource = GetComponents<AudioSource>();
        for (int i = 0; i < pAudioSource.Length; i++)
        {
            Audior.Stop(pAudioSource[i]);
        }
    }
}
