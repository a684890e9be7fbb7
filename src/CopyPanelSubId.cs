/// <summary>
/// 关卡类型
/// </summary>
public enum CopyPanelSubId{
    FightNormal = 1,
    FightElite = 2,
    SearchArea = 3,//搜索某个场景
    SearchAreaIng = 4,//搜索进展中

    Evil = 5,//降魔副本类型
    EvilDetail = 6,//降魔副本详细

    /// <summary>
    /// Implicit values continue from 6: SelectFriend 7, SelectEvilFriend 8, MultiCompain 9.
    /// </summary>
    SelectFriend,   //选择助战英雄
    SelectEvilFriend,   //选择降魔助战英雄

    MultiCompain,   //多人副本
}
