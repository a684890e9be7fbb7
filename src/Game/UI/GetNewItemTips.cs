using UnityEngine;

/// <summary>
/// 获得新物品的提示: 物品图标和名字, 显示一段时间后销毁
/// </summary>
public class GetNewItemTips : MonoBehaviour
{
    public ItemIcons Icon;
    public UILabel Name;
    public float ShowTime = 1.5f;

    public void Show(uint itemID, int itemIndex, uint itemNum)
    {
        switch (Game.PlayerData.GetItemType(itemID))
        {
            case ZM_ITEM_TYPE.EQUIP:
                if (itemIndex > -1)
                {
                    Icon.ItemInit(Game.PlayerData.m_pItem[itemIndex], true, itemNum);
                }
                else
                {
                    Icon.BaseItemInit(itemID, true, itemNum);
                }
                break;
            case ZM_ITEM_TYPE.MaterialFrag:
                Icon.MaterialFragInit(itemID, true, true, itemNum);
                break;
            case ZM_ITEM_TYPE.FASHION_ESSENCE:
                Icon.FashionEssenceInit(itemID, true, true, itemNum);
                break;
            case ZM_ITEM_TYPE.RUNESTONE:
                Icon.BaseRunestoneInit(itemID, true, itemNum);
                break;
            case ZM_ITEM_TYPE.EquipMaterial:
                Icon.EquipMaterialInit(itemID, true, true, itemNum);
                break;
            case ZM_ITEM_TYPE.ITEM:
                Icon.MountAdvancePillInit(itemID, true, true, itemNum);
                break;
            case ZM_ITEM_TYPE.IconInfo:
                Icon.IconInfoInit(itemID, true, true, itemNum);
                break;
            case ZM_ITEM_TYPE.SoulItem:
                Icon.BaseSoulItemInit(itemID, true, itemNum);
                break;
        }
        Name.text = Icon.Name.text;

        Destroy(gameObject, ShowTime);
    }
}
