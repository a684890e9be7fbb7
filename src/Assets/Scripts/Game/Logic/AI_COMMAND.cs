/// <summary>
/// AI命令：AI状态机（cAiState）与玩家输入生成、角色（js_ai_role）执行的命令
/// 顺序同角色状态 CHAR_STATE，坐骑命令在 HORSE 处，输入命令在后，END 表示没有命令
/// </summary>
public enum AI_COMMAND
{
    IDLE,
    WALK,
    WALKOUT,
    RUN,
    ATTACK,
    HITTED,
    ROLL,
    CHARGE,
    CAST_SKILL,
    CATCH,
    HORSE_IDLE,
    HORSE_RUN,
    HORSE_UP,
    HORSE_DOWN,
    HORSE_SKILL,
    DEAD,
    WEAK,
    WEAKOUT,
    BACKWALK,
    RUNAFTER,
    JUMPIN,
    JUMPOUT,
    INTO,
    SPECIALATTACK,
    VICTORY,
    VICTORY_IDLE,
    VICTORY_LEVELUP,
    VICTORY_OUT,
    ROB_FLAG,
    ROB_FLAG_END,
    FINGER_TAP,
    FINGER_SWIPE,
    FINGER_TAP_HORSE,
    FINGER_SWIPE_HORSE,
    END
}
