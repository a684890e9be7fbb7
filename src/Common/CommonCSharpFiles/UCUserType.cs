public enum UCUserType
{
	/// <summary>
	/// The names and values are identical to QihooUserType, member for member.
	/// </summary>
	AccountTypeGuest = 0,
	AccountTypeGame321 = 1,
	AccountTypeFacebook = 2,
}
