/*
 * Starts and stops a background clip on the object's AudioSource, treating a non-null clip as the
 * sign that music is already on.
 */
using UnityEngine;

public class StartAudioControl : MonoBehaviour
{
    //背景音乐
    public AudioClip mAudioBackground = null;

    //播放背景音乐
    public void OpenAudio()
    {
        // If a clip is already set, repeated calls do nothing.
        if ( null != audio.clip )
        {
            return;
        }
        audio.clip = mAudioBackground;
        if ( null != audio.clip )
        {
            Audior.Play( audio );
        }
    }

    //关闭背景音乐
    public void CloseAudio()
    {
        if ( null != audio.clip )
        {
            Audior.Stop( audio );
            audio.clip = null;
        }
    }
}
