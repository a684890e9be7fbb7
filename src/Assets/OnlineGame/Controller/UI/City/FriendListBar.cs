/*
 * Fills one friend row's labels and head icon from a cs_friend, and keeps that friend so a click
 * on the head requests the player's details.
 */
using UnityEngine;

public class FriendListBar : MonoBehaviour
{
    public UILabel txt_playername;
    public UILabel txt_lv;
    public UILabel txt_fightpower;
    public UILabel txt_invitecount;
    public UILabel txt_inviteevlicount;
    public UISprite headico;
    public UISprite VipMark;
    public UILabel m_kGuildName;
    public UILabel OnlineState;
    cs_friend fdata;
    public void Show(cs_friend p_data)
    {
        fdata = p_data;
        txt_playername.text = p_data.m_szName;
        m_kGuildName.text = string.IsNullOrEmpty(p_data.m_szGuildName) ? string.Empty : Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Friend_belong_guild_name, p_data.m_szGuildName);
        OnlineState.text = p_data.m_blOnline == true ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.on_line) : Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.off_line);
        txt_lv.text = p_data.m_i32Level.ToString();
        txt_fightpower.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, "[ffff00]" + p_data.m_i32CombatPower);
        // Count labels are optional, so row prefabs without them are skipped.
        if (txt_invitecount != null)
        {
            txt_invitecount.text = p_data.m_i32DrinkNum.ToString();
        }
        if (txt_inviteevlicount != null)
        {
            txt_inviteevlicount.text = p_data.m_i32FightGodNum.ToString();
        }

        // Sprite name comes from career + 1, so career 0 gives "module_createrole_head_1_b".
        headico.spriteName = "module_createrole_head_" + (p_data.m_u32Career + 1) + "_b";
        PlatformManager.ModifyFriendHead(VipMark, p_data);
    }

    public void OnClickHeadIco()
    {
        Game.NetworkRequest.RequestPlayerDetailInfo(fdata.m_szName);
    }
}
