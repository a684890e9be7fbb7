using System.Collections.Generic;

/// <summary>
/// 列表排序项: a list entry (positionIndex into the data array) with up to three sort keys, ascending.
/// </summary>
public class ListSortObject
{
    public int sortFirst;
    public int sortSecond;
    public int sortThird;
    public int positionIndex;
    public bool m_bState;

    /// <summary>
    /// 按 sortFirst, sortSecond, sortThird 升序排列, 相同时保持原顺序
    /// </summary>
    public static List<ListSortObject> Sort(List<ListSortObject> list)
    {
        List<ListSortObject> sorted = new List<ListSortObject>(list);
        List<ListSortObject> order = new List<ListSortObject>(list);
        sorted.Sort(delegate (ListSortObject a, ListSortObject b)
        {
            if (a.sortFirst != b.sortFirst)
                return a.sortFirst.CompareTo(b.sortFirst);
            if (a.sortSecond != b.sortSecond)
                return a.sortSecond.CompareTo(b.sortSecond);
            if (a.sortThird != b.sortThird)
                return a.sortThird.CompareTo(b.sortThird);
            return order.IndexOf(a).CompareTo(order.IndexOf(b));
        });
        return sorted;
    }
}
