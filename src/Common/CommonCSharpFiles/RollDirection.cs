/// <summary>
/// Scroll directions numbered 1 to 4, with None set to 0.
/// </summary>
public enum RollDirection
{
	None = 0,
    TopToBottom = 1,
	BottomToTop = 2,
	LeftToRight = 3,
	RightToLeft = 4
};
