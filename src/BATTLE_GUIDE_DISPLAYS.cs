/// <summary>
/// 战斗中新手引导的展现方式
/// </summary>
public enum BATTLE_GUIDE_DISPLAYS
{
    /// <summary>
    /// 通用形
    /// </summary>
    GENERIC =
        (1 << 0),
    /// <summary>
    /// 绑定在物体上
    /// </summary>
    ON_OBJECT =
        (1 << 1),
}
