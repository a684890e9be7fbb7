/// <summary>
/// 渠道类型
/// </summary> 
public enum CHANNEL_TYPES
{
	/// <summary>
	/// develop, at 0, is the value a zero-initialised field of this type holds; channels then run
	/// consecutively from 1 to 16.
	/// </summary>
	develop = 0,
	itools  = 1,
    msdk    = 2,
    ngame   = 3,
    heyshell= 4,
    zalmevia = 5,
    xiaomi  = 6,
    vietnamese = 7,
    downjoy    = 8,
    qihoo = 9,
    wandoujia   = 10,
    uc          = 11,
    oppo        = 12,
    joy         = 13,
    baidu       = 14,
    taiwan      = 15,
    vivo        = 16
}
