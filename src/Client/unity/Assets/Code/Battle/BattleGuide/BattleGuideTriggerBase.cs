/// <summary>
/// 战斗指引的触发条件: 每帧 Check, 满足时返回 true; 关心的事件在构造时注册, Clear 时注销
/// </summary>
public abstract class BattleGuideTrigger
{
    private EventRegister mEventRegister = new EventRegister();

    public abstract bool Check();

    public void Clear()
    {
        mEventRegister.UnregisterAll();
    }

    protected void RegisterEvent(GameEvent eventId, Callback handler)
    {
        mEventRegister.Register((int)eventId, handler);
    }
}
