/// <summary>
/// Lists AI generation kinds: NONE at 0, COMMAND at 1, with END closing the range.
/// </summary>
public enum AI_GENERATE
{
    NONE = 0,
    COMMAND = 1,
    END
}
