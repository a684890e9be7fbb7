using System.Collections;

/// <summary>
/// 魔神/公会女神: the gods the player found or was invited to, keyed by (m_u16DemonGodType, m_i32Index)
/// </summary>
public class cs_god_level_panel
{
    public ArrayList m_GodLevelBaseArray = new ArrayList();
    public bool m_blSelfGodLevel;               //刚刚自己发现了魔神(魔神降临)
    private cs_god_level_base m_SelfGodLevelBase;

    public cs_god_level_base GetSelfGodLevelBase()
    {
        return m_SelfGodLevelBase;
    }

    private int IndexOf(cs_god_level_base godLevel)
    {
        for (int i = 0; i < m_GodLevelBaseArray.Count; ++i)
        {
            cs_god_level_base item = m_GodLevelBaseArray[i] as cs_god_level_base;
            if (item.m_u16DemonGodType == godLevel.m_u16DemonGodType && item.m_i32Index == godLevel.m_i32Index)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 开始时间为0表示这个魔神已消失
    /// </summary>
    public void Update(cs_god_level_base godLevel, string szSelfName)
    {
        int i32Index = IndexOf(godLevel);
        if (godLevel.m_u32StartTime == 0)
        {
            if (i32Index >= 0)
            {
                m_GodLevelBaseArray.RemoveAt(i32Index);
            }
            return;
        }
        if (i32Index >= 0)
        {
            m_GodLevelBaseArray[i32Index] = godLevel;
        }
        else
        {
            m_GodLevelBaseArray.Add(godLevel);
            if (godLevel.m_szFinder == szSelfName)
            {
                m_blSelfGodLevel = true;
                m_SelfGodLevelBase = godLevel;
            }
        }
        if (m_SelfGodLevelBase != null && m_SelfGodLevelBase.m_u16DemonGodType == godLevel.m_u16DemonGodType && m_SelfGodLevelBase.m_i32Index == godLevel.m_i32Index)
        {
            m_SelfGodLevelBase = godLevel;
        }
    }

    public void RemoveGoddess()
    {
        for (int i = m_GodLevelBaseArray.Count - 1; i >= 0; --i)
        {
            if ((m_GodLevelBaseArray[i] as cs_god_level_base).m_u16DemonGodType == 0)
            {
                m_GodLevelBaseArray.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 玩家对这个魔神能做的操作
    /// </summary>
    public static DemonGodOperateType GetOperateType(cs_god_level_base godLevel, string szSelfName, uint u32Utc)
    {
        if (godLevel.m_i32CurrHp <= 0)
        {
            if (godLevel.m_blReward == 0 && u32Utc < godLevel.m_u32GetRewardTime)
            {
                return DemonGodOperateType.GetReward;
            }
            return DemonGodOperateType.Detail;
        }
        if (u32Utc >= godLevel.m_u32EndTime)
        {
            return DemonGodOperateType.Detail;
        }
        if (godLevel.m_szFinder != szSelfName)
        {
            return godLevel.m_i32Damage > 0 ? DemonGodOperateType.FightAgain : DemonGodOperateType.HaveBeenInvite;
        }
        if (godLevel.m_blInvitedFriend == 0)
        {
            return DemonGodOperateType.InviteFight;
        }
        return godLevel.m_i32Damage > 0 ? DemonGodOperateType.FightAgain : DemonGodOperateType.Fight;
    }

    /// <summary>
    /// 有奖励可领或有人等着去打
    /// </summary>
    public bool OperateAlert(cs_god_level_base godLevel, string szSelfName, uint u32Utc)
    {
        DemonGodOperateType eType = GetOperateType(godLevel, szSelfName, u32Utc);
        return eType == DemonGodOperateType.GetReward || eType == DemonGodOperateType.InviteFight
            || eType == DemonGodOperateType.Fight || eType == DemonGodOperateType.HaveBeenInvite;
    }

    /// <summary>
    /// 魔神(m_u16DemonGodType != 0)或女神列表, 按可做的操作排序(领奖在前), 同操作按结束时间
    /// </summary>
    public ArrayList GetSortedList(bool blDemonGod, string szSelfName, uint u32Utc)
    {
        ArrayList list = new ArrayList();
        for (int i = 0; i < m_GodLevelBaseArray.Count; ++i)
        {
            cs_god_level_base item = m_GodLevelBaseArray[i] as cs_god_level_base;
            if ((item.m_u16DemonGodType != 0) == blDemonGod)
            {
                item.m_operateType = GetOperateType(item, szSelfName, u32Utc);
                list.Add(item);
            }
        }
        list.Sort(new GodLevelComparer());
        return list;
    }

    private class GodLevelComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            cs_god_level_base a = x as cs_god_level_base;
            cs_god_level_base b = y as cs_god_level_base;
            if (a.m_operateType != b.m_operateType)
            {
                return ((int)a.m_operateType).CompareTo((int)b.m_operateType);
            }
            return a.m_u32EndTime.CompareTo(b.m_u32EndTime);
        }
    }
}
