/// <summary>
/// 商队操作错误码
/// </summary>
public enum CaravanErrorCode {
    ZM_ERROR_OK             = 0,        //成功
    emCarErrNoCar	        = 1,		//用户没有此货车
    emCarErrNoFreshCount	= 2,		//刷新次数不足
    emCarErrNoCarPoint	    = 3,		//车辆参数不正确
    /// <summary>
    /// From here values are implicit: emCarErrFreshBest is 4 and emCarErrRobTwice is 27, and
    /// inserting a member shifts every later code.
    /// </summary>
    emCarErrFreshBest,                  //刷新仍旧是品质最高的选项
    emCarErrMissionCount,               //商队任务次数不足
    emCarErrInMission,                  //已经有任务在执行
    emCarErrRobCount,                   //抢劫次数不足
    emCarErrCarRobedMax,                //已经达到被抢次数
    emCarErrCarCreateFailed,            //刷新商队失败
    emCarErrNotInGuild,                 //不在公会中，不能进入公会商队
    emCarErrHasGuard,                   //保镖已经存在
    emCarErrSelfGuard,                  //讨伐自己公会商队
    emCarErrSelfRob,                    //抢劫自己
    emCarErrCallHelpToMuch,             //同时只能请求一个助战
    emCarErrGetListMax,                 //每个类型商队请求超过10次
    emCarErrServerListBug,              //服务器列表bug
    emCarErrRobingMax,                  //同时商队数量上限
    emCarErrGuardCount,                 //护送次数不足
    emCarErrGuardSameGuild,             //同公会，不能助战
    emCarErrRobSameGuild,               //同公会，不能打劫
    emCarErrFreshRmb,                   //元宝不足
    emCarErrRwdMissionNull,             //护送奖励信息为空
    emCarErrRwdRobNull,                 //打劫奖励信息为空
    /// <summary>
    /// emCarErrUnkown is 24, not the last value, so it cannot serve as an upper bound.
    /// </summary>
    emCarErrUnkown,                     //未知错误
    emCarErrVipLevel,                   //vip等级不够
    emCarErrBuyCount,                   //购买次数不足
    emCarErrRobTwice                    //已经被打劫两次，不能再打劫
}
