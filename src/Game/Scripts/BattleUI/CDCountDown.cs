using UnityEngine;

/// <summary>
/// 技能冷却: 遮罩按剩余冷却填充, 显示剩余秒数; 不可用(蓝不够)时显示灰色
/// </summary>
public class CDCountDown : MonoBehaviour
{
    const int FRAMES_PER_SECOND = 30;

    public UISprite Mask;           // 冷却遮罩
    public UILabel CDTime;          // 剩余秒数
    public GameObject Unavailable;  // 不可用时的灰色

    int mCDFrames;
    int mStartFrame;
    bool mAvailable = true;

    public bool isAvailable
    {
        get { return mAvailable; }
        set
        {
            mAvailable = value;
            Unavailable.SetActive(!value);
        }
    }

    /// <param name="cdFrames">冷却帧数</param>
    /// <param name="startFrame">开始冷却的战斗帧</param>
    public void Init(int cdFrames, int startFrame)
    {
        mCDFrames = cdFrames;
        mStartFrame = startFrame;
        CDUpdate(startFrame);
    }

    /// <param name="frame">当前战斗帧</param>
    public void CDUpdate(int frame)
    {
        int left = mCDFrames - (frame - mStartFrame);
        if (mCDFrames <= 0 || left <= 0)
        {
            Mask.fillAmount = 0f;
            CDTime.text = string.Empty;
            return;
        }
        Mask.fillAmount = (float)left / mCDFrames;
        CDTime.text = Mathf.CeilToInt((float)left / FRAMES_PER_SECOND).ToString();
    }
}
