// request record of ZM_CPID.OTHER_ROLE_INFO
public class cs_c_other_role_info
{
    public string m_szName;
}
