//商队事件 (ZM_SID_CAR_SYS_EVENT's event type, cs_caravan_event_data.m_u16EventType) that changes the city buttons
public enum ERecvStatus
{
    ERESULT_SUCCEED = 1,    //商队到达: 可领护送/助战奖励
    ERESULT_OPEN = 4,       //商队出发
}
