// The names PublicTipPanel.CaravanErrorCodeTip gives the caravan errors; each has the number of the first
// commit's CaravanErrorCode (src/CaravanErrorCode.cs) that the server answers with.
public enum CarErrorCode
{
    emCarErrNotExsit = (int)CaravanErrorCode.emCarErrNoCar,                 //商队不存在
    emCarErrRollTime = (int)CaravanErrorCode.emCarErrNoFreshCount,          //刷新次数不足
    emCarErrNoCarPoint = (int)CaravanErrorCode.emCarErrNoCarPoint,          //商队点数不足
    emCarErrQualityMax = (int)CaravanErrorCode.emCarErrFreshBest,           //品质已最高
    emCarErrMissionCount = (int)CaravanErrorCode.emCarErrMissionCount,      //护送次数不足
    emCarErrSelfBein = (int)CaravanErrorCode.emCarErrInMission,             //自己已有商队
    emCarErrRobCount = (int)CaravanErrorCode.emCarErrRobCount,              //打劫次数不足
    emCarErrCarRobedMax = (int)CaravanErrorCode.emCarErrCarRobedMax,        //商队被劫次数已满
    emCarErrAddFaile = (int)CaravanErrorCode.emCarErrCarCreateFailed,       //添加商队失败
    emCarErrNotInGuild = (int)CaravanErrorCode.emCarErrNotInGuild,          //不在公会中
    emCarErrOtherGuard = (int)CaravanErrorCode.emCarErrHasGuard,            //已被他人助战
    emCarErrSelfGuard = (int)CaravanErrorCode.emCarErrSelfGuard,            //不能助战自己
    emCarErrSelfRob = (int)CaravanErrorCode.emCarErrSelfRob,                //不能打劫自己
    emCarErrFrequentGuard = (int)CaravanErrorCode.emCarErrCallHelpToMuch,   //请求助战过于频繁
    emCarErrEtnyRecordFull = (int)CaravanErrorCode.emCarErrGetListMax,      //记录已满
    emCarErrServerListBug = (int)CaravanErrorCode.emCarErrServerListBug,    //服务器列表错误
    emCarErrRobberyNumMax = (int)CaravanErrorCode.emCarErrRobingMax,        //打劫人数已满
    emCarErrGuardCount = (int)CaravanErrorCode.emCarErrGuardCount,          //助战次数不足
    emCarErrProtectGuildMember = (int)CaravanErrorCode.emCarErrGuardSameGuild,//不能打劫同公会成员
    emCarErrRobProtectGuild = (int)CaravanErrorCode.emCarErrRobSameGuild,   //公会保护中
    emCarErrNoCoin = (int)CaravanErrorCode.emCarErrFreshRmb,                //元宝不足
    emCarErrNoGuardAward = (int)CaravanErrorCode.emCarErrRwdMissionNull,    //无护送奖励
    emCarErrNoRobAward = (int)CaravanErrorCode.emCarErrRwdRobNull,          //无打劫奖励
    emCarErrVipLevelNotEnough = (int)CaravanErrorCode.emCarErrVipLevel,     //VIP等级不足
    emCarErrAddListFaile = (int)CaravanErrorCode.emCarErrRobTwice,          //已经被打劫两次
}
