//物品属性 (index into an item's attribute array, int[23])
public enum eBattleAttr
{
    ITEM_ATTR_EXPERIENCE = 22,  //战力 (shown as ItemTooltip_1)
}
