using UnityEngine;

/// <summary>
/// 页签栏: a sheet form's tab bar (dbc_ui_sheet_form: the form's tabs in order). Its SheetFormButtons are the
/// form's tabs in the table's order: a tab opens from its main task progress (before that it shows the tab's
/// message), and a click opens the tab's panel in place of the panel the bar stands on. The form's close
/// button closes that panel.
/// </summary>
public class SheetForm : MonoBehaviour
{
    public string FormName;
    public SheetFormButton[] Buttons;

    void Start()
    {
        CitySheetFormRelation relation = dbc.m_uiTable.GetSheetFormRelation(FormName);
        if (relation == null)
        {
            Debug.LogError("SheetForm: no sheet form " + FormName);
            return;
        }

        GamePanel panel = GetComponentInParent<GamePanel>();
        for (int i = 0; i < Buttons.Length && i < relation.TabList.Count; i++)
        {
            CitySheetFormTab tab = relation.TabList[i];
            Buttons[i].Init(i, Buttons[i].Name.text, tab.PanelName, OnTabClick);
            if (tab.OpenTaskProgress <= Game.PlayerData.m_i32MainTaskProgress)
            {
                Buttons[i].EnableButton();
            }
            else
            {
                Buttons[i].DisableButton(tab.MessageWhenNotOpen);
            }
            Buttons[i].Toggle.value = panel != null && panel.PanelName == tab.PanelName;
        }
    }

    void OnTabClick(int sheetId)
    {
        GamePanel panel = GetComponentInParent<GamePanel>();
        string panelName = Buttons[sheetId].PanelName;
        if (panel != null && panel.PanelName == panelName)
        {
            return;
        }

        GameUI.OpenPanel(panelName);
        // 换页签: 离开的页签关掉, 不再收事件
        if (panel != null)
        {
            GameUI.ClosePanel(panel.PanelName);
            GameUITool.Destroy(panel.gameObject);
        }
    }

    public void CloseClick()
    {
        GamePanel panel = GetComponentInParent<GamePanel>();
        if (panel != null)
        {
            GameUI.ClosePanel(panel.PanelName);
        }
    }
}
