using UnityEngine;

/// <summary>
/// 小精灵说明: 延时后显示说明文字, 点击后关闭
/// </summary>
public class LittleElfPanel : MonoBehaviour
{
    public GameObject Content;      // 小精灵和说明
    public UILabel Text;
    public UILabel Hint;            // 点击关闭/点击完成
    public GameObject ClickArea;

    bool mClickToClose;
    bool mNewbieGuide;

    /// <param name="szText">说明文字</param>
    /// <param name="delay">延时显示(秒)</param>
    /// <param name="clickToClose">点击关闭(否则为点击完成)</param>
    /// <param name="newbieGuide">新手指引的小精灵, 关闭时发GameEvent.NewbieGuideElfFinished</param>
    public void Init(string szText, float delay, bool clickToClose, bool newbieGuide)
    {
        mClickToClose = clickToClose;
        mNewbieGuide = newbieGuide;

        Text.text = szText;
        Hint.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(clickToClose ? DynamicTextType.LittleElfPanel_3 : DynamicTextType.LittleElfPanel_2);
        UIEventListener.Get(ClickArea).onClick = OnClick;

        if (delay > 0f)
        {
            Content.SetActive(false);
            Invoke("ShowContent", delay);
        }
        else
        {
            ShowContent();
        }
    }

    void ShowContent()
    {
        Content.SetActive(true);
    }

    void OnClick(GameObject go)
    {
        if (!Content.activeSelf)
        {
            return;
        }

        Destroy(gameObject);
        if (mNewbieGuide)
        {
            EventWrapper.Dispatch(GameEvent.NewbieGuideElfFinished);
        }
    }
}
