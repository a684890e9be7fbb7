//0 神装进化, 1 获取装备提升消耗, 2 穿装备, 3 卸载装备 (cs_start 按数值判断)
public enum ZM_GET_EQUIP_ANSWER_TYPE
{
    QUALITY_EVOLUTION = 4,  //装备进阶
    LEVELUP_REPLACE = 5,    //等级转移
}
