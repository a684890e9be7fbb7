using System.Collections.Generic;

/// <summary>
/// 一个关卡的战斗指引: 按顺序的若干步, 只在主线任务进度为 taskProgress 时进行
/// </summary>
public class cs_battle_guide
{
    public uint guideId;
    public int taskProgress;
    private List<cs_battle_guide_unit> m_Units = new List<cs_battle_guide_unit>();

    public void AddUnit(cs_battle_guide_unit unit)
    {
        m_Units.Add(unit);
    }

    public int GetUnitCount()
    {
        return m_Units.Count;
    }

    public cs_battle_guide_unit GetUnit(int index)
    {
        return m_Units[index];
    }
}
