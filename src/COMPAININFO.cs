/// <summary>
/// Two members, btReturn at 1 and btFight at 2; no member is 0.
/// </summary>
public enum COMPAININFO {
    btReturn = 1,
    btFight = 2
}
