public class cs_union_member_info
{
    public string szName;
    public int i32RoleLevel;
    public int i32Position;
    public int i32Contribution;
    public int i32NowContribution;
    public int i32TotalContribution;
    public int i32ArenaRanking;
    public bool blOnline;
    public uint m_uiOfflineTime;
    public int i32Power;
    public int iVipLevel;
    public int iCareer;
    public int m_iQQVipType;
}
