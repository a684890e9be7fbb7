/// <summary>
/// Numbers mounted character states 0 to 5, with END explicitly set to 6.
/// </summary>
public enum CHAR_HORSE_STATE
{
    IDLE        = 0,
    RUN         = 1,  
    ATTACK      = 2,
    MOUNT       = 3,
    DISMOUNT    = 4,
    SKILL       = 5,
    END         = 6
}
