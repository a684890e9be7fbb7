using System.Collections.Generic;

/// <summary>
/// 一个关卡的剧情触发器 (关卡表的 story_trigger 指向一组)
/// </summary>
public class story_battle_trigger_group
{
    private List<story_battle_trigger_info> m_Triggers = new List<story_battle_trigger_info>();

    public void AddTrigger(story_battle_trigger_info info)
    {
        m_Triggers.Add(info);
    }

    public int GetCount()
    {
        return m_Triggers.Count;
    }

    public story_battle_trigger_info GetTriggerInfo(int index)
    {
        return m_Triggers[index];
    }
}
