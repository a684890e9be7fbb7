public enum ZM_UNION_CHAT_MSG
{
    ZM_GUILD_MSG_EVENT_UPGRADE = 1,             //公会升级
    ZM_GUILD_MSG_EVENT_DONATE_MONEY = 2,        //捐献金币
    ZM_GUILD_MSG_EVENT_DONATE_MEDAL = 3,        //捐献勋章
    ZM_GUILD_MSG_EVENT_SOMEONE_ADD = 4,         //加入公会
    ZM_GUILD_MSG_EVENT_SOMEONE_LEAVE = 5,       //退出公会
    ZM_GUILD_MSG_EVENT_SOMEONE_KICKED = 6,      //被踢出公会
    ZM_GUILD_MSG_EVENT_POSITION_UP = 7,         //升为副会长
    ZM_GUILD_MSG_EVENT_POSITION_DOWN = 8,       //降为成员
    ZM_GUILD_MSG_EVENT_PRESIDENT_CHANGE = 9,    //会长转让
    ZM_GUILD_MSG_EVETN_SCORE_RANKING = 11,      //军团战积分排行
}
