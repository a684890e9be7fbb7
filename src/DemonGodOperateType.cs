public enum DemonGodOperateType {
    /// <summary>
    /// Implicit values run from GetReward 0 to Detail 5.
    /// </summary>
    GetReward,          //领取奖励
    InviteFight,        //邀请战斗
    Fight,               //战斗
    FightAgain,     //再次邀约
    HaveBeenInvite, //被邀请
    Detail,  //查询详细信息
}
