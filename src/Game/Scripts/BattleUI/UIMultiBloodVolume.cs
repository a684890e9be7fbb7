using UnityEngine;

/// <summary>
/// 多管血条(BOSS): 总血量分成BarCount管, 显示当前这管的填充和剩余管数
/// </summary>
public class UIMultiBloodVolume : MonoBehaviour
{
    public int BarCount = 1;
    public UISprite Front;          // 当前这管
    public UISprite Back;           // 下一管(当前这管打空后露出)
    public UILabel Count;           // 剩余管数 "x3"

    /// <summary>
    /// 剩余血量比例 0-1, 设置后调用UpdateValue
    /// </summary>
    public float value;

    public void UpdateValue()
    {
        float total = Mathf.Clamp01(value) * Mathf.Max(1, BarCount);
        int bars = Mathf.CeilToInt(total);
        Front.fillAmount = bars > 0 ? total - (bars - 1) : 0f;
        Back.gameObject.SetActive(bars > 1);
        Count.text = bars > 1 ? "x" + bars : string.Empty;
    }
}
