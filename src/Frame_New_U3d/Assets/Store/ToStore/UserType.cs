/// <summary>
/// These enums share names and values 0 to 2 but are distinct types, so a cast is needed between
/// them.
/// </summary>
public enum VivoUserType
{
    AccountTypeGuest,    //游客账号
    AccountTypeGame321,  //Game321：帐号类型
    AccountTypeFacebook, //Facebook：帐号类型
}

public enum WandoujiaUserType
{
    AccountTypeGuest,    //游客账号
    AccountTypeGame321,  //Game321：帐号类型
    AccountTypeFacebook, //Facebook：帐号类型
}

public enum XiaoMiUserType
{
    AccountTypeGuest,    //游客账号
    AccountTypeGame321,  //Game321：帐号类型
    AccountTypeFacebook, //Facebook：帐号类型
}
