/// <summary>
/// 当前战斗的类型与状态
/// </summary>
public class BattleData
{
    public ZM_FIGHT_DATA_TYPE type;     // 战斗类型
    public int fightSubId;              // 战斗子编号（日常副本、守护、无尽等的序号）
    public bool battleStart;            // 战斗已开始
    public bool battleEnd;              // 战斗已结束
}
