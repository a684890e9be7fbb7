public class ArenaInfoWithRank
{
    public int m_i32FightArenaPoint;
    public int m_i32Ranking;
    public int m_i32LaskRanking;
    public int m_i32RankingBest;
    public int m_blRewardEnable;
    public int m_i32RankingRewardMoney;
    public int m_i32RankRewardGuildMedal;
    public bool IsArenaRoleUpdate;
    public cs_arena_role[] m_pArenaRole;
    public cs_arena_role[] m_pCounterattackArenaRole;
    public cs_arena_role[] m_pTopThreeArenaRole;
    public cs_battle_report[] m_pBattleReport;
}
