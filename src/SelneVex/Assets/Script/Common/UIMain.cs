using UnityEngine;

/// <summary>
/// 主城主界面
/// </summary>
public class UIMain : MonoBehaviour
{
    void Awake()
    {
        UI.MainUI = this;
    }

    void OnDestroy()
    {
        if (UI.MainUI == this)
        {
            UI.MainUI = null;
        }
    }

    /// <summary>
    /// 移除主界面
    /// </summary>
    public void Remove()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 跳转勇者闯关(组队副本)的关卡: 关掉打开的面板, 打开组队副本功能的面板并告诉它关卡序号
    /// </summary>
    public void FunctionMultiCampaign(uint levelId)
    {
        string panelName = dbc.m_uiTable.GetPanelNameByFunction_ForDev((int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_PARTY_INSTANCE);
        if (string.IsNullOrEmpty(panelName))
        {
            Debug.Log("UIMain: no panel for the party instance function");
            return;
        }
        GameUI.CloseAll();
        GameUI.OpenPanel<int>(panelName, (int)dbc.m_Table.GetLevelIndexs(levelId).z);
    }
}
