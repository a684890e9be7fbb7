/*
 * A tab button that stores its sheet id and panel name and switches between enabled and disabled
 * looks. On click it passes its id to the callback given in Init, or shows the stored tip when
 * disabled.
 */
using UnityEngine;

public class SheetFormButton : MonoBehaviour
{
    public delegate void ClickCallback(int buttonId);

    public UIToggle Toggle;
    public UILabel Name;     //  按钮名字
    public UISprite Background;     //  按钮皮肤
    public UISprite AlertTip;

    private int sheetID;
    private string mPanelName = string.Empty;//  按钮对应的面板名
    private bool isEnable = true;           //  是否可点
    private string tipWhenNotEnable;        //  按钮不可点击时的提示
    private ClickCallback onClick;

    public int SheetID
    {
        get { return sheetID; }
    }

    public string PanelName
    {
        get { return mPanelName; }
    }

    /// <summary>
    /// Init must run before the first enabled click, because OnButtonClick invokes the callback
    /// stored here.
    /// </summary>
    public void Init(int sheetId, string buttonName, string panelName, ClickCallback callback)
    {
        sheetID = sheetId;
        mPanelName = panelName;
        Name.text = buttonName;

        onClick = callback;
    }

    /// <summary>
    /// Enabling keeps the previous disabled tip; that tip is read only while isEnable is false.
    /// </summary>
    public void EnableButton()
    {
        isEnable = true;
        Name.color = new Color(0.949019f, 0.847059f, 0.682353f);
        Background.spriteName = "common_btn_1";
        Toggle.enabled = true;
    }

    public void DisableButton(string messageWhenNotEnable)
    {
        isEnable = false;
        tipWhenNotEnable = messageWhenNotEnable;
        Name.color = Color.gray;
        Background.spriteName = "common_btn_3";
        Toggle.enabled = false;
    }

    public void SetAlertTipActive(bool active)
    {
        GameUITool.SetActive(AlertTip, active);
    }

    /// <summary>
    /// Any click that reaches this method while the button is disabled shows tipWhenNotEnable
    /// instead of calling back.
    /// </summary>
    public void OnButtonClick()
    {
        if (!isEnable)
        {
            PublicTipPanel.ShowTipsInfo(tipWhenNotEnable);
            return;
        }

        onClick(sheetID);
    }
}
