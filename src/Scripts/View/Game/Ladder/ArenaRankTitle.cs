/*
 * Shows one arena ranking entry: rank and combat power as localized text, plus a name block whose
 * layout depends on guild membership. Init builds a cs_player_name_info from the role record and
 * goes through RefreshName, the same path UpdateName uses when only the name changes.
 */
using UnityEngine;

public class ArenaRankTitle : MonoBehaviour {

    public UILabel textRank;
    public UILabel textPower;
    public UILabel textName;
    public UILabel m_kGuildName;

    public void Init(cs_arena_role role)
    {
        textRank.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ArenaRankTitle_ranking , role.m_i32Ranking.ToString());
        textPower.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, role.m_i32CombatPower.ToString());
        cs_player_name_info playerName = new cs_player_name_info(role.m_szName, role.m_szGuildName, role.m_u16GuildRank, role.m_i16GuildMemRank);
        RefreshName(playerName);
    }

    public void UpdateName( cs_player_name_info kPlayerName )
    {
        RefreshName(kPlayerName);
    }

    void RefreshName(cs_player_name_info kPlayerName)
    {
        string guildName = kPlayerName.GetGuildName();
        // Without a guild, the player's name goes into the guild label in the player colour, the
        // second label is hidden, and the shared parent is set to y 25. With a guild, both labels
        // are shown and the parent sits at y 45.
        if (string.IsNullOrEmpty(guildName))
        {
            m_kGuildName.color = kPlayerName.PlayerNameColor();
            m_kGuildName.text = kPlayerName.m_szPlayerName;
            textName.transform.parent.localPosition = new Vector3(textName.transform.parent.localPosition.x, 25f, textName.transform.parent.localPosition.z);
            textName.gameObject.SetActive(false);
        }
        else
        {
            m_kGuildName.color = kPlayerName.GuildNameColor();
            m_kGuildName.text = guildName;
            textName.color = kPlayerName.PlayerNameColor();
            textName.text = kPlayerName.m_szPlayerName;
            textName.transform.parent.localPosition = new Vector3(textName.transform.parent.localPosition.x, 45f, textName.transform.parent.localPosition.z);
            textName.gameObject.SetActive(true);
        }
    }

}
