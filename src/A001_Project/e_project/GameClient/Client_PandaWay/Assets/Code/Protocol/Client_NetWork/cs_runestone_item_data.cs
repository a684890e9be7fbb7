/// <summary>
/// 符石包裹: m_kItem[i] is the runestone at bag index i (an equipment refers to it as m_u16RunestoneIndex = i + 1)
/// </summary>
public class cs_runestone_item_data
{
    public cs_runestone_item[] m_kItem = new cs_runestone_item[0];
    public int m_iItemNum;

    public void EnsureSize(int i32Size)
    {
        if (m_kItem.Length >= i32Size)
        {
            return;
        }
        cs_runestone_item[] items = new cs_runestone_item[i32Size];
        System.Array.Copy(m_kItem, items, m_kItem.Length);
        m_kItem = items;
    }

    /// <summary>
    /// 符石包裹下标 i 的符石的属性描述, 没有符石时为空
    /// </summary>
    public string GetAttrDesc(int i32Index)
    {
        if (i32Index < 0 || i32Index >= m_kItem.Length || m_kItem[i32Index] == null)
        {
            return string.Empty;
        }
        return m_kItem[i32Index].GetAttrDesc();
    }

    /// <summary>
    /// 有可镶嵌到这个部位的未镶嵌符石
    /// </summary>
    public bool RunestoneExsit(uint u32EquipType)
    {
        for (int i = 0; i < m_kItem.Length; ++i)
        {
            cs_runestone_item item = m_kItem[i];
            if (item != null && !item.m_bInlayed && item.m_i16InlayType == (short)u32EquipType)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 有可镶嵌到这个部位且星级够的未镶嵌符石
    /// </summary>
    public bool RunestoneCanBeInlayed(uint u32EquipType, int i32EquipStar)
    {
        for (int i = 0; i < m_kItem.Length; ++i)
        {
            cs_runestone_item item = m_kItem[i];
            if (item != null && !item.m_bInlayed && item.m_i16InlayType == (short)u32EquipType && item.m_i16NeedEquipStar <= i32EquipStar)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 有比已镶嵌的这块战力更高、能镶到同一部位的未镶嵌符石
    /// </summary>
    public bool MaxPowerRunestoneExsit(cs_runestone_item inlayed, int i32EquipStar)
    {
        if (inlayed == null)
        {
            return false;
        }
        for (int i = 0; i < m_kItem.Length; ++i)
        {
            cs_runestone_item item = m_kItem[i];
            if (item != null && !item.m_bInlayed && item.m_i16InlayType == inlayed.m_i16InlayType
                && item.m_i16NeedEquipStar <= i32EquipStar && item.m_uiCombatPower > inlayed.m_uiCombatPower)
            {
                return true;
            }
        }
        return false;
    }
}
