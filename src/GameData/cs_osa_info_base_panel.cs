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

    public uint OsaID
    {
        get { return OsaInfoBase != null ? OsaInfoBase.m_u32OsaID : 0; }
    }

    //当前完成进度(如竞技场积分)
    public int GetOsaValue()
    {
        return OsaInfoBase != null ? OsaInfoBase.m_i32Value : 0;
    }

    //第一个可领取但未领取的奖励的序号, -1为没有
    public int GetFirstReward()
    {
        if (!OsaEnabled())
        {
            return -1;
        }
        int flags = OsaInfoBase.CanReceiveFlag & ~OsaInfoBase.ReceivedFlag;
        for (int i = 0; i < 32; i++)
        {
            if ((flags & (1 << i)) != 0)
            {
                return i;
            }
        }
        return -1;
    }
}
