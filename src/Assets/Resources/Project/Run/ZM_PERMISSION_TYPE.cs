//公会职位 (cs_player_data.m_i16UnionPosition, as Defined_Guild_Rank numbers them)
public enum ZM_PERMISSION_TYPE
{
    ZMPM_GUILD_LEADER = 0,      //会长
    ZMPM_GUILD_DEPUTY = 1,      //副会长
    ZMPM_GUILD_SAVEGUARD = 2,   //护法
}
