/// <summary>
/// Orders an attack's phases as before, in and after, valued 0 to 2.
/// </summary>
public enum CHAR_ATTACK_STATE
{
    BEFORE = 0,
    IN     = 1,
    AFTER  = 2
}
