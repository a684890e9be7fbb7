using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理: 按面板名打开/关闭面板(GamePanel), 打开的面板成栈, 新打开的盖住(隐藏)下面的, 关闭时露出下面的.
/// 面板的界面(prefab)按面板名从 UI/Panel/ 读取, 实例化在PanelRoot下.
/// 关闭的面板销毁(面板在OnDestroyPanel里清理它建的列表、模型和摄像机), 盖住的面板只隐藏.
/// 第一个面板打开时发 GameEvent.CoverSceneWhenOpenPanel, 最后一个面板关闭时发 GameEvent.Return2SceneWhenClosePanel.
/// </summary>
public static class GameUI
{
    const string PANEL_VIEW_PATH = "UI/Panel/";

    static Camera mUICamera;
    static Transform mPanelRoot;
    static Dictionary<string, GamePanel> mPanels = new Dictionary<string, GamePanel>();    // 已创建的面板(打开的和盖住的)

    public static Camera UICamera
    {
        get { return mUICamera; }
    }

    public static Transform PanelRoot
    {
        get { return mPanelRoot; }
    }

    /// <summary>
    /// 场景开始时调用
    /// </summary>
    /// <param name="uiCamera">界面摄像机</param>
    /// <param name="panelRoot">面板的父节点</param>
    /// <param name="memoryUseThreshold">内存使用阈值(KB); 关闭的面板都销毁, 不缓存, 故不用</param>
    public static void Init(Camera uiCamera, Transform panelRoot, int memoryUseThreshold)
    {
        mUICamera = uiCamera;
        mPanelRoot = panelRoot;

        // 上个场景的面板已随场景销毁
        mPanels.Clear();
        PanelStack.Instance.Clear();
    }

    #region 打开
    public static GamePanel OpenPanel(string panelName)
    {
        return Open(panelName, null);
    }

    public static GamePanel OpenPanel<T>(string panelName, T arg1)
    {
        return Open(panelName, (panel) => { panel.DispatchOpenPanel<T>(arg1); });
    }

    public static GamePanel OpenPanel<T, U>(string panelName, T arg1, U arg2)
    {
        return Open(panelName, (panel) => { panel.DispatchOpenPanel<T, U>(arg1, arg2); });
    }

    public static GamePanel OpenPanel<T, U, V>(string panelName, T arg1, U arg2, V arg3)
    {
        return Open(panelName, (panel) => { panel.DispatchOpenPanel<T, U, V>(arg1, arg2, arg3); });
    }

    public static GamePanel OpenPanel<T, U, V, W>(string panelName, T arg1, U arg2, V arg3, W arg4)
    {
        return Open(panelName, (panel) => { panel.DispatchOpenPanel<T, U, V, W>(arg1, arg2, arg3, arg4); });
    }

    /// <summary>
    /// 按顺序(从底到顶)重新打开记下的面板栈
    /// </summary>
    public static void OpenPanelStacks(List<GameUICache.NodeData> nodes)
    {
        if (nodes == null)
        {
            return;
        }

        for (int i = 0; i < nodes.Count; i++)
        {
            Open(nodes[i].PanelName, nodes[i].OpenArgs);
        }
    }

    static GamePanel Open(string panelName, Callback<GamePanel> openArgs)
    {
        if (string.IsNullOrEmpty(panelName))
        {
            return null;
        }

        GamePanel panel = GetOrCreatePanel(panelName);
        if (panel == null)
        {
            return null;
        }

        PanelStack stack = PanelStack.Instance;
        bool coverScene = stack.Nodes.Count == 0;

        // 已在栈里的面板移到栈顶
        int index = stack.IndexOf(panelName);
        if (index >= 0)
        {
            stack.RemoveAt(index);
        }
        panel.HidePanel();

        GameUICache.NodeData top = stack.GetCurrentNode();
        if (top != null)
        {
            GamePanel covered = FindPanel(top.PanelName);
            if (covered != null)
            {
                covered.HidePanel();
            }
        }

        stack.Push(new GameUICache.NodeData(panelName, openArgs));

        if (coverScene)
        {
            EventWrapper.Dispatch<string>(GameEvent.CoverSceneWhenOpenPanel, panelName);
        }

        // 打开参数在显示前发给面板
        if (openArgs != null)
        {
            openArgs(panel);
        }
        panel.ShowPanel();

        return panel;
    }

    static GamePanel GetOrCreatePanel(string panelName)
    {
        GamePanel panel = FindPanel(panelName);
        if (panel != null)
        {
            return panel;
        }

        UnityEngine.Object view = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, PANEL_VIEW_PATH, panelName);
        if (view == null)
        {
            Debug.LogError("GameUI: no panel " + panelName + " (no view)");
            return null;
        }

        GameObject obj = UnityEngine.Object.Instantiate(view) as GameObject;
        if (obj == null)
        {
            Debug.LogError("GameUI: view of panel " + panelName + " is no GameObject");
            return null;
        }
        panel = obj.GetComponent<GamePanel>();
        if (panel == null)
        {
            Debug.LogError("GameUI: no panel " + panelName + " (its view has no GamePanel)");
            UnityEngine.Object.Destroy(obj);
            return null;
        }

        obj.name = panelName;
        obj.transform.parent = mPanelRoot;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        mPanels[panelName] = panel;
        panel.CreatePanel(panelName);
        return panel;
    }

    static GamePanel FindPanel(string panelName)
    {
        GamePanel panel;
        if (mPanels.TryGetValue(panelName, out panel))
        {
            if (panel != null)
            {
                return panel;
            }
            mPanels.Remove(panelName);
        }
        return null;
    }
    #endregion

    #region 关闭
    /// <summary>
    /// 关闭栈顶的面板, 露出下面的面板
    /// </summary>
    public static void CloseCurrent()
    {
        GameUICache.NodeData top = PanelStack.Instance.GetCurrentNode();
        if (top != null)
        {
            ClosePanel(top.PanelName);
        }
    }

    /// <summary>
    /// 关闭指定的面板
    /// </summary>
    public static void ClosePanel(string panelName)
    {
        PanelStack stack = PanelStack.Instance;
        int index = stack.IndexOf(panelName);
        if (index < 0)
        {
            return;
        }

        bool isTop = index == stack.Nodes.Count - 1;
        stack.RemoveAt(index);
        Release(panelName);

        if (!isTop)
        {
            return;
        }

        GameUICache.NodeData top = stack.GetCurrentNode();
        if (top == null)
        {
            EventWrapper.Dispatch<string>(GameEvent.Return2SceneWhenClosePanel, panelName);
            return;
        }

        GamePanel uncovered = FindPanel(top.PanelName);
        if (uncovered != null)
        {
            uncovered.ShowPanel();
        }
    }

    /// <summary>
    /// 关闭所有面板
    /// </summary>
    public static void CloseAll()
    {
        PanelStack stack = PanelStack.Instance;
        GameUICache.NodeData top = stack.GetCurrentNode();
        if (top == null)
        {
            return;
        }

        List<GameUICache.NodeData> nodes = new List<GameUICache.NodeData>(stack.Nodes);
        stack.Clear();
        for (int i = nodes.Count - 1; i >= 0; i--)
        {
            Release(nodes[i].PanelName);
        }

        EventWrapper.Dispatch<string>(GameEvent.Return2SceneWhenClosePanel, top.PanelName);
    }

    // 隐藏并销毁关闭的面板
    static void Release(string panelName)
    {
        GamePanel panel = FindPanel(panelName);
        if (panel == null)
        {
            return;
        }

        panel.HidePanel();
        mPanels.Remove(panelName);
        GameUITool.Destroy(panel.gameObject);
    }
    #endregion

    /// <summary>
    /// 面板销毁时(GamePanel.OnDestroy)去掉对它的记录
    /// </summary>
    internal static void OnPanelDestroyed(GamePanel panel)
    {
        GamePanel known;
        if (mPanels.TryGetValue(panel.PanelName, out known) && ReferenceEquals(known, panel))
        {
            mPanels.Remove(panel.PanelName);
            PanelStack stack = PanelStack.Instance;
            int index = stack.IndexOf(panel.PanelName);
            if (index >= 0)
            {
                stack.RemoveAt(index);
            }
        }
    }
}
