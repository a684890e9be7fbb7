public enum DCAccountType
{
    DC_Anonymous   = 0,     //匿名
    DC_Registered  = 1,     //B账号
    //第三方账户类型
    DC_SianWeibo    = 2,		//新浪微博认证账户
    DC_QQ           = 3,		//腾讯QQ认证账户
    DC_TencentWeibo = 4,		//腾讯微博
    DC_ND91         = 5,		//91账户
    /// <summary>
    /// Custom types are offset by five: DC_TypeN has value N + 5, so DC_Type10 is 15.
    /// </summary>
    DC_Type1        = 6,		//自定义账户类型1
    DC_Type2        = 7,		//自定义账户类型2
    DC_Type3        = 8,		//自定义账户类型3
    DC_Type4        = 9,		//自定义账户类型4
    DC_Type5        = 10,		//自定义账户类型5
	DC_Type6        = 11,	    //自定义账户类型6
	DC_Type7        = 12,	    //自定义账户类型7
	DC_Type8        = 13,	    //自定义账户类型8
	DC_Type9        = 14,	    //自定义账户类型9
	DC_Type10       = 15		//自定义账户类型10
}
