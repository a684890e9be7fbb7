/// <summary>
/// Account kinds numbered 0 to 3, laid out like TaiwanUserType except for the name at value 1.
/// </summary>
public enum VietnameseUserType
{
	AccountTypeGuest = 0,
	AccountTypeVietnamese = 1,
	AccountTypeFacebook = 2,
	AccountTypeGoogle = 3,
}
