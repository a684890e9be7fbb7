/// <summary>
/// 战斗场景输入模式
/// </summary>
public enum BATTLE_SCENE_INPUT_MODES
{
    /// <summary>
    /// 正常
    /// </summary>
    NORMAL,
    /// <summary>
    /// 当前所有按键均有效
    /// </summary>
    ALWAYS_ACCEPT,
    /// <summary>
    /// 当前所有按键均无效
    /// </summary>
    PREVENT_ACCEPT,
}
