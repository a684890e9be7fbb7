public enum BaiduUserType
{
    /// <summary>
    /// Same values in the same order as DownjoyUserType: guest 0, 321 account 1, Facebook 2.
    /// </summary>
    AccountTypeGuest = 0,   //匿名帐号登录
    AccountTypeGame321 = 1, //321usercenter系统登录
    AccountTypeFacebook = 2 //facebook登录
}
