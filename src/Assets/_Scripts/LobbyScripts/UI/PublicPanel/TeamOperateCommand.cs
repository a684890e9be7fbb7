public enum TeamOperateCommand
{
    GET_TEAM_LIST = (int)ZM_TEAM_COMMAND.ZM_TEAM_COMMAND_TEAM_LIST,
}
