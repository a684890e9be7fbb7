using UnityEngine;

/// <summary>
/// 通用弹出框: 标题, 内容(可多页, 左按钮翻到下一页, 最后一页确认), 左(确认)/右(取消)按钮, 关闭按钮.
/// 按钮可带倒计时(毫秒), 倒计时结束前按钮不可点.
/// 由UIPrompt.ShowPopupPanel创建, 点按钮后关闭.
/// </summary>
public class PopupPanel : public_tip.PopupPanelPromptUI
{
    public UILabel m_kTitle;
    public UILabel m_kContent;
    public UILabel Topnote;
    public UILabel Footnote;
    public GameObject m_kNotifyTitle;
    public GameObject m_kBtnClose;
    public GameObject m_kBtnLeft;
    public GameObject m_kBtnRight;
    public UILabel m_kLeftBtnName;
    public UILabel m_kRightBtnName;

    string[] mTitles;
    string[] mContents;
    int mPage;
    Callback mConfirmFun;
    Callback mCancelFun;
    string mLeftBtnName;
    string mRightBtnName;
    float mLeftBtnCD;       // 秒
    float mRightBtnCD;      // 秒

    public void Init(string[] titles, string[] contents, Callback confirmFun, Callback cancelFun, string leftBtnName, string rightBtnName, UIWidget.Pivot pivot)
    {
        Init(titles, contents, confirmFun, cancelFun, leftBtnName, rightBtnName, 0, 0, pivot);
    }

    /// <param name="leftBtnCD">左按钮倒计时(毫秒)</param>
    /// <param name="rightBtnCD">右按钮倒计时(毫秒)</param>
    public void Init(string[] titles, string[] contents, Callback confirmFun, Callback cancelFun, string leftBtnName, string rightBtnName, int leftBtnCD, int rightBtnCD, UIWidget.Pivot pivot)
    {
        mTitles = titles ?? new string[0];
        mContents = contents ?? new string[0];
        mPage = 0;
        mConfirmFun = confirmFun;
        mCancelFun = cancelFun;

        // 没给按钮名时用界面上原有的名字
        mLeftBtnName = leftBtnName ?? m_kLeftBtnName.text;
        mRightBtnName = rightBtnName ?? m_kRightBtnName.text;
        mLeftBtnCD = leftBtnCD / 1000f;
        mRightBtnCD = rightBtnCD / 1000f;

        m_kContent.pivot = pivot;

        // 没有取消回调也没有右按钮名时只有一个按钮
        m_kBtnRight.SetActive(cancelFun != null || rightBtnName != null);

        UIEventListener.Get(m_kBtnLeft).onClick = OnLeftBtnClick;
        UIEventListener.Get(m_kBtnRight).onClick = OnRightBtnClick;
        UIEventListener.Get(m_kBtnClose).onClick = OnCloseBtnClick;

        ShowPage();
        UpdateBtnNames();
    }

    void Update()
    {
        if (mLeftBtnCD > 0 || mRightBtnCD > 0)
        {
            mLeftBtnCD = Mathf.Max(0, mLeftBtnCD - Time.deltaTime);
            mRightBtnCD = Mathf.Max(0, mRightBtnCD - Time.deltaTime);
            UpdateBtnNames();
        }
    }

    void ShowPage()
    {
        m_kTitle.text = mPage < mTitles.Length ? mTitles[mPage] : string.Empty;
        m_kContent.text = mPage < mContents.Length ? mContents[mPage] : string.Empty;
    }

    void UpdateBtnNames()
    {
        m_kLeftBtnName.text = mLeftBtnCD > 0 ? mLeftBtnName + "(" + Mathf.CeilToInt(mLeftBtnCD) + ")" : mLeftBtnName;
        m_kRightBtnName.text = mRightBtnCD > 0 ? mRightBtnName + "(" + Mathf.CeilToInt(mRightBtnCD) + ")" : mRightBtnName;
    }

    void OnLeftBtnClick(GameObject go)
    {
        if (mLeftBtnCD > 0)
        {
            return;
        }

        // 还有下一页
        if (mPage + 1 < Mathf.Max(mTitles.Length, mContents.Length))
        {
            mPage++;
            ShowPage();
            return;
        }

        Close();
        if (mConfirmFun != null)
        {
            mConfirmFun();
        }
    }

    void OnRightBtnClick(GameObject go)
    {
        if (mRightBtnCD > 0)
        {
            return;
        }

        Close();
        if (mCancelFun != null)
        {
            mCancelFun();
        }
    }

    void OnCloseBtnClick(GameObject go)
    {
        Close();
        if (mCancelFun != null)
        {
            mCancelFun();
        }
    }

    void Close()
    {
        if (UI.PromptUI != null)
        {
            UI.PromptUI.RemovePopupPanel(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
