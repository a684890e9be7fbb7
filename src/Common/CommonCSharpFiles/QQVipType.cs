/// <summary>
/// Five membership states, numbered 0 to 4, with an active and an expired form of both Normal and
/// Super.
/// </summary>
public enum QQVipType
{
	None = 0,
	Normal = 1,
	Super = 2,
	NormalExpired = 3,
	SuperExpired = 4,
}
