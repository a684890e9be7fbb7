/// <summary>
/// 战斗属性区间(dbc_name_battleattr 的下标): em_level 及以前是等级(数值)属性, em_cd_flex 是属性之后的战斗力
/// </summary>
public enum EM_ATTR_AREA
{
    em_level = 10,
    em_cd_flex = 22,
}
