using UnityEngine;

/// <summary>
/// 按钮音效: 点击时播放soundEffectName, 为空时不播放
/// </summary>
public class ButtonSoundEffect : MonoBehaviour
{
    public string soundEffectName;

    void OnClick()
    {
        if (!string.IsNullOrEmpty(soundEffectName))
        {
            UI.PlaySound(soundEffectName);
        }
    }
}
