public enum Return2LoginTypes
{
	/// <summary>
	/// As the first member, None is 0 and the default value.
	/// </summary>
	None,									//	None
	SelectServer,                           //  返回选服
    SdkLogin,                               //  登陆sdk登陆界面
}
