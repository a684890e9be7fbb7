/// <summary>
/// 事件代理: EventManager 注册和派发的带参数的事件方法 (无参的是 EventManager.EventDelegate)
/// </summary>
public delegate void EventDelegate<T>(T param);

public delegate void EventDelegate<T0, T1>(T0 param0, T1 param1);

public delegate void EventDelegate<T0, T1, T2>(T0 param0, T1 param1, T2 param2);
