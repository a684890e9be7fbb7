using UnityEngine;

/// <summary>
/// 装备分解的一种牌型(dbc_card 的一行): 名称, 条件, 得到的碎片数; 手里的牌成了这种牌型时高亮
/// </summary>
public class DecomposeItem : MonoBehaviour
{
    public UILabel LabelName;
    public UILabel LabelDesc;
    public UILabel LabelFragment;
    public GameObject Matched;

    int mIndex;

    public void Init(int index)
    {
        mIndex = index;
        cs_table table = dbc.m_Table;
        LabelName.text = table.GetCardCombName((uint)index);
        LabelDesc.text = table.GetCardCombDesc((uint)index);
        LabelFragment.text = "x" + table.GetCardCombFragment((uint)index);
    }

    /// <summary>
    /// 手里的牌型(m_i32CardCombType)是这一种时高亮
    /// </summary>
    public void ItemUpdate()
    {
        Matched.SetActive(Game.PlayerData.m_csEquipDecompose.m_i32CardCombType == mIndex);
    }
}
