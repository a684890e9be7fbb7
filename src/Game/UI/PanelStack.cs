using System.Collections.Generic;

/// <summary>
/// 打开的面板栈(从底到顶), 由GameUI维护
/// </summary>
public class PanelStack
{
    static PanelStack mInstance = new PanelStack();

    List<GameUICache.NodeData> mNodes = new List<GameUICache.NodeData>();

    public static PanelStack Instance
    {
        get { return mInstance; }
    }

    /// <summary>
    /// 栈顶(当前显示)的面板, 没有打开的面板时为null
    /// </summary>
    public GameUICache.NodeData GetCurrentNode()
    {
        return mNodes.Count > 0 ? mNodes[mNodes.Count - 1] : null;
    }

    internal List<GameUICache.NodeData> Nodes
    {
        get { return mNodes; }
    }

    internal int IndexOf(string panelName)
    {
        for (int i = mNodes.Count - 1; i >= 0; i--)
        {
            if (mNodes[i].PanelName == panelName)
            {
                return i;
            }
        }
        return -1;
    }

    internal void Push(GameUICache.NodeData node)
    {
        mNodes.Add(node);
    }

    internal void RemoveAt(int index)
    {
        mNodes.RemoveAt(index);
    }

    internal void Clear()
    {
        mNodes.Clear();
    }
}
