/// <summary>
/// 音频状态枚举
/// </summary>
public enum AudioState
{
    NIL = 0,
    /// <summary>
    /// ONLY_BGM is 4, after CLOSE_ALL, so the numbers do not grow with how much audio plays.
    /// </summary>
    OPEN_ALL = 1,
    ONLY_EFFECT = 2,
    CLOSE_ALL = 3,
    ONLY_BGM = 4
}
