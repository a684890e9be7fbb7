/// <summary>
/// ONE_DRAW is 0 and TEN_DRAW is 1, so TOTAL, at 2, equals the number of draw kinds.
/// </summary>
public enum RunestoneLotteryType
{
	ONE_DRAW = 0,
	TEN_DRAW,
	TOTAL
};
