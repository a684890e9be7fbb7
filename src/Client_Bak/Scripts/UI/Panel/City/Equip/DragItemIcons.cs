using UnityEngine;

/// <summary>
/// 横向拖动列表(换装备, 换符石)的一个物品: 图标和名称, 比身上的更好时带上升箭头, 以及它的战斗力
/// </summary>
public class DragItemIcons : MonoBehaviour
{
    public UILabel LabelPower;

    ItemIcons mItemIcon;

    ItemIcons CreateItemIcon()
    {
        if (null == mItemIcon)
        {
            GameObject obj = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons")) as GameObject;
            obj.transform.parent = transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            GameUITool.Destroy(obj.GetComponent<BoxCollider>());
            mItemIcon = obj.GetComponent<ItemIcons>();
        }
        return mItemIcon;
    }

    /// <summary>
    /// 背包里的装备, 和身上这个部位(equipType)的比较
    /// </summary>
    public void ShowEquipItem(cs_item_data itemData, int equipType)
    {
        cs_item_data wearing = Game.PlayerData.m_MainChar.m_pEquip[equipType];
        string arrowMark = (null == wearing || itemData.m_i32CombatPower > wearing.m_i32CombatPower) ? "common_uparrow" : null;
        CreateItemIcon().ItemInit(itemData, true, 0, arrowMark);
        GameUITool.SetLabel(LabelPower, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, "[ffff00]" + itemData.m_i32CombatPower));
    }

    /// <summary>
    /// 符石包裹里的符石, 和装备上已镶嵌的(符石包裹下标 + 1, 0 没有)比较
    /// </summary>
    public void ShowRunestoneItem(cs_runestone_item runestoneData, ushort u16InlayedRunestoneIndex)
    {
        cs_runestone_item inlayed = u16InlayedRunestoneIndex > 0 ? Game.PlayerData.m_kRunestoneItemData.m_kItem[u16InlayedRunestoneIndex - 1] : null;
        string arrowMark = (null == inlayed || runestoneData.m_uiCombatPower > inlayed.m_uiCombatPower) ? "common_uparrow" : null;
        CreateItemIcon().RunestoneItemInit(runestoneData, true, arrowMark);
        GameUITool.SetLabel(LabelPower, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, "[ffff00]" + runestoneData.m_uiCombatPower));
    }

    /// <summary>
    /// 神魄包裹里的神魄, 和这个星位(starPos)上已放置的比较
    /// </summary>
    public void ShowSoulItem(cs_fabao_data soulItem, int starPos)
    {
        cs_fabao_data placed = Game.PlayerData.m_MainChar.m_pFabao[starPos];
        string arrowMark = (null == placed || soulItem.m_i32CombatPower > placed.m_i32CombatPower) ? "common_uparrow" : null;
        CreateItemIcon().SoulItemInit(soulItem, true, arrowMark);
        GameUITool.SetLabel(LabelPower, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, "[ffff00]" + soulItem.m_i32CombatPower));
    }

    void Remove()
    {
        if (null != mItemIcon)
        {
            GameUITool.Destroy(mItemIcon.gameObject);
            mItemIcon = null;
        }
    }
}
