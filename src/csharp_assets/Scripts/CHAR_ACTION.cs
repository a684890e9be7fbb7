/// <summary>
/// 角色动作：cCharacter.CharGetAnimationString(iState, iSubState) 的动作序号（即其动作名表的下标）
/// </summary>
public enum CHAR_ACTION
{
    IDLE            = 0,    // "idle"
    ROLL            = 5,    // "gun"
    CHARGE          = 6,    // "qinna-f"
    HORSE           = 9,    // 坐骑动作，子序号见坐骑动作表
    WEAK            = 11,   // "weak"
    WEAKOUT         = 12,   // "weakout"
    RUN_AFTER       = 14,   // "run_after"
    JUMPIN          = 15,   // "tiao"
    INTO            = 17,   // 入场
    WIN             = 19,   // "win"
    VICTORY_LEVELUP = 21,   // "win_up"
}
