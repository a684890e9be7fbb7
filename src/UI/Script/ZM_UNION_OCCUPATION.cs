/// <summary>
/// 公会职位 (cs_union_member_info.i32Position, cs_player_data.m_i16UnionPosition)
/// </summary>
public enum ZM_UNION_OCCUPATION
{
    ZM_UNION_OCCUPATION_DEEMON = 0,     //会长
}
