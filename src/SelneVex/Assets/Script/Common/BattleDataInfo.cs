/// <summary>
/// 当前战斗的关卡信息：章节/关卡索引、进度、助战好友、竞技场对手、魔神、战斗帧数
/// </summary>
public static class BattleDataInfo
{
    public static cs_level_panel battledata;        // 当前关卡数据
    public static int bigbattleindex;               // 章节索引
    public static int smallbattleindex;             // 关卡索引
    public static int ChapterProgress = -1;         // 进入战斗前的章节进度，-1：不统计
    public static int BarrierProgress = -1;         // 进入战斗前的关卡进度，-1：不统计
    public static string FightComradeName;          // 助战好友名字
    public static sbyte FightComradeCareer;         // 助战好友职业
    public static cs_arena_role arenaRival;         // 竞技场对手
    public static cs_god_level_base evilown;        // 挑战的魔神
    public static int m_iFightFrames;               // 战斗用去的帧数

    public static void Init()
    {
        battledata = null;
        bigbattleindex = 0;
        smallbattleindex = 0;
        ChapterProgress = -1;
        BarrierProgress = -1;
        FightComradeName = null;
        FightComradeCareer = 0;
        arenaRival = null;
        evilown = null;
        m_iFightFrames = 0;
    }
}
