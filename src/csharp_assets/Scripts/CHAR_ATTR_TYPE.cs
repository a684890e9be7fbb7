//角色基础属性 (index into a character's m_pBaseAttr, int[8]; 5 and 6 are set by number)
public enum CHAR_ATTR_TYPE
{
    ID = 0,             //编号
    LEVEL = 1,          //等级
    ROLE_TYPE = 2,      //角色类型 (CHAR_STATE_MACHINE_TYPE)
    STATE = 3,          //状态 (CHAR_STATE)
    HORSE_STATE = 4,    //坐骑状态
    DROP_INDEX = 7,     //掉落编号 (65535: none)
}
