/// <summary>
/// 客户端状态: flags the panels pass to each other across scenes (cs_player_data.State)
/// </summary>
public class PlayerState
{
    public bool IsDemonBefall;                  //探索/战斗后魔神降临
    public bool IsDemonInviteFriend;            //回城后打开邀请好友打魔神
    public bool IsLevelUpWaiting;               //有升级提示待显示
    public bool IsQuestItem;                    //奖励里有任务物品
    public int CaravanFightStopState;           //商队战斗中止原因
    public string OpenMap;                      //回城后打开的地图
    public DefeatedGuideType DefeatedGuide = DefeatedGuideType.TOTAL;   //战败后的引导
}
