using System.Collections.Generic;

/// <summary>
/// 本场战斗还未触发的剧情触发器; 每个触发器只触发一次
/// </summary>
public class StoryBattleTriggerMgr
{
    private List<story_battle_trigger_info> m_Triggers = new List<story_battle_trigger_info>();

    public void AddTrigger(story_battle_trigger_info info)
    {
        m_Triggers.Add(info);
    }

    // 取出该时机的触发器, 没有时返回 null
    public story_battle_trigger_info RetrieveTrigger(STORY_BATTLE_TRIGGER_TYPES type)
    {
        for (int i = 0; i < m_Triggers.Count; ++i)
        {
            if (m_Triggers[i].battlePhase != (int)type)
            {
                continue;
            }
            story_battle_trigger_info info = m_Triggers[i];
            m_Triggers.RemoveAt(i);
            return info;
        }
        return null;
    }
}
