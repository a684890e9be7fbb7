public class cs_osa_info_base_panel
{
    public cs_osa_info_base OsaInfoBase;
    public bool IsNeedNotice;       //新活动, 需要提示
    public bool m_blNeedUpdated;    //数据已更新

    public bool OsaEnabled()
    {
        return OsaInfoBase != null && OsaInfoBase.m_blEnable;
    }

    //有可领取但未领取的奖励
    public bool OsaTip()
    {
        if (!OsaEnabled())
        {
            return false;
        }
        return (OsaInfoBase.CanReceiveFlag & ~OsaInfoBase.ReceivedFlag) != 0;
    }
}
