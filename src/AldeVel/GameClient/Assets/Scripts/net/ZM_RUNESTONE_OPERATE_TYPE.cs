public enum ZM_RUNESTONE_OPERATE_TYPE
{
    ZM_RUNESTONE_OPERATE_CULTIVATE = (int)RunestoneOperateType.RUNESTONE_CULTIVATE,           //符石培养
    ZM_RUNESTONE_OPERATE_CULTIVATE_CONFIRM = (int)RunestoneOperateType.ATTR_REPLACE_OFFLINE,  //未处理的培养属性
    LOTTERY = 6,                                                                              //符石抽奖
}
