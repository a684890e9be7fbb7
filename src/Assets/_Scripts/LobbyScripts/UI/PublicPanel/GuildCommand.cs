public enum GuildCommand
{
    MGR_JOIN = (int)ZM_UNION_OPERATE_COMMAND.ZM_GUILD_COMMAND_APPROVED,   //管理者批准入会
    SEND_GIFT = 14,                                                        //赠送公会礼包
}
