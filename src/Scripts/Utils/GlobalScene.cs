/// <summary>
/// 切换场景: 先结束当前场景(m_FnEnd), 再加载下一个场景
/// </summary>
public static class GlobalScene
{
    /// <summary>
    /// 离开当前场景前调用的结束函数
    /// </summary>
    public static Callback m_FnEnd = null;

    public static void StartLoad(string levelName)
    {
        if (m_FnEnd != null)
        {
            m_FnEnd();
        }

        Game.NextLevelName = levelName;
        Game.LoadScene(levelName);
    }
}
