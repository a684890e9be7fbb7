using UnityEngine;

/// <summary>
/// 符石洗练的属性弹框, 挂在提示界面下:
/// 选择模式(符石): 列出符石的属性, 选一项打开洗练详细界面;
/// 结果模式(洗练结果/离线未处理的洗练属性): 原属性与洗练出的新属性对比, 替换或放弃.
/// </summary>
public class CultivateAttrSelectPopup : MonoBehaviour
{
    public UILabel Title;
    public GameObject SelectRoot;       //选择模式
    public ButtonCallBack[] AttrButtons;
    public UILabel[] AttrNames;
    public GameObject ResultRoot;       //结果模式
    public UILabel OldAttr;
    public UILabel NewAttr;

    private int runestoneIndex;

    // 选择要洗练的属性
    public void Init(cs_runestone_item runestone)
    {
        runestoneIndex = runestone.m_u16Index;
        Title.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.CultivateAttrSelectPopup_select_attr_sophistication);
        SelectRoot.SetActive(true);
        ResultRoot.SetActive(false);
        for (int i = 0; i < AttrButtons.Length; i++)
        {
            bool has = runestone.m_aAttrIndexs != null && i < runestone.m_aAttrIndexs.Length;
            AttrButtons[i].gameObject.SetActive(has);
            if (has)
            {
                AttrNames[i].text = AttrDesc(runestone.m_aAttrIndexs[i], runestone.m_aAttrValues[i]);
                AttrButtons[i].parameter = i.ToString();
                AttrButtons[i].callBackFunction = SelectAttrClick;
            }
        }
    }

    // 洗练的结果
    public void Init(cs_runestone_operate_answer answer)
    {
        ShowResult(answer.m_u16RunestoneIndex, answer.m_u16RunestoneAttrIndex, answer.m_u16UniversalAttrIndex, answer.m_iUniversalAttrValue);
    }

    // 上次未处理的洗练结果
    public void Init(cs_untreated_cultivate_attr untreated)
    {
        cs_runestone_item runestone = Game.PlayerData.m_kRunestoneItemData.m_kItem[untreated.m_u16UntreatedRunestoneIndex];
        ShowResult(untreated.m_u16UntreatedRunestoneIndex, runestone.m_u16CultivateIndex - 1, untreated.m_u16UntreatedAttrIndex, untreated.m_iUntreatedAttrValue);
    }

    void ShowResult(int index, int attrIndex, ushort newAttr, int newValue)
    {
        runestoneIndex = index;
        cs_runestone_item runestone = Game.PlayerData.m_kRunestoneItemData.m_kItem[index];
        Title.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.CultivateAttrSelectPopup_result_sophistication);
        SelectRoot.SetActive(false);
        ResultRoot.SetActive(true);
        OldAttr.text = AttrDesc(runestone.m_aAttrIndexs[attrIndex], runestone.m_aAttrValues[attrIndex]);
        NewAttr.text = "[00ff00]" + AttrDesc(newAttr, newValue);
    }

    static string AttrDesc(ushort attr, int value)
    {
        return dbc.m_Table.GetNameBattleAttrAreaName(attr) + " +" + value + (dbc.m_Table.GetNameBattleAttrIsProb(attr) == 1 ? "%" : string.Empty);
    }

    void SelectAttrClick(string param)
    {
        Close();
        GameUI.OpenPanel("runestone_cultivate_detail", runestoneIndex, int.Parse(param));
    }

    // 替换为新属性
    public void ReplaceClick()
    {
        SendChoice(RunestoneOperateType.ATTR_REPLACE);
    }

    // 保留原属性
    public void AbandonClick()
    {
        SendChoice(RunestoneOperateType.ATTR_ABANDON);
    }

    void SendChoice(RunestoneOperateType choice)
    {
        Game.PlayerData.m_kRunestoneOperate.m_eOperateType = choice;
        Game.PlayerData.m_kRunestoneOperate.m_u16RunestoneIndex = (ushort)runestoneIndex;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_GOD_SEAL_OPERATE);
        Close();
    }

    public void Close()
    {
        GameUITool.Destroy(gameObject);
    }
}
