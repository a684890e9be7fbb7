/// <summary>
/// 关卡点在大地图上的类型 (关卡表的 type: 0 普通, 1 Boss)
/// </summary>
public enum EM_TableLevel
{
    EM_TABLE_LEVEL_NORMAL = 0,
    EM_TABLE_LEVEL_BOSS = 1,
    EM_TABLE_LEVEL_ELITE = 2,
}
