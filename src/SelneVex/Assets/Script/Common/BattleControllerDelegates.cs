using System.Collections;

/// <summary>
/// 战斗场景（csSceneControl）注册给战斗流程、剧情与新手引导的回调
/// </summary>
public class BattleControllerDelegates
{
    public delegate void BattlePause();
    public delegate void BattleResume();
    public delegate void SetSceneAcceptInputMode(int mode);
    public delegate bool BattleGuideDelegateCheckQTE();
    public delegate ArrayList BattleGuideDelegateGetMonsters(string name);
    public delegate ArrayList BattleGuideDelegateGetMonsterInRadius(float fRadius);
    public delegate bool BattleGuideDelegateCheckManaPercent(float fPercent);
    public delegate bool BattleGuideDelegateBossCast();
    public delegate bool BattleGuideDelegateCheckRide();
    public delegate void BattleGuideDelegateForceDestroyBoss();

    public BattlePause Pause;
    public BattleResume Resume;
    public SetSceneAcceptInputMode SetAcceptInputMode;
    public BattleGuideDelegateCheckQTE CheckQTE;
    public BattleGuideDelegateGetMonsters GetMonsters;
    public BattleGuideDelegateGetMonsterInRadius GetMonstersInRadius;
    public BattleGuideDelegateCheckManaPercent CheckManaPercent;
    public BattleGuideDelegateBossCast CheckBossCast;
    public BattleGuideDelegateCheckRide CheckRide;
    public BattleGuideDelegateForceDestroyBoss ForceDestroyBoss;
}
