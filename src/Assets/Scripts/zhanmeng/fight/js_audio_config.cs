using UnityEngine;

/// <summary>
/// 战斗场景主摄像机上的声音开关：按声音设置重新播放或停止摄像机上的声音
/// </summary>
public class js_audio_config : MonoBehaviour
{
    public void OpenAudio()
    {
        AudioSource[] pAudioSource = GetComponents<AudioSource>();
        for (int i = 0; i < pAudioSource.Length; i++)
        {
            Audior.Play(pAudioSource[i]);
        }
    }

    public void CloseAudio()
    {
        AudioSource[] pAudioSource = GetComponents<AudioSource>();
        for (int i = 0; i < pAudioSource.Length; i++)
        {
            Audior.Stop(pAudioSource[i]);
        }
    }
}
