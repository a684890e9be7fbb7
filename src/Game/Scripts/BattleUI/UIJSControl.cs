using UnityEngine;

/// <summary>
/// 进度条(血条, 蓝条, 气力条): Slider显示当前值; 扩展显示时ExtendSlider(掉血的残影)慢慢跟到当前值
/// </summary>
public class UIJSControl : MonoBehaviour
{
    public UIProgressBar Slider;
    public UIProgressBar ExtendSlider;
    public float ExtendSpeed = 0.5f;    // 残影每秒追上的比例

    float mExtendTarget = -1f;

    public void SliderValueControl(float value)
    {
        Slider.value = value;
    }

    public void ExtendSliderValueControl(float value)
    {
        Slider.value = value;
        mExtendTarget = Mathf.Clamp01(value);
        if (ExtendSlider.value < mExtendTarget)
        {
            ExtendSlider.value = mExtendTarget;
        }
    }

    void Update()
    {
        if (mExtendTarget < 0f || ExtendSlider.value <= mExtendTarget)
        {
            return;
        }
        ExtendSlider.value = Mathf.Max(mExtendTarget, ExtendSlider.value - ExtendSpeed * Time.deltaTime);
    }
}
