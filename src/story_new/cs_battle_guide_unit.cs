/// <summary>
/// 战斗指引的一步: 触发条件满足后暂停战斗, 在界面上指出 target 并显示 text, 玩家点击 target 后继续
/// </summary>
public class cs_battle_guide_unit
{
    public uint triggerType;        // 0 立即 1 第一次低血 2 怒气达到百分比 3 周围怪物数 4 QTE 5 红魂 6 可以骑乘
    public uint param1;             // 怒气百分比 / 周围半径
    public uint param2;             // 怪物数
    public int delay;               // 触发后再过的帧数
    public string target;           // 指向的界面对象 (从 UIRoot 起的路径)
    public string text;             // 提示文字
    public uint DataStatSetPoint;   // 完成后发给服务器的打点
}
