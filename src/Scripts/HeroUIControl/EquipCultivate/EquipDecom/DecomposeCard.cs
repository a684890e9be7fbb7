using UnityEngine;

/// <summary>
/// 装备分解的一张牌: 牌面是服务器发的牌(cs_packet_equip_decompose.m_pu32Card[下标]), 点击(开关 Selected)选中/取消要换的牌,
/// 换牌时翻转, 翻完显示新牌并取消选中
/// </summary>
public class DecomposeCard : MonoBehaviour
{
    public UILabel CardNum;
    public UIToggle Selected;
    public TweenRotation RotateTween;

    int mIndex;
    Callback<int> mRotateFinish;
    Callback<int, bool> mCardChange;

    public void Init(int index, Callback<int> rotateFinish, Callback<int, bool> cardChange)
    {
        mIndex = index;
        mRotateFinish = rotateFinish;
        mCardChange = cardChange;
        Selected.value = false;
        RotateTween.enabled = false;
        RotateTween.SetOnFinished(RotateFinish);
        ShowCard();
    }

    /// <summary>
    /// 翻牌
    /// </summary>
    public void PlayTweenAnim()
    {
        RotateTween.ResetToBeginning();
        RotateTween.PlayForward();
    }

    void RotateFinish()
    {
        ShowCard();
        Selected.value = false;
        if (null != mRotateFinish)
        {
            mRotateFinish(mIndex);
        }
    }

    void ShowCard()
    {
        CardNum.text = Game.PlayerData.m_csEquipDecompose.m_pu32Card[mIndex].ToString();
    }

    /// <summary>
    /// 选中或取消要换的牌(Selected 的 onChange); 翻转时不算
    /// </summary>
    public void OnSelectChange()
    {
        if (RotateTween.enabled || null == mCardChange)
        {
            return;
        }
        mCardChange(mIndex, Selected.value);
    }
}
