/// <summary>
/// Two phases of being hit: IN at 0, then AFTER at 1.
/// </summary>
public enum CHAR_HITTED_STATE
{
    IN = 0,
    AFTER = 1
}
