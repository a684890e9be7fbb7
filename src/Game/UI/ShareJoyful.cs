using UnityEngine;

/// <summary>
/// 分享喜悦: 标题, 名字, 内容; 点分享调用回调后关闭
/// </summary>
public class ShareJoyful : MonoBehaviour
{
    public UILabel Title;
    public UILabel Name;
    public UILabel Content;
    public GameObject BtnShare;
    public GameObject BtnClose;

    Callback mCallback;

    public void Init(string szTitle, string szName, string szContent, Callback callback)
    {
        Title.text = szTitle;
        Name.text = szName;
        Content.text = szContent;
        mCallback = callback;

        UIEventListener.Get(BtnShare).onClick = OnShareClick;
        UIEventListener.Get(BtnClose).onClick = OnCloseClick;
    }

    void OnShareClick(GameObject go)
    {
        Destroy(gameObject);
        if (mCallback != null)
        {
            mCallback();
        }
    }

    void OnCloseClick(GameObject go)
    {
        Destroy(gameObject);
    }
}
