using System.Collections.Generic;

/// <summary>
/// 时装: the fashion package (cs_packet_package_fashion) and what the panels ask of it.
/// m_iState: ZM_PACKAGE_FASHION_STATE.FASHION_GET = owned, FASHION_NOGET_* = not owned, positive = owned until that time.
/// </summary>
public class cs_fashion_data
{
    public uint m_u32FashionID;                 //穿着的时装
    public int[] m_pEssenceNum = new int[0];    //时装精华
    public cs_package_fashion_base[] m_pcsPackageFashionBase = new cs_package_fashion_base[0];
    public int m_i32TotalLucky;                 //已获得时装的好运之和

    public void Update(cs_packet_package_fashion data)
    {
        m_u32FashionID = data.m_u32FashionID;
        m_pEssenceNum = data.m_pEssenceNum ?? new int[0];
        m_pcsPackageFashionBase = data.m_pcsPackageFashionBase ?? new cs_package_fashion_base[0];
        m_i32TotalLucky = 0;
        for (int i = 0; i < m_pcsPackageFashionBase.Length; ++i)
        {
            if (IsObtained(m_pcsPackageFashionBase[i]))
            {
                m_i32TotalLucky += m_pcsPackageFashionBase[i].m_i32Lucky;
            }
        }
    }

    private static bool IsObtained(cs_package_fashion_base fashion)
    {
        return fashion != null && (fashion.m_iState == ZM_PACKAGE_FASHION_STATE.FASHION_GET || fashion.m_iState > 0);
    }

    public cs_package_fashion_base GetFashion(uint u32FashionID)
    {
        for (int i = 0; i < m_pcsPackageFashionBase.Length; ++i)
        {
            if (m_pcsPackageFashionBase[i] != null && m_pcsPackageFashionBase[i].m_u32ID == u32FashionID)
            {
                return m_pcsPackageFashionBase[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 时装列表顺序: 按面板顺序(m_u32PanelId), 再按包裹顺序
    /// </summary>
    public List<ListSortObject> FashionSort()
    {
        List<ListSortObject> list = new List<ListSortObject>();
        for (int i = 0; i < m_pcsPackageFashionBase.Length; ++i)
        {
            if (m_pcsPackageFashionBase[i] == null)
            {
                continue;
            }
            ListSortObject sort = new ListSortObject();
            sort.sortFirst = (int)m_pcsPackageFashionBase[i].m_u32PanelId;
            sort.sortSecond = m_pcsPackageFashionBase[i].m_i32Index;
            sort.positionIndex = i;
            list.Add(sort);
        }
        return ListSortObject.Sort(list);
    }

    /// <summary>
    /// 排序后第一件未获得时装的序号(从1开始), 都已获得时为0
    /// </summary>
    public int GetFirstFishionNoObtainState(List<ListSortObject> sortList)
    {
        for (int i = 0; i < sortList.Count; ++i)
        {
            if (!IsObtained(m_pcsPackageFashionBase[sortList[i].positionIndex]))
            {
                return i + 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// 有时装任务链已完成, 可以领取时装
    /// </summary>
    public bool CheckGetFashionState()
    {
        return TaskSubmitable(Game.PlayerData.m_Fashion1TaskArray)
            || TaskSubmitable(Game.PlayerData.m_Fashion2TaskArray)
            || TaskSubmitable(Game.PlayerData.m_Fashion3TaskArray);
    }

    private static bool TaskSubmitable(System.Collections.ArrayList tasks)
    {
        for (int i = 0; tasks != null && i < tasks.Count; ++i)
        {
            cs_task_base task = tasks[i] as cs_task_base;
            if (task != null && task.m_i32State == ZM_TASK_STATE.SUBMIT)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 有已获得的时装可以领取时装技能
    /// </summary>
    public bool CheckFashionSpellState()
    {
        for (int i = 0; i < m_pcsPackageFashionBase.Length; ++i)
        {
            if (IsObtained(m_pcsPackageFashionBase[i]) && m_pcsPackageFashionBase[i].m_i32SkillEnableGet != 0)
            {
                return true;
            }
        }
        return false;
    }
}
