// request record of ZM_CPID.FIGHTGOD_INVITEFRIEND
public class cs_c_fight_god_invite_friend
{
    public ZM_FIGHT_GOD_COMMAND m_FightCodCommand;
    public ushort m_u16DemonGodType;
    public int m_i32GodLevelIndex;
    public int m_i32FriendName;
    public string[] m_pszName = new string[30];
}
