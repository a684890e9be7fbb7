public class cs_union_join_info
{
    public string szName;
    public int i32RoleLevel;
    public int i32ArenaRanking;
    public int i32JoinTime;
    public int i32Power;
    public int iVipLevel;
    public int iCareer;
    public int m_iQQVipType;
}
