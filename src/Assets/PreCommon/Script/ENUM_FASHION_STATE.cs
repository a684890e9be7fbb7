//时装状态 (cs_package_fashion_base.m_iState: 0 not owned, above 0 owned)
public enum ENUM_FASHION_STATE
{
    ENUM_FASHION_STATE_LOCKED = -1,         //未解锁
    ENUM_FASHION_STATE_HASNOT = 0,          //未获得
    ENUM_FASHION_STATE_CHOOSE_TYPE = 1,     //已获得(可选用)
    ENUM_FASHION_STATE_AWAKENING = 3,       //觉醒中
    ENUM_FASHION_STATE_CAN_AWAKENINNG = 7,  //已获得, 可觉醒
}
