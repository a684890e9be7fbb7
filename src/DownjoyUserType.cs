public enum DownjoyUserType
{
    /// <summary>
    /// Implicit values 0 to 2, matching BaiduUserType member for member.
    /// </summary>
    AccountTypeGuest, //匿名帐号，游客
    AccountTypeGame321,//321游戏中心账户
    AccountTypeFacebook,//facebook账户
}
