public enum RuneStoneErrorCode
{
    EQUIP_NOT_EXIST = 1,            //装备不存在
    BAG_NOT_ENOUGH = 2,             //背包已满
    RUNESTONE_NOT_EXIST = 3,        //符石不存在
    HAS_BEEN_GOD_SEALED = 4,        //符石已被使用
    DOUBLE_GOD_SEALED = 5,          //装备只能镶嵌一次
    NO_GOD_SEALED = 6,              //装备没有镶嵌
    WRONG_GOD_SEALED_ID = 7,        //所选装备不是神印
    NO_SELECT_PROPERTY = 8,         //祈祷属性选择错误
    LACK_FAITH_POINT = 9,           //神力不足
    CONFIG_DATA_ERROR = 10,         //配置数据错误
    VIP_LEVEL_LACK = 11,            //VIP等级不足
    NO_COIN = 12,                   //元宝不足
    LACK_EQUIP_QUALITY = 13,        //装备品质不足
}
