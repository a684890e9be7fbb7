using UnityEngine;

/// <summary>
/// 连击数: 亮的数字(m_kHitNums)盖在灰的数字(m_kHitGrayNums)上, 亮的部分按连击剩余时间被裁掉, 时间到后隐藏
/// </summary>
public class PanelClipControl : MonoBehaviour
{
    const float NUM_WIDTH = 60f;

    public UISprite[] m_kHitGrayNums = new UISprite[3];
    public UISprite[] m_kHitNums = new UISprite[3];
    public UIPanel ClipPanel;       // 裁剪亮数字的面板

    float mTime;
    float mLeft;
    int mNumLength;

    public void Init()
    {
        mLeft = 0f;
        gameObject.SetActive(false);
    }

    /// <param name="time">连击剩余时间(秒)</param>
    /// <param name="numLength">连击数的位数</param>
    public void Reset(float time, int numLength)
    {
        mTime = time;
        mLeft = time;
        mNumLength = numLength;
        gameObject.SetActive(true);
        Clip();
    }

    void Update()
    {
        if (mLeft <= 0f)
        {
            return;
        }

        mLeft -= Time.deltaTime;
        if (mLeft <= 0f)
        {
            gameObject.SetActive(false);
            return;
        }
        Clip();
    }

    void Clip()
    {
        float width = mNumLength * NUM_WIDTH * (mTime > 0f ? mLeft / mTime : 0f);
        ClipPanel.SetRect(-NUM_WIDTH * 2.5f, -NUM_WIDTH * 0.5f, width, NUM_WIDTH);
    }
}
