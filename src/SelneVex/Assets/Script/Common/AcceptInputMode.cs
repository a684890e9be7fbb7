/// <summary>
/// 战斗场景接受输入的方式（csSceneControl.m_acceptInputMode 的取值）
/// </summary>
public static class AcceptInputMode
{
    public const int Normal = 0;    // 正常：点在界面上的操作不作用于场景
    public const int Tutorial = 1;  // 新手引导：点在界面上也作用于场景
    public const int Story = 2;     // 剧情：不接受输入
}
