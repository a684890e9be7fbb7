using System.Collections.Generic;

/// <summary>
/// 其他线程(下载, http)的回调排队, 由主线程(cs_start.Update)统一执行
/// 用法: Singleton&lt;ThreadEventDispatcher&gt;.Instance
/// </summary>
public class ThreadEventDispatcher
{
    readonly object m_kLock = new object();
    List<Callback> m_kEvents = new List<Callback>();

    /// <summary>
    /// 任意线程: 加入一个待主线程执行的回调
    /// </summary>
    public void AddEvent(Callback handler)
    {
        if (handler == null)
        {
            return;
        }

        lock (m_kLock)
        {
            m_kEvents.Add(handler);
        }
    }

    /// <summary>
    /// 主线程: 执行排队的所有回调
    /// </summary>
    public void DispatchAll()
    {
        List<Callback> events;
        lock (m_kLock)
        {
            if (m_kEvents.Count == 0)
            {
                return;
            }
            events = m_kEvents;
            m_kEvents = new List<Callback>();
        }

        for (int i = 0; i < events.Count; i++)
        {
            events[i]();
        }
    }

    /// <summary>
    /// 丢弃还没执行的回调
    /// </summary>
    public void Clear()
    {
        lock (m_kLock)
        {
            m_kEvents.Clear();
        }
    }
}
