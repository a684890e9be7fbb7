/// <summary>
/// Four account kinds numbered 0 to 3, with guest at 0; VietnameseUserType uses the same layout.
/// </summary>
public enum TaiwanUserType
{
	AccountTypeGuest = 0,
	AccountTypeZalmevia = 1,
	AccountTypeFacebook = 2,
	AccountTypeGoogle = 3,
}
