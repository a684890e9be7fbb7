using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按声音设置(audioSate)播放声音: 背景音乐(Play/Stop)只在开启全部或只开背景音乐时有声, 音效(PlayOneShot)只在开启全部或只开音效时播放
/// </summary>
public static class Audior
{
    /// <summary>
    /// 声音设置, 存于PlayerPrefs "SoundConfig"
    /// </summary>
    public static AudioState audioSate = AudioState.NIL;

    static List<AudioSource> mBgmSources = new List<AudioSource>();    // 正在播放的背景音乐

    static bool BgmOn
    {
        get { return audioSate == AudioState.NIL || audioSate == AudioState.OPEN_ALL || audioSate == AudioState.ONLY_BGM; }
    }

    static bool EffectOn
    {
        get { return audioSate == AudioState.NIL || audioSate == AudioState.OPEN_ALL || audioSate == AudioState.ONLY_EFFECT; }
    }

    /// <summary>
    /// 声音设置改变后, 让正在播放的背景音乐按新设置静音或出声
    /// </summary>
    public static void AudioStateChange()
    {
        AudioListener.pause = (AudioState.CLOSE_ALL == audioSate);

        mBgmSources.RemoveAll(source => source == null);
        for (int i = 0; i < mBgmSources.Count; i++)
        {
            mBgmSources[i].mute = !BgmOn;
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public static void Play(AudioSource source)
    {
        if (null == source)
        {
            return;
        }

        source.mute = !BgmOn;
        source.Play();
        if (!mBgmSources.Contains(source))
        {
            mBgmSources.Add(source);
        }
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public static void Stop(AudioSource source)
    {
        if (null == source)
        {
            return;
        }

        source.Stop();
        mBgmSources.Remove(source);
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public static void PlayOneShot(AudioSource source, AudioClip clip)
    {
        if (null == source || null == clip || !EffectOn)
        {
            return;
        }

        source.PlayOneShot(clip);
    }

    /// <summary>
    /// 打开/关闭一个声源
    /// </summary>
    public static void Enable(AudioSource source, bool enable)
    {
        if (null == source)
        {
            return;
        }

        source.enabled = enable;
    }
}
