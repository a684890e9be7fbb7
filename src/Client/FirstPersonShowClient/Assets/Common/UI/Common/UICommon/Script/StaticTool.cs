/*
 * Static wrapper over the EventDispatcher singleton that converts each GameEvent to its int value.
 * Callers can then register, unregister and dispatch by enum, with handlers taking zero to three
 * typed arguments.
 */
using UnityEngine;

/// <summary>
/// 事件简单封装类
/// </summary>
public class EventWrapper
{
	/// <summary>
	/// Each overload forwards to the dispatcher overload of the same arity and type arguments,
	/// under the same integer ID.
	/// </summary>
	public static void Register(GameEvent eventId, Callback handler)
	{
		Singleton<EventDispatcher>.Instance.Register((int)eventId, handler);
	}
	public static void Register<T>(GameEvent eventId, Callback<T> handler)
	{
		Singleton<EventDispatcher>.Instance.Register<T>((int)eventId, handler);
	}
	public static void Register<T, U>(GameEvent eventId, Callback<T, U> handler)
	{
		Singleton<EventDispatcher>.Instance.Register<T, U>((int)eventId, handler);
	}
	public static void Register<T, U, V>(GameEvent eventId, Callback<T, U, V> handler)
	{
		Singleton<EventDispatcher>.Instance.Register<T, U, V>((int)eventId, handler);
	}
	
	/// <summary>
	/// Mirrors Register overload for overload, passing the same integer ID and handler type to the
	/// dispatcher.
	/// </summary>
	public static void Unregister(GameEvent eventId, Callback handler)
	{
		Singleton<EventDispatcher>.Instance.Unregister((int)eventId, handler);
	}
	public static void Unregister<T>(GameEvent eventId, Callback<T> handler)
	{
		Singleton<EventDispatcher>.Instance.Unregister<T>((int)eventId, handler);
	}
	public static void Unregister<T, U>(GameEvent eventId, Callback<T, U> handler)
	{
		Singleton<EventDispatcher>.Instance.Unregister<T, U>((int)eventId, handler);
	}
	public static void Unregister<T, U, V>(GameEvent eventId, Callback<T, U, V> handler)
	{
		Singleton<EventDispatcher>.Instance.Unregister<T, U, V>((int)eventId, handler);
	}

	/// <summary>
	/// The type arguments of Dispatch select the dispatcher overload; they correspond to the
	/// Callback type arguments used with Register.
	/// </summary>
	public static void Dispatch(GameEvent eventId)
	{
		Singleton<EventDispatcher>.Instance.Dispatch((int)eventId);
	}
	public static void Dispatch<T>(GameEvent eventId, T arg1)
	{
		Singleton<EventDispatcher>.Instance.Dispatch<T>((int)eventId, arg1);
	}
	public static void Dispatch<T, U>(GameEvent eventId, T arg1, U arg2)
	{
		Singleton<EventDispatcher>.Instance.Dispatch<T, U>((int)eventId, arg1, arg2);
	}
	public static void Dispatch<T, U, V>(GameEvent eventId, T arg1, U arg2, V arg3)
	{
		Singleton<EventDispatcher>.Instance.Dispatch<T, U, V>((int)eventId, arg1, arg2, arg3);
	}
}
