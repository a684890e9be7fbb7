using UnityEngine;

/// <summary>
/// 头顶名字: a role's name with its guild (or an NPC name), as NameUI and ArenaRankTitle show it
/// </summary>
public class cs_player_name_info
{
    public string m_szPlayerName;
    public string m_szGuildName;
    public ushort m_u16GuildRank;
    public short m_i16GuildMemRank;
    public bool m_blNpc;

    public cs_player_name_info(string szName, bool blNpc)
    {
        m_szPlayerName = szName;
        m_blNpc = blNpc;
        m_i16GuildMemRank = -1;
    }

    public cs_player_name_info(string szName, string szGuildName, ushort u16GuildRank, short i16GuildMemRank)
    {
        m_szPlayerName = szName;
        m_szGuildName = szGuildName;
        m_u16GuildRank = u16GuildRank;
        m_i16GuildMemRank = i16GuildMemRank;
    }

    /// <summary>
    /// 公会名和职位, 没有公会时为空
    /// </summary>
    public string GetGuildName()
    {
        if (string.IsNullOrEmpty(m_szGuildName) || m_i16GuildMemRank < 0)
        {
            return string.Empty;
        }
        return "<" + m_szGuildName + ">" + ConvertString.GetGuildMemberRank(m_i16GuildMemRank);
    }

    public Color PlayerNameColor()
    {
        return m_blNpc ? Color.yellow : Color.white;
    }

    /// <summary>
    /// 会长/副会长/骑士/成员各用一种颜色
    /// </summary>
    public Color GuildNameColor()
    {
        switch (m_i16GuildMemRank)
        {
            case 0:
                return new Color(1f, 0.28f, 0f);
            case 1:
                return new Color(1f, 0.73f, 0f);
            case 2:
                return new Color(0.66f, 0.33f, 1f);
            default:
                return Color.green;
        }
    }
}
