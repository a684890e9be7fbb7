/// <summary>
/// 战斗属性区域(属性数组的下标, 名字见属性区域表); 下标22为战力, 不是属性区域
/// </summary>
public enum BATTLE_ATTR_AREA
{
    MAX = 21,               // 最后一个属性区域
}
