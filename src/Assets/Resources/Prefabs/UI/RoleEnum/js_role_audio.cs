using UnityEngine;

//角色展示动作的配音: 角色模型上, 播放与动作同名的声音(m_szAudioPath + 动作名), 按声音设置播放
public class js_role_audio : MonoBehaviour
{
    public string m_szAudioPath = "audio/role/";   // 这个角色的配音所在的路径

    public void SetAudio(string vState)
    {
        AudioSource source = GetComponent<AudioSource>();
        if (null == source)
        {
            source = gameObject.AddComponent<AudioSource>();
        }

        AudioClip clip = csCommon.LoadAudio(cs_asset_bundle.m_AudioBundle, m_szAudioPath, vState);
        Audior.PlayOneShot(source, clip);
    }
}
