public enum CarErrorCode
{
    emCarErrNotExsit = 1,               //商队不存在
    emCarErrRollTime = 2,               //刷新次数不足
    emCarErrNoCarPoint = 3,             //商队点数不足
    emCarErrQualityMax = 4,             //品质已最高
    emCarErrMissionCount = 5,           //护送次数不足
    emCarErrSelfBein = 6,               //自己已有商队
    emCarErrRobCount = 7,               //打劫次数不足
    emCarErrCarRobedMax = 8,            //商队被劫次数已满
    emCarErrAddFaile = 9,               //添加商队失败
    emCarErrNotInGuild = 10,            //不在公会中
    emCarErrOtherGuard = 11,            //已被他人助战
    emCarErrSelfGuard = 12,             //不能助战自己
    emCarErrSelfRob = 13,               //不能打劫自己
    emCarErrFrequentGuard = 14,         //请求助战过于频繁
    emCarErrEtnyRecordFull = 15,        //记录已满
    emCarErrServerListBug = 16,         //服务器列表错误
    emCarErrRobberyNumMax = 17,         //打劫人数已满
    emCarErrGuardCount = 18,            //助战次数不足
    emCarErrProtectGuildMember = 19,    //不能打劫同公会成员
    emCarErrRobProtectGuild = 20,       //公会保护中
    emCarErrNoCoin = 21,                //元宝不足
    emCarErrNoGuardAward = 22,          //无护送奖励
    emCarErrNoRobAward = 23,            //无打劫奖励
    emCarErrVipLevelNotEnough = 24,     //VIP等级不足
    emCarErrAddListFaile = 25,          //加入列表失败
}
