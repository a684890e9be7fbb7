/// <summary>
/// Package kinds with gaps in their values: ITEM 0, FABAO 1, HORSE_ITEM 9, CHAR_EQUIP 100,
/// CHAR_FABAO 101, Material 111 and END 112.
/// </summary>
public enum ZM_PACKAGE_TYPE
{
	ITEM,
	FABAO,
	HORSE_ITEM = 9,		//坐骑道具
	CHAR_EQUIP = 100,
	CHAR_FABAO,
	Material = 111,

	END = 112
}
