//公会组队副本的邀请状态 (cs_packet_party_invite_state.m_iState; 0 when there is none)
public enum PARTY_INVITE_STATE
{
    EPIS_IN_PROGRESS = 1,   //正被邀请进入副本 (ZM_INVITE_OP.ZM_INVITE_INCAMPAINT)
    EPIS_WAITING = 2,       //等待开始
}
