using System;
using System.Collections.Generic;

/// <summary>
/// 记录一个对象注册到全局事件分发(EventDispatcher)的处理函数, 以便按事件号或全部注销
/// </summary>
public class EventRegister
{
    List<KeyValuePair<int, Delegate>> m_kRegistered = new List<KeyValuePair<int, Delegate>>();

    public void Register(int eventId, Callback handler)
    {
        Singleton<EventDispatcher>.Instance.Register(eventId, handler);
        m_kRegistered.Add(new KeyValuePair<int, Delegate>(eventId, handler));
    }

    public void Register<T>(int eventId, Callback<T> handler)
    {
        Singleton<EventDispatcher>.Instance.Register<T>(eventId, handler);
        m_kRegistered.Add(new KeyValuePair<int, Delegate>(eventId, handler));
    }

    public void Register<T, U>(int eventId, Callback<T, U> handler)
    {
        Singleton<EventDispatcher>.Instance.Register<T, U>(eventId, handler);
        m_kRegistered.Add(new KeyValuePair<int, Delegate>(eventId, handler));
    }

    public void Register<T, U, V>(int eventId, Callback<T, U, V> handler)
    {
        Singleton<EventDispatcher>.Instance.Register<T, U, V>(eventId, handler);
        m_kRegistered.Add(new KeyValuePair<int, Delegate>(eventId, handler));
    }

    public void Register<T, U, V, W>(int eventId, Callback<T, U, V, W> handler)
    {
        Singleton<EventDispatcher>.Instance.Register<T, U, V, W>(eventId, handler);
        m_kRegistered.Add(new KeyValuePair<int, Delegate>(eventId, handler));
    }

    /// <summary>
    /// 注销本对象在该事件上注册的所有处理函数
    /// </summary>
    public void Unregister(int eventId)
    {
        for (int i = m_kRegistered.Count - 1; i >= 0; i--)
        {
            if (m_kRegistered[i].Key == eventId)
            {
                Remove(m_kRegistered[i]);
                m_kRegistered.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 注销本对象注册的所有处理函数
    /// </summary>
    public void UnregisterAll()
    {
        for (int i = m_kRegistered.Count - 1; i >= 0; i--)
        {
            Remove(m_kRegistered[i]);
        }
        m_kRegistered.Clear();
    }

    static void Remove(KeyValuePair<int, Delegate> entry)
    {
        Singleton<EventDispatcher>.Instance.RemoveHandler(entry.Key, entry.Value);
    }
}
