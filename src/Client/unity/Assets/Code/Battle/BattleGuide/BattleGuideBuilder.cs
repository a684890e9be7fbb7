/// <summary>
/// 按指引步骤的触发类型建出战斗指引
/// </summary>
public class BattleGuideBuilder
{
    private BattleControllerDelegates _delegates;

    public BattleGuideBuilder(BattleControllerDelegates delegates)
    {
        _delegates = delegates;
    }

    public BattleGuide Build(cs_battle_guide_unit unit)
    {
        if (unit == null)
        {
            return null;
        }

        BattleGuideTrigger trigger = null;
        switch (unit.triggerType)
        {
            case 1:
                trigger = new BattleGuideTriggerLowHp();
                break;
            case 2:
                trigger = new BattleGuideTriggerManaPercent(_delegates, unit.param1);
                break;
            case 3:
                trigger = new BattleGuideTriggerMonsterCount(_delegates, unit.param1, unit.param2);
                break;
            case 4:
                trigger = new BattleGuideTriggerQTE(_delegates);
                break;
            case 5:
                trigger = new BattleGuideTriggerRedSoul();
                break;
            case 6:
                trigger = new BattleGuideTriggerRide(_delegates);
                break;
        }
        return new BattleGuide(unit, trigger);
    }
}
