public class cs_union_info : cs_packet_event_base
{
    public string szGuildName;
    public string szIntroduction;
    public string szAnnouncement;
    public int i32Level;
    public int i32Exp;
    public int i32LevelupExp;
    public int i32Ranking;
    public ushort u16GuildFightRanking;
    public int i32MemberMax;
    public int i32MemberNum;
    public int i32AutoAdd;
    public cs_union_member_info[] pPackageGuildMemberInfo;
    public int i32JoinNum;
    public cs_union_join_info[] pPackageGuildJoinInfo;
    public int i32MeNowContribution;
    public int i32TotalContribution;
}
