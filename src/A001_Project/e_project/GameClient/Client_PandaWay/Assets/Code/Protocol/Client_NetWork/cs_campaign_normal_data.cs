/// <summary>
/// 普通副本的一章: progress and the per-level data the server sends (cs_packet_campaign_normal)
/// </summary>
public class cs_campaign_normal_data
{
    public const int LEVEL_NUM = 32;

    public int m_i32LevelTotal;
    public int m_i32LevelProgress;
    public int[] m_i32LevelStarNum = new int[LEVEL_NUM];
    public int[] m_pi32ResetCosts = new int[LEVEL_NUM];
    public int[] m_pi32FightNum = new int[LEVEL_NUM];
    public int[] m_pi32FightNumMax = new int[LEVEL_NUM];
    public int[] m_pi32VigorCost = new int[LEVEL_NUM];
    public int[] m_pi32RequestRoleLevel = new int[LEVEL_NUM];
    public int[] m_pi32AttackCombMin = new int[LEVEL_NUM];
    public int[] m_pi32HittedMax = new int[LEVEL_NUM];
    public int[] m_pi32TimeMax = new int[LEVEL_NUM];
    public int[] m_pi32FreeReviveTimes = new int[LEVEL_NUM];
}
