using System.Collections.Generic;

/// <summary>
/// 界面跳转等需要跨场景保存的界面数据
/// </summary>
public class ViewData
{
    List<GameUICache.NodeData> mFunctionJumplist;
    string mJumplistTargetPanel;

    /// <summary>
    /// 探索记录的个数
    /// </summary>
    public int AreaSearchHistoryCount
    {
        get { return 10; }
    }

    /// <summary>
    /// 断线重连后要进入的场景
    /// </summary>
    public string ReconnectLevelName;

    /// <summary>
    /// 服务器列表(登录场景下载, 选服时用)
    /// </summary>
    public GameZoneDetail GameZoneDetail;

    /// <summary>
    /// 功能跳转前打开的面板栈, 跳转的功能结束后重新打开
    /// </summary>
    public List<GameUICache.NodeData> FunctionJumplist
    {
        get { return mFunctionJumplist; }
    }

    /// <summary>
    /// 跳转到的面板, 它关闭时重新打开跳转前的面板栈
    /// </summary>
    public string JumplistTargetPanel
    {
        get { return mJumplistTargetPanel; }
    }

    public bool IsInJumplist
    {
        get { return mFunctionJumplist != null && mFunctionJumplist.Count > 0; }
    }

    public void SetFunctionJumplist(List<GameUICache.NodeData> jumplist, string targetPanel)
    {
        mFunctionJumplist = jumplist;
        mJumplistTargetPanel = targetPanel;
    }

    public void ClearFunctionJumplist()
    {
        mFunctionJumplist = null;
        mJumplistTargetPanel = null;
    }
}
