/// <summary>
/// Holds the two strings JoyCallback parses from login JSON; both stay null if parsing fails.
/// </summary>
public class JoyLoginInfo
{
    public string login_id;
    public string user_vlaue;
}
