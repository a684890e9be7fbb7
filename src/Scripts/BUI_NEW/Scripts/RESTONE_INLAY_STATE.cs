/// <summary>
/// 装备的镶嵌状态, 按它排序镶嵌列表:
/// CAN 有能镶嵌的符石, CAN_NOT 已镶嵌但有战力更高的, CAN_REPLACE 有这个部位的符石但装备星级不够,
/// CAN_NOT_BY_LACK_OF_COIN 没有这个部位的符石, CAN_CHANGE 已镶嵌最好的
/// </summary>
public enum RESTONE_INLAY_STATE
{
    CAN = 0,
    CAN_NOT = 1,
    CAN_REPLACE = 2,
    CAN_NOT_BY_LACK_OF_COIN = 3,
    CAN_CHANGE = 4,
}
