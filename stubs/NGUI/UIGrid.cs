// Plain stand-in for NGUI: UIGrid, which lays its children out in rows or columns of fixed-size cells.
// Reposition really places the (active) children by cellWidth/cellHeight/maxPerLine, after sorting them
// as set; nothing else (no springs, no anchors).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update() { if (repositionNow) Reposition(); }

    /// <summary>The active children, which take a cell, sorted as the grid sorts them.</summary>
    List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf) list.Add(t);
        }
        if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        return list;
    }

    /// <summary>Puts the children in their cells: left to right, then down (or down, then right).</summary>
    public void Reposition()
    {
        repositionNow = false;
        int x = 0, y = 0;
        foreach (Transform t in GetChildList())
        {
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
            if (arrangement == Arrangement.Horizontal)
            {
                if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
            }
            else if (++y >= maxPerLine && maxPerLine > 0) { y = 0; ++x; }
        }
    }

    /// <summary>Makes the object a child of the grid and lays the grid out again.</summary>
    public void AddChild(Transform trans)
    {
        if (trans == null) return;
        trans.parent = transform;
        Reposition();
    }
}
