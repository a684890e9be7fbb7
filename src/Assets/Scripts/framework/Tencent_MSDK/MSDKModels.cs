/// <summary>
/// Data holders filled from native JSON: login credentials and channels, a profile that wraps a
/// login, and one friend entry per item of a relation query.
/// </summary>
public class MsdkLoginInfo
{
	public string open_id;
	public string token_access;
	public string token_pay;
	public string pf;
	public string pf_key;
	public int register_channel;
	public int install_channel;
	public string nick_name;
	public string gender;
}

public class MsdkUserInfo
{
	public MsdkLoginInfo loginInfo;
	public string nick_name;
	public string gender;
}

public class MsdkRelationInfo
{
	public string OpenId;
	public string NickName;
	public string Gender;
}
