/// <summary>
/// Login result; ZalmeviaCallback fills both fields from the JSON keys of the same names.
/// </summary>
public class ZalmeviaLoginInfo
{
	public string login_id;
	public string user_vlaue;
}
