/// <summary>
/// 装备碎片下标(dbc_equipfragment 的行): EQUIP_FLAG 是万能碎片, 可代替任意碎片合成
/// </summary>
public enum equip_fragment_index
{
    EQUIP_FLAG = 2,
}
