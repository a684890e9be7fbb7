/// <summary>
/// 物品模型的位置(GameUITool.CreateItemModel/CreateItemEffect 的 coordX): NONE_TYPE 居中
/// </summary>
public enum item_model_type
{
    NONE_TYPE = 0,
}
