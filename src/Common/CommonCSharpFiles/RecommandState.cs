/// <summary>
/// NONE is 0, and the three recommendation states follow implicitly as 1, 2 and 3.
/// </summary>
public enum RecommandState
{
    NONE = 0,
    RECOMMAND_NO_CHARGE,
    RECOMMAND_ALWAYS,
    RECOMMAND_MONTH_CARD,
};
