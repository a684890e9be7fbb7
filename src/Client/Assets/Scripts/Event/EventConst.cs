/// <summary>
/// 事件类型: EventManager 的事件按它的数值(uint)注册和派发, 日志里按此类型输出
/// </summary>
public enum EventConst : uint
{
}
