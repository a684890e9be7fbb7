using TcpProto;

// request record of ZM_CPID.MONITOR_GVG_INFO
public class cs_c_check_gvg_operate
{
    public GVG_CHECK_INFO_COMMAND m_eCommandID;
}
