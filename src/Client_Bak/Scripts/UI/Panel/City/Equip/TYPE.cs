/// <summary>
/// 装备模型的位置(EquipDetail.ShowEquipDetail 等的 type, 即模型的 x 坐标): NONE 居中
/// </summary>
public static class TYPE
{
    public const int NONE = 0;
}
