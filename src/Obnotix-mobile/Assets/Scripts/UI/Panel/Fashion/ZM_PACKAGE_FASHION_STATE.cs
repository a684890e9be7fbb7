/// <summary>
/// 时装状态(cs_package_fashion_base.m_iState): 这些负数, 或正数 = 限时拥有到该时间
/// </summary>
public static class ZM_PACKAGE_FASHION_STATE
{
    public const int FASHION_NOGET_SHOW = -1;   //未获得, 仅展示
    public const int FASHION_NOGET_BUY = -2;    //未获得, 可购买
    public const int FASHION_GET = -3;          //已获得
    public const int FASHION_NOGET_LEVEL = -4;  //未获得, 等级时装
    public const int FASHION_NOGET_TIME = -5;   //限时时装已过期
}
