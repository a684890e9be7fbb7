using UnityEngine;

/// <summary>
/// 组队战斗中队友的信息: 名字和血条
/// </summary>
public class FriendBattleInfo : MonoBehaviour
{
    public UILabel Name;
    public UIJSControl uiJsControl;

    /// <summary>
    /// 队友的战斗数据
    /// </summary>
    public cs_fight_panel cs;

    public void Create(cs_fight_panel fightPanel)
    {
        cs = fightPanel;
        Name.text = fightPanel.m_szName;
        if (fightPanel.m_i32MaxHp > 0)
        {
            uiJsControl.SliderValueControl((float)fightPanel.m_i32Hp / fightPanel.m_i32MaxHp);
        }
    }
}
