using UnityEngine;

/// <summary>
/// 时装进阶弹框: 当前品质与下一品质的属性, 确认后进阶
/// </summary>
public class FashionPopupPanel : MonoBehaviour
{
    public UILabel CurrentAttr;
    public UILabel NextAttr;

    private int fashionIndex;

    public void Init(int index)
    {
        fashionIndex = index;
        cs_package_fashion_base fashion = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[index];
        CurrentAttr.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.FashionPopupPanel_2)
            + ConvertString.GetFashionAttrDesc(fashion.m_pBattleAttr, ConvertString.GetFashionQuality(fashion.m_i32Level));
        NextAttr.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.FashionPopupPanel_1)
            + ConvertString.GetFashionAttrDesc(fashion.m_pNextLevelBattleAttr, ConvertString.GetFashionQuality(fashion.m_i32Level + 1));
    }

    public void OkClick()
    {
        Game.NetworkRequest.RequestOperateFashion(ZM_FASHION_OPERATE_COMMAND.UPGRADE, fashionIndex);
        Close();
    }

    public void Close()
    {
        GameUITool.Destroy(gameObject);
    }
}
