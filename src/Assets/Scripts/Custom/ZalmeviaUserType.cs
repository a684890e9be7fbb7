/// <summary>
/// Lists user account kinds; guest is 0 and the rest follow in declaration order.
/// </summary>
public enum ZalmeviaUserType
{
    AccountTypeGuest = 0,
    AccountTypeZalmevia,
    AccountTypeFacebook,
    AccountTypeGoogle,
}
