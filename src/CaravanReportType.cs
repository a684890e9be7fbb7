/// <summary>
/// 商队报告条目的类型
/// </summary>
public enum CaravanReportType {
    /// <summary>
    /// The first six alternate win and loss as even and odd values; START_ASSIST is 6.
    /// </summary>
    ROB_WIN,            //成功打劫
    ROB_LOSE,           //失败被劫
    ESCORT_WIN,         //护送成功
    ESCORT_LOSE,        //护送失败
    ASSIST_WIN,         //成功助战
    ASSIST_LOSE,        //助战失败
    START_ASSIST        //有人协助了自己的商队
}
