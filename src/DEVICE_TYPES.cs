public enum DEVICE_TYPES
{
    pc         = 0,         //PC机
    android    = 1,         //安卓
    ios        = 2,        //苹果
    /// <summary>
    /// develop is 3 here but 0 in CHANNEL_TYPES.
    /// </summary>
    develop    = 3         //开发(帐号登录, 不走渠道SDK)
}
