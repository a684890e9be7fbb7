/// <summary>
/// 主城功能(城市功能表的功能编号)
/// </summary>
public enum ZM_MENU_STATE
{
    PK_ARENA = 4,           // 竞技场
    BUILD_CARAVAN = 35,     // 护送商队(护送传送点)
}
