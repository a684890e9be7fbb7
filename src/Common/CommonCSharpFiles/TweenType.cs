/// <summary>
/// Tween kinds: None is 0, then Position 1, Rotation 2, Scale 3 and Alpha 4.
/// </summary>
public enum TweenType
{
	None = 0,
	Position,
	Rotation,
	Scale,
	Alpha
}
