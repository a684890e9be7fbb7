public class cs_union_system_msg : cs_packet_event_base
{
    public int u32MsgID;
    public int i32GuildLevel;
    public uint u32SkillID1;
    public uint u32SkillID2;
    public string pszMemberName;
    public string pszPresidentName;
    public int i32CountDonate;
    public int i32GuildExp;
    public int i32GuildControl;
    public string[] RoleNames;
}
