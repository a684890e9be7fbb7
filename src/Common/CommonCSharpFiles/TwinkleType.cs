/// <summary>
/// NONE is 0, SEQUENCE 1 and RANDOM 2; END, at 3, follows the last real mode.
/// </summary>
public enum TwinkleType
{
	NONE = 0,
	SEQUENCE,
	RANDOM,
	END
};
