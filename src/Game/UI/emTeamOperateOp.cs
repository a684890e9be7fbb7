public enum emTeamOperateOp
{
    TEAM_OPERATE_KICK = (int)ZM_TEAM_COMMAND.ZM_TEAM_COMMAND_KICK,
}
