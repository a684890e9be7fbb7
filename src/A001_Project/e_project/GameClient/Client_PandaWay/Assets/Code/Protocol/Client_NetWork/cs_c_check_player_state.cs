// request record of ZM_CPID.ZM_CID_CHECK_ROLE (a query of players' online state by name, role id or accounts);
// the chat keeps one per recent private partner
public class cs_c_check_player_state
{
    public ushort m_u16State;                   // ZM_CHECK_ROLE_TYPE when sent; the player's state when kept by the chat
    public ulong m_u64PlayerID;
    public string m_szName;
    public ushort m_u16CareerID;
    public string[] m_msdkFriendQueryList;
}
