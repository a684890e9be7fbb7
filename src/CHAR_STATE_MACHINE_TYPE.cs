/// <summary>
/// Numbers state machine kinds 0 to 7; unlike AI_ID, it gives elite monsters their own value.
/// </summary>
public enum CHAR_STATE_MACHINE_TYPE
{
    MONSTER       = 0,
    MONSTER_ELITE = 1,
    MONSTER_BOSS  = 2,
    MONSTER_GOD   = 3,
    ROLE          = 4,
    ROLE_FRIEND   = 5,
    ROLE_ARENA    = 6,
    CHEST         = 7,
    END = 8
}
