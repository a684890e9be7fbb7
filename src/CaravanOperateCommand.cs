/// <summary>
/// 对商队的操作类型
/// </summary>
public enum CaravanOperateCommand {
    CARAVAN_REFRESH = 0,    //刷新商队
    START_ESCORT,           //护送某辆商队
    START_ASSIST,           //助战某辆商队
    START_ROB,              //打劫某辆商队
    REQUEST_ASSIST,         //请求商队护送
    CARAVAN_LIST,           //商队列表
    SELF_CARAVAN,           //自己的商队
    CARAVAN_DETAIL,         //商队详细信息
    CARAVAN_PROGRESS,       //商队进度
    CARAVAN_REPORT,         //商队报告
    ESCORT_REWARD,          //护送奖励
    ROB_REWARD,             //打劫奖励
    ENTER_CARAVAN_SCENE,    //进入商队场景
    QUIT_CARAVAN_SCENE,     //离开场景
    /// <summary>
    /// Implicitly 14; CARAVAN_REPORT in this enum is 9, unlike CaravanEventType.CARAVAN_REPORT.
    /// </summary>
    ReceiveAssistCaravanReward,

}
