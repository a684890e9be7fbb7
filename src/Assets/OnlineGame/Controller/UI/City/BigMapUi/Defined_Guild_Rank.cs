/// <summary>
/// 公会职位 (cs_player_data.GetGuildRank): by cs_union_member_info.i32Position
/// </summary>
public enum Defined_Guild_Rank
{
    GUILD_NONE = -1,            //不是本公会成员
    GUILD_CHAIRMAN = 0,
    GUILD_VICE_CHAIRMAN = 1,
    GUILD_KNIGHT = 2,
    GUILD_MEMBER = 3,
}
