/// <summary>
/// 符石置换界面两个符石模型的位置(EquipDetail.ShowChangeRunestoneDetail 的 iCoordX): 已镶嵌的在左, 选中的在右
/// </summary>
public static class sortUI
{
    public const int INLAYED = -1;
    public const int SELECTED = 1;
}
