using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全局事件分发: 事件号 → 处理函数(Callback, Callback&lt;T&gt; ...)
/// 用法: Singleton&lt;EventDispatcher&gt;.Instance
/// </summary>
public class EventDispatcher
{
    Dictionary<int, List<Delegate>> m_kHandlers = new Dictionary<int, List<Delegate>>();

    /// <summary>
    /// 初始化, capacity为预留的事件数
    /// </summary>
    public void Initialize(int capacity)
    {
        m_kHandlers = new Dictionary<int, List<Delegate>>(capacity);
    }

    /// <summary>
    /// 场景结束时清除所有处理函数
    /// </summary>
    public void Cleanup()
    {
        m_kHandlers.Clear();
    }

    //register
    public void Register(int eventId, Callback handler)
    {
        Add(eventId, handler);
    }

    public void Register<T>(int eventId, Callback<T> handler)
    {
        Add(eventId, handler);
    }

    public void Register<T, U>(int eventId, Callback<T, U> handler)
    {
        Add(eventId, handler);
    }

    public void Register<T, U, V>(int eventId, Callback<T, U, V> handler)
    {
        Add(eventId, handler);
    }

    public void Register<T, U, V, W>(int eventId, Callback<T, U, V, W> handler)
    {
        Add(eventId, handler);
    }

    //unregister
    public void Unregister(int eventId, Callback handler)
    {
        RemoveHandler(eventId, handler);
    }

    public void Unregister<T>(int eventId, Callback<T> handler)
    {
        RemoveHandler(eventId, handler);
    }

    public void Unregister<T, U>(int eventId, Callback<T, U> handler)
    {
        RemoveHandler(eventId, handler);
    }

    public void Unregister<T, U, V>(int eventId, Callback<T, U, V> handler)
    {
        RemoveHandler(eventId, handler);
    }

    //dispatch
    public void Dispatch(int eventId)
    {
        foreach (Delegate d in Handlers(eventId))
        {
            Callback handler = d as Callback;
            if (handler != null)
            {
                handler();
            }
            else
            {
                Mismatch(eventId, d);
            }
        }
    }

    public void Dispatch<T>(int eventId, T arg1)
    {
        foreach (Delegate d in Handlers(eventId))
        {
            Callback<T> handler = d as Callback<T>;
            if (handler != null)
            {
                handler(arg1);
            }
            else
            {
                Mismatch(eventId, d);
            }
        }
    }

    public void Dispatch<T, U>(int eventId, T arg1, U arg2)
    {
        foreach (Delegate d in Handlers(eventId))
        {
            Callback<T, U> handler = d as Callback<T, U>;
            if (handler != null)
            {
                handler(arg1, arg2);
            }
            else
            {
                Mismatch(eventId, d);
            }
        }
    }

    public void Dispatch<T, U, V>(int eventId, T arg1, U arg2, V arg3)
    {
        foreach (Delegate d in Handlers(eventId))
        {
            Callback<T, U, V> handler = d as Callback<T, U, V>;
            if (handler != null)
            {
                handler(arg1, arg2, arg3);
            }
            else
            {
                Mismatch(eventId, d);
            }
        }
    }

    void Add(int eventId, Delegate handler)
    {
        if (handler == null)
        {
            return;
        }

        List<Delegate> list;
        if (!m_kHandlers.TryGetValue(eventId, out list))
        {
            list = new List<Delegate>();
            m_kHandlers.Add(eventId, list);
        }
        list.Add(handler);
    }

    internal void RemoveHandler(int eventId, Delegate handler)
    {
        List<Delegate> list;
        if (handler == null || !m_kHandlers.TryGetValue(eventId, out list))
        {
            return;
        }

        int index = list.LastIndexOf(handler);
        if (index >= 0)
        {
            list.RemoveAt(index);
        }
        if (list.Count == 0)
        {
            m_kHandlers.Remove(eventId);
        }
    }

    // 处理函数里可能注册/注销事件, 所以分发的是一份拷贝
    Delegate[] Handlers(int eventId)
    {
        List<Delegate> list;
        if (!m_kHandlers.TryGetValue(eventId, out list))
        {
            return new Delegate[0];
        }
        return list.ToArray();
    }

    void Mismatch(int eventId, Delegate handler)
    {
        Debug.LogError("EventDispatcher: event " + (GameEvent)eventId + " dispatched with other arguments than its handler " + handler.GetType() + " takes");
    }
}
