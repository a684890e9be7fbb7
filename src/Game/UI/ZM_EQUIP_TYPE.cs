/// <summary>
/// 装备部位(GameUITool.GetEquipTypeName: 0武器 ... 9戒指)
/// </summary>
public enum ZM_EQUIP_TYPE
{
    WEAPON = 0,             // 武器
    RING = 9,               // 戒指
}
