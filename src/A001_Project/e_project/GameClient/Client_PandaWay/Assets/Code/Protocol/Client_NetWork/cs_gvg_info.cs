using System;

/// <summary>
/// 军团战: what the client knows of its guild's GVG, merged from the cs_packet_gvg_info answers
/// </summary>
public class cs_gvg_info
{
    public ushort m_u16CommandID;
    public int m_iErrorCode;
    public bool m_bWaitMatch;
    public ushort m_u16VieRank;                 //擂主排行
    public uint m_uiStartTime;                  //开始时间(UTC)
    public ushort m_u16SelfRank;
    public bool m_bBonusEnabled;                //有奖励可领
    public bool m_bGVGFighting;                 //我方军团战进行中
    public ushort m_u16SelfGuildIndex;          //双方信息中自己公会的下标
    public cs_c_gvg_both_side_info[] m_kGVGGuildInfos = new cs_c_gvg_both_side_info[cs_packet_gvg_info.GUILD_COUNT];

    /// <summary>
    /// 命令 0/2 双方信息, 3/6/8 我方军团战进行中, 4 结束(有奖励)
    /// </summary>
    public void Update(cs_packet_gvg_info data, string szSelfGuildName)
    {
        m_u16CommandID = data.m_u16CommandID;
        m_iErrorCode = data.m_iErrorCode;
        if (data.m_iErrorCode != 0)
        {
            return;
        }
        switch (data.m_u16CommandID)
        {
            case 0:
            case 2:
                m_bWaitMatch = data.m_bWaitMatch;
                if (!data.m_bWaitMatch)
                {
                    m_u16VieRank = data.m_u16VieRank;
                    m_uiStartTime = data.m_uiStartTime;
                    m_kGVGGuildInfos = data.m_kGVGGuildInfos;
                    for (int i = 0; i < m_kGVGGuildInfos.Length; ++i)
                    {
                        if (m_kGVGGuildInfos[i] != null && !string.IsNullOrEmpty(szSelfGuildName) && m_kGVGGuildInfos[i].m_kGuildName == szSelfGuildName)
                        {
                            m_u16SelfGuildIndex = (ushort)i;
                        }
                    }
                }
                break;
            case 3:
            case 6:
            case 8:
                m_uiStartTime = data.m_uiStartTime;
                m_bGVGFighting = true;
                break;
            case 4:
                m_u16SelfRank = data.m_u16SelfRank;
                m_bBonusEnabled = data.m_bBonusEnabled;
                m_bGVGFighting = false;
                break;
        }
    }

    /// <summary>
    /// 下一场军团战的开始时间(时:分), 没有时为 null
    /// </summary>
    public string GVGHint()
    {
        if (m_bWaitMatch || m_uiStartTime == 0 || m_uiStartTime <= Game.PlayerData.GetServerUtc())
        {
            return null;
        }
        int i32TimeZoneOff = Game.PlayerData.m_csServerConfig != null ? Game.PlayerData.m_csServerConfig.m_iTimeZoneOff : 0;
        return ConvertString.FormatHourMinute((int)(((long)m_uiStartTime + i32TimeZoneOff) % 86400));
    }
}
