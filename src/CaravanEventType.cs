/// <summary>
/// 商队的事件类型
/// </summary>
public enum CaravanEventType {
    CARAVEN_SETTLE,         //商队结算
    ARRIVED_AT_DEST,        //到达目的地
    PROCESS_UPDATE,         //市场更新
    /// <summary>
    /// CARAVAN_REPORT is 3 here but 9 in CaravanOperateCommand, so the two never cast across.
    /// </summary>
    CARAVAN_REPORT,         //打劫或护送报告
    ADD_CARAVAN,            //增加商队
    CARAVAN_ROBBED_SUCC,    //成功被打劫
    AssistCaravanReward     //助战奖励
}
