/// <summary>
/// 战斗控制数据：场景向战斗流程（剧情、引导）提供的回调
/// </summary>
public class BattleControllerData
{
    public BattleControllerDelegates battleSceneDelegates = new BattleControllerDelegates();
}
