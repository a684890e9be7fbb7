/// <summary>
/// 公会操作的命令号 (cs_union_operate_answer.u32CommandID, the numbers NetworkRequest's union requests send)
/// </summary>
public enum NET_ASK_COMMAND_GUILD
{
    ZAC_GUILD_COMMAND_CREATE = 0,               //创建公会
    ZAC_GUILD_COMMAND_GETNOTEXIT = 2,           //(the one unused number of the 0-14 command run)
    ZAC_GUILD_COMMAND_EXIT = 4,                 //申请加入公会 (the answer carries AutoValidate)
    ZAC_GUILD_COMMAND_REMOVEPLAYER = 5,         //取消申请
    ZAC_GUILD_COMMAND_UPDATEUNIONLIST = 30,     //公会列表
}
