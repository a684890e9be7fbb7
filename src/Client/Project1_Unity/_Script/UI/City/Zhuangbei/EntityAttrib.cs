/// <summary>
/// 物品属性数组(int[], 即battle-attr布局)的下标: 战力在22 (eBattleAttr.ITEM_ATTR_EXPERIENCE), 数组长度23
/// </summary>
public enum EntityAttrib
{
    EntityAttrib_FightPower = 22,   //战力
    EntityAttrib_Next = 23,         //属性个数 (cs_player_data.BATTLE_ATTR_NUM)
}
