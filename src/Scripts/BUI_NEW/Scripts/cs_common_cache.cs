using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 长列表的格子缓存: 只创建看得见的那一段(加上前后各一点)的列表项, 滚动时销毁移出这一段的, 创建移入的.
/// 用法: Init(格子数, 参数, 创建函数, 销毁函数) → Get(起始序号, 个数) → 每帧 Update/DragScrollUpdate/DragCameraUpdate → UnInit
/// </summary>
public class cs_common_cache
{
    /// <summary>创建第index项, 超出列表时返回null</summary>
    public delegate object FnCreateItem(object kObject, int iIndex);
    /// <summary>销毁一项</summary>
    public delegate void FnDestoryItem(object kObject, object kItem);

    int m_iCapacity;
    object m_kObject;
    FnCreateItem m_fnCreateItem;
    FnDestoryItem m_fnDestoryItem;
    Dictionary<int, object> m_kItems = new Dictionary<int, object>();   // 序号 → 已创建的项

    /// <param name="iCapacity">缓存的格子数</param>
    /// <param name="kObject">传给创建/销毁函数的参数</param>
    public void Init(int iCapacity, object kObject, FnCreateItem fnCreateItem, FnDestoryItem fnDestoryItem)
    {
        UnInit();
        m_iCapacity = iCapacity;
        m_kObject = kObject;
        m_fnCreateItem = fnCreateItem;
        m_fnDestoryItem = fnDestoryItem;
    }

    /// <summary>
    /// 让序号 [iStart, iStart + iCount) 的项存在: 销毁这一段之外的, 创建还没有的
    /// </summary>
    public void Get(int iStart, int iCount)
    {
        List<int> outside = new List<int>();
        foreach (int index in m_kItems.Keys)
        {
            if (index < iStart || index >= iStart + iCount)
            {
                outside.Add(index);
            }
        }
        for (int i = 0; i < outside.Count; i++)
        {
            Destroy(outside[i]);
        }

        for (int index = iStart; index < iStart + iCount; index++)
        {
            if (index < 0 || m_kItems.ContainsKey(index) || m_fnCreateItem == null)
            {
                continue;
            }
            object item = m_fnCreateItem(m_kObject, index);
            if (item != null)
            {
                m_kItems.Add(index, item);
            }
        }
    }

    /// <summary>
    /// 销毁所有的项
    /// </summary>
    public void UnInit()
    {
        List<int> all = new List<int>(m_kItems.Keys);
        for (int i = 0; i < all.Count; i++)
        {
            Destroy(all[i]);
        }
        m_kItems.Clear();
    }

    /// <summary>
    /// 滚动面板(UIScrollView)里的列表: 面板移动时更新缓存的一段.
    /// 纵向列表的项向下排(y = -序号 * 格高), 面板上移即向下滚; 横向列表的项向右排, 面板左移即向右滚.
    /// </summary>
    /// <param name="bVertical">纵向列表</param>
    /// <param name="iTotal">列表的项数</param>
    /// <param name="fPos">面板现在的位置(纵向y, 横向x)</param>
    /// <param name="fOffset">面板没滚动时的位置</param>
    /// <param name="fCellSize">一格的高(宽)</param>
    /// <param name="fViewSize">面板可见的高(宽)</param>
    /// <param name="iStart">缓存的起始序号, 更新时改变</param>
    public void Update(bool bVertical, int iTotal, float fPos, float fOffset, float fCellSize, float fViewSize, ref int iStart)
    {
        float fScrolled = bVertical ? fPos - fOffset : fOffset - fPos;
        Scroll(iTotal, fScrolled, fCellSize, fViewSize, ref iStart);
    }

    /// <summary>
    /// 滚动面板里的列表, 面板没滚动时在0处
    /// </summary>
    public void DragScrollUpdate(bool bVertical, int iTotal, float fPos, float fCellSize, float fViewSize, ref int iStart)
    {
        Update(bVertical, iTotal, fPos, 0f, fCellSize, fViewSize, ref iStart);
    }

    /// <summary>
    /// 拖动摄像机(UIDraggableCamera)看的列表: 摄像机移动时更新缓存的一段.
    /// 横向时摄像机右移即向右滚, 纵向时下移即向下滚.
    /// </summary>
    public void DragCameraUpdate(bool bVertical, int iTotal, float fPos, int iCellSize, float fViewSize, ref int iStart)
    {
        float fScrolled = bVertical ? -fPos : fPos;
        Scroll(iTotal, fScrolled, iCellSize, fViewSize, ref iStart);
    }

    // 缓存的一段以可见的格子为中心
    void Scroll(int iTotal, float fScrolled, float fCellSize, float fViewSize, ref int iStart)
    {
        if (fCellSize <= 0f || m_iCapacity <= 0)
        {
            return;
        }

        int iVisible = Mathf.CeilToInt(fViewSize / fCellSize);
        int iStartNew = Mathf.FloorToInt(fScrolled / fCellSize - (m_iCapacity - iVisible) / 2.0f);
        iStartNew = Mathf.Min(iStartNew, iTotal - m_iCapacity);
        iStartNew = Mathf.Max(iStartNew, 0);

        if (iStartNew != iStart)
        {
            iStart = iStartNew;
            Get(iStart, m_iCapacity);
        }
    }

    void Destroy(int index)
    {
        object item;
        if (!m_kItems.TryGetValue(index, out item))
        {
            return;
        }
        m_kItems.Remove(index);
        if (m_fnDestoryItem != null)
        {
            m_fnDestoryItem(m_kObject, item);
        }
    }
}
