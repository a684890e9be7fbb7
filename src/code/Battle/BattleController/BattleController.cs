using UnityEngine;

/// <summary>
/// 战斗场景的控制器: 持有战斗流程(BattleProcedure), 场景开始时进入战斗过程, 角色死亡可复活时进入等待复活
/// </summary>
public class BattleController : SceneController
{
    private BattleProcedure _currentProcedure;

    private StoryEnv _storyEnv = new StoryEnv();
    private StoryBattleTriggerMgr _storyTriggerMgr = new StoryBattleTriggerMgr();
    private StoryFactory _storyFactory;

    public void SwitchProcedure(BattleProcedure procedure)
    {
        if (_currentProcedure != null)
        {
            _currentProcedure.End();
        }

        _currentProcedure = procedure;

        if (_currentProcedure != null)
        {
            _currentProcedure.Start();
        }
    }

    protected override void OnAwake()
    {
        UI.CreatePromptUIRoot();
        Game.CSStart.m_csPlayer.SetDefaultReconnectHandler(null);

        _storyFactory = new StoryFactorySceneBattle(_storyEnv);

        RegisterEvent<csSceneControl, float>(GameEvent.BattleShowRevive, OnShowRevive);
    }

    protected override void OnStart()
    {
        SwitchProcedure(new BattleProcedureBattle(this, _storyEnv, _storyTriggerMgr, _storyFactory));
    }

    protected override void OnUpdate()
    {
        if (_currentProcedure != null)
        {
            _currentProcedure.Update();
        }
    }

    protected override void OnQuit()
    {
        SwitchProcedure(null);
    }

    // 角色死亡且可以复活: 等死亡动作播完后弹出复活面板
    private void OnShowRevive(csSceneControl battleControl, float delay)
    {
        SwitchProcedure(new BattleProcedureWaitRevive(this, _storyEnv, _storyTriggerMgr, _storyFactory, battleControl, delay));
    }
}
