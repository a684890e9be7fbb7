/// <summary>
/// 界面常量: 列表格子的尺寸(列表项的间距), 长按的计数
/// </summary>
public static class ConstValue
{
    public const int NormalCellHigh = 100;      // 纵向列表一格的高度
    public const int SimpleCellHigh = 110;      // 横向简单图标列表一格的宽度
    public const int CONST_VALUE_5 = 5;
}
