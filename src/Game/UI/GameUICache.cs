using System.Collections.Generic;

/// <summary>
/// 面板节点: 面板名和打开参数, 以便之后按同样的参数重新打开(GameUI.OpenPanelStacks)
/// 用法: Singleton&lt;GameUICache&gt;.Instance.GetNodeQueue(面板名) 取出当前面板栈(PanelStack)里的节点
/// </summary>
public class GameUICache
{
    public class NodeData
    {
        public string PanelName;
        internal Callback<GamePanel> OpenArgs;     // 把打开参数再发给面板, 无参数时为null

        internal NodeData(string panelName, Callback<GamePanel> openArgs)
        {
            PanelName = panelName;
            OpenArgs = openArgs;
        }
    }

    /// <summary>
    /// 按打开顺序取出面板栈里名字在panelNames中的节点
    /// </summary>
    public List<NodeData> GetNodeQueue(HashSet<string> panelNames)
    {
        List<NodeData> queue = new List<NodeData>();
        List<NodeData> nodes = PanelStack.Instance.Nodes;
        for (int i = 0; i < nodes.Count; i++)
        {
            if (panelNames.Contains(nodes[i].PanelName))
            {
                queue.Add(nodes[i]);
            }
        }
        return queue;
    }
}
