/// <summary>
/// Battle-guide trigger conditions; each one answers Check with whether its condition holds now.
/// The low-HP and red-soul triggers register for a game event in their constructors and set a flag,
/// which the next Check returns and clears. The mana, monster-count, QTE and ride triggers keep no
/// state of their own and pass each Check to the shared BattleControllerDelegates.
/// </summary>
public class BattleGuideTriggerLowHp : BattleGuideTrigger
{
    private bool isTrigger = false;

    public BattleGuideTriggerLowHp()
    {
        RegisterEvent(GameEvent.BattleFirstLowHp, OnLowHp);
    }

    public override bool Check()
    {
        // Read-and-clear: several events between two Check calls still give a single true, and
        // later calls return false until the event arrives again.
        bool ret = isTrigger;
        isTrigger = false;
        return ret;
    }

    private void OnLowHp()
    {
        isTrigger = true;
    }
}

public class BattleGuideTriggerManaPercent : BattleGuideTrigger
{
    private BattleControllerDelegates _delegates;
    private float _percent;

    public BattleGuideTriggerManaPercent(BattleControllerDelegates delegates, float percent)
    {
        _delegates = delegates;
        _percent = percent;
    }

    public override bool Check()
    {
        // The configured percent is passed through unchanged, so any comparison is done by
        // CheckManaPercent.
        return _delegates.CheckManaPercent(_percent);
    }
}

public class BattleGuideTriggerMonsterCount : BattleGuideTrigger
{
    private BattleControllerDelegates _delegates;
    private float _radius;
    private uint _monsterCount;

    public BattleGuideTriggerMonsterCount(BattleControllerDelegates delegates, float radius, uint monsterCount)
    {
        _delegates = delegates;
        _radius = radius;
        _monsterCount = monsterCount;
    }

    public override bool Check()
    {
        // The threshold is inclusive. With _monsterCount 3, exactly three monsters inside _radius
        // already returns true, and a count of 0 is met whenever a list comes back.
        return _delegates.GetMonstersInRadius(_radius).Count >= _monsterCount;
    }
}

public class BattleGuideTriggerQTE : BattleGuideTrigger
{
    private BattleControllerDelegates _delegates;

    public BattleGuideTriggerQTE(BattleControllerDelegates delegates)
    {
        _delegates = delegates;
    }

    public override bool Check()
    {
        return _delegates.CheckQTE();
    }
}

public class BattleGuideTriggerRedSoul : BattleGuideTrigger
{
    private bool isTrigger = false;

    public BattleGuideTriggerRedSoul()
    {
        RegisterEvent(GameEvent.BattleRedSoulTrigger, OnTrigger);
    }

    public override bool Check()
    {
        bool ret = isTrigger;
        isTrigger = false;
        return ret;
    }

    private void OnTrigger()
    {
        isTrigger = true;
    }
}

public class BattleGuideTriggerRide : BattleGuideTrigger
{
    private BattleControllerDelegates _delegates;

    public BattleGuideTriggerRide(BattleControllerDelegates delegates)
    {
        _delegates = delegates;
    }

    public override bool Check()
    {
        return _delegates.CheckRide();
    }
}
