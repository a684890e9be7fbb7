/// <summary>
/// 主角信息
/// </summary>
public class MainCharacterInfo
{
    /// <summary>
    /// 竞技场排名(ArenaInfoWithRank.m_i32LaskRanking): 世界第一
    /// </summary>
    public enum e_ArenaRanklistType
    {
        ArenaRanklistTypeWorldTop = 1,
    }
}
