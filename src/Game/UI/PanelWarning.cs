using UnityEngine;

/// <summary>
/// 屏幕中间的警告提示: 显示一段时间后移回屏幕外(UIPrompt把它放在(10000, 10000)表示隐藏)
/// </summary>
public class PanelWarning : MonoBehaviour
{
    public UILabel Text;
    public Vector3 ShowPosition = Vector3.zero;
    public float ShowTime = 2f;

    float mLeftTime;

    /// <summary>
    /// 正在显示的警告
    /// </summary>
    public string WarningText
    {
        get { return Text.text; }
    }

    public void ShowWarning(string szWarning)
    {
        Text.text = szWarning;
        transform.localPosition = ShowPosition;
        transform.localScale = Vector3.one;
        mLeftTime = ShowTime;
    }

    void Update()
    {
        if (mLeftTime <= 0f)
        {
            return;
        }

        mLeftTime -= Time.deltaTime;
        if (mLeftTime <= 0f)
        {
            transform.localPosition = new Vector3(10000.0f, 10000.0f, 0.0f);
            transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
        }
    }
}
