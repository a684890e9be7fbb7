using System.Collections.Generic;

/// <summary>
/// 跑马灯: the full-server notices (cs_system_screen_notify) waiting to be shown, oldest first
/// </summary>
public class MarqueeDataManager
{
    public const int MAX_NOTICE_NUM = 20;

    private Queue<cs_system_screen_notify> m_kNotices = new Queue<cs_system_screen_notify>();

    public void PushBack(cs_system_screen_notify notice)
    {
        if (notice == null)
        {
            return;
        }
        if (m_kNotices.Count >= MAX_NOTICE_NUM)
        {
            m_kNotices.Dequeue();
        }
        m_kNotices.Enqueue(notice);
    }
}
