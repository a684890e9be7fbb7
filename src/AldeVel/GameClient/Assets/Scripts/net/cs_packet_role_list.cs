public class cs_packet_role_list : cs_packet_event_base
{
    public int m_i32RoleCount;
    public cs_packet_role_base[] m_pRoleList;
}
