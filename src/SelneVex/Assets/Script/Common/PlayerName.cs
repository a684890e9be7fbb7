using UnityEngine;

/// <summary>
/// 角色头顶的名字: 有公会时公会名在上, 角色名在下
/// </summary>
public class PlayerName : MonoBehaviour
{
    public UILabel m_kGuildName;
    public UILabel m_kPlayerName;

    public void UpdateName(cs_player_name_info kPlayerName)
    {
        string guildName = kPlayerName.GetGuildName();
        if (string.IsNullOrEmpty(guildName))
        {
            m_kGuildName.gameObject.SetActive(false);
        }
        else
        {
            m_kGuildName.color = kPlayerName.GuildNameColor();
            m_kGuildName.text = guildName;
            m_kGuildName.gameObject.SetActive(true);
        }
        m_kPlayerName.color = kPlayerName.PlayerNameColor();
        m_kPlayerName.text = kPlayerName.m_szPlayerName;
    }
}
