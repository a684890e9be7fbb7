/*
 * Shows the player's guild details and runs the guild actions offered from them: editing the
 * announcement, donating, leaving, dissolving and opening other guild panels. Showing the panel
 * fills the medal and spell point labels at once and asks the server for union info. The reply
 * raises UNION_INFO, and OnGuildInfoUpdate copies Game.PlayerData.m_UnionInfo into info, fills the
 * labels and sets the buttons by the player's position. Announcement change, leave and dissolve
 * requests come back as UNION_OPERATE_ANSWER and are handled in OnGuildOperateResullt. DonateUnion
 * and the announcement result read info, so they depend on a union info reply having arrived
 * first.
 */
using UnityEngine;

public class GuildInfo : GamePanel
{
    public UILabel txtUnionName;
    public UIInput GuildNotice;
    public UILabel txtRoleName;
    public UILabel txtNum;
    public UILabel txtLevel;
    public UILabel txtProgress;
    public UILabel m_kGVGRank;
    public UILabel MyGuildRank;
    public UILabel MyGuildSpellPoint;
    public UILabel txtContribution;
    public UILabel MyGuildMedal;

    /// <summary>
    /// btnDissolve, btnLeave, btnChangeInfo and BtnValidate are shown or hidden in
    /// OnGuildInfoUpdate according to the player's own member position.
    /// </summary>
    public GameObject btnChangeInfo;
    public GameObject btnDonate;
    public GameObject btnDissolve;
    public GameObject btnLeave;
    public GameObject btnOther;
    public GameObject BtnValidate;

    /// <summary>
    /// Copy of Game.PlayerData.m_UnionInfo taken at the last UNION_INFO event. It stays null until
    /// the first reply arrives, and DonateUnion and OnGuildOperateResullt read it.
    /// </summary>
    private cs_union_info info;
    /// <summary>
    /// Confirmation dialog opened from this panel. The dissolve and leave callbacks and the donate
    /// confirm callback set it back to null, so OnDestroyPanel only removes a dialog still
    /// referenced here.
    /// </summary>
    private PopupPanel popupPanel;

    /// <summary>
    /// Subscribes the three handlers: player attribute changes refresh the medal lines, union info
    /// rebuilds the panel, and operate answers report action results.
    /// </summary>
    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.ROLE_ATTR, OnPlayerAttrUpdate);
        RegisterEvent(GameEvent.UNION_INFO, OnGuildInfoUpdate);
        RegisterEvent(GameEvent.UNION_OPERATE_ANSWER, OnGuildOperateResullt);
    }

    protected override void OnDestroyPanel()
    {
        // Removes a confirmation dialog still referenced here, so it does not stay on screen after
        // this panel is gone.
        if (null != popupPanel)
            UI.PromptUI.RemovePopupPanel(popupPanel);
    }

    protected override void OnShowPanel()
    {
        // The medal and spell point lines come from local player data and fill at once; everything
        // else waits for the server reply requested next, which arrives through UNION_INFO.
        OnPlayerAttrUpdate();
        Game.NetworkRequest.RequestUnionInfo(Game.PlayerData.m_csUnionName);
    }

    /// <summary>
    /// Refreshes the two lines that depend only on player attributes; it also runs on every
    /// ROLE_ATTR event.
    /// </summary>
    void OnPlayerAttrUpdate()
    {
        // "[ffff00]" is an NGUI colour tag placed before the number inside the localized text.
        MyGuildMedal.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildInfo_9, "[ffff00]" + Game.PlayerData.m_i32GuildMedal);
        MyGuildSpellPoint.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildInfo_7, "[ffff00]" + Game.PlayerData.m_i32GuildSpellPoint);
    }

    void OnGuildInfoUpdate()
    {
        info = Game.PlayerData.m_UnionInfo;
        // With no union info yet, the labels keep whatever they showed before.
        if (info == null) return;

        txtUnionName.text = info.szGuildName;
        // An empty announcement is replaced by the localized welcome text, used both as the input
        // value and as its placeholder text.
        if (string.IsNullOrEmpty(info.szAnnouncement))
        {
            GuildNotice.value = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildInfo_welcome_join_guild); 
            GuildNotice.defaultText = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildInfo_welcome_join_guild);
        }
        else
        {
            GuildNotice.value = info.szAnnouncement;
            GuildNotice.defaultText = info.szAnnouncement;
        }
        // Member count is shown as current/max, for example "[ffff00]18/30".
        txtNum.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildInfo_2, "[ffff00]" + info.i32MemberNum + "/" + info.i32MemberMax);
        // At or above the union table's maximum level, the full-level texts replace the experience
        // progress. For example, with a maximum of 10, level 10 shows the full-level texts, while
        // level 9 with 350 of 500 exp shows "[ffff00]350/500".
        if(info.i32Level >= dbc.m_TableUnion.m_i32MaxUnionLevel)
        {
            txtLevel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildInfo_full_level, "[ffff00]" + info.i32Level);
            txtProgress.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildInfo_has_full_level);
        }
        else
        {
            txtLevel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildInfo_3, "[ffff00]" + info.i32Level);
            txtProgress.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildInfo_4, "[ffff00]" + info.i32Exp + "/" + info.i32LevelupExp);
        }
        // A guild rank of 0 means unranked and shows the localized "nothing" text instead of a
        // number.
        m_kGVGRank.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildInfo_5, Game.PlayerData.m_u16GuildRank == 0 ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.nothing) : "[ffff00]" + Game.PlayerData.m_u16GuildRank);

        txtContribution.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildInfo_8, "[ffff00]" + info.i32TotalContribution);
        cs_union_member_info member;
        // Walks the first i32MemberNum entries of pPackageGuildMemberInfo, so that array must hold
        // at least that many members. The member at position 0 becomes the leader label; if
        // several are at position 0, the last one wins.
        for (int i = 0; i < info.i32MemberNum; i++)
        {
            member = info.pPackageGuildMemberInfo[i];
            if (member.i32Position == 0)
            {
                txtRoleName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildInfo_1, "[00ff00]" + member.szName);
            }
            // The player's own entry is found by comparing role names. If no entry matches, the
            // role label and buttons keep their previous state.
            if (member.szName == Game.PlayerData.m_szRoleName)
            {
                MyGuildRank.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildInfo_6, "[00ff00]" + ConvertString.GetGuildMemberRank(member.i32Position));
                // Position 0 may dissolve but not leave; every other position may leave but not
                // dissolve.
                if (member.i32Position == 0)
                {
                    btnDissolve.SetActive(true);
                    btnLeave.SetActive(false);
                }
                else
                {
                    btnDissolve.SetActive(false);
                    btnLeave.SetActive(true);
                }
                // Positions 0 and 1 get the edit and validate buttons.
                if (member.i32Position == 0 || member.i32Position == 1)
                {
                    btnChangeInfo.SetActive(true);
                    BtnValidate.SetActive(true);
                }
                else
                {
                    btnChangeInfo.SetActive(false);
                    BtnValidate.SetActive(false);
                    // Everyone else loses the notice input's collider, so the announcement cannot
                    // be clicked for editing. The collider is destroyed rather than disabled, so a
                    // later update in the same panel instance does not bring it back.
                    GameUITool.Destroy(GuildNotice.GetComponent<BoxCollider>());
                }
            }
        }
    }

    /// <summary>
    /// Sends the notice input's current text. The outcome returns as an UNION_OPERATE_ANSWER with
    /// the change-announcement command.
    /// </summary>
    public void ChangeInfoUnion()
    {
        Game.NetworkRequest.RequestUnionChangeInfo(GuildNotice.value);
    }

    /// <summary>
    /// Reads the last operate answer stored on player data, where error code 0 means success.
    /// Commands other than announcement change, leave and dissolve are ignored here.
    /// </summary>
    void OnGuildOperateResullt()
    {
        if (Game.PlayerData.m_CUnionOperateAnswer.u32CommandID == (uint)ZM_UNION_OPERATE_COMMAND.ZM_GUILD_COMMAND_CHANGE_ANNOUNCEMENT)
        {
            if (Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode == 0)
            {
                // The local copy is updated only after the server accepts the change, so info
                // holds what the server stored.
                info.szAnnouncement = GuildNotice.value;
                PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.modify_success));
            }
            else
            {
                PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.modify_failure));
            }
        }
        else if (Game.PlayerData.m_CUnionOperateAnswer.u32CommandID == (uint)ZM_UNION_OPERATE_COMMAND.ZM_GUILD_COMMAND_LEAVE )
        {
            if (Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode == 0)
            {
                PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.quit_success));
                // Marks the player as guildless (no union name, position -1, rank 0) before
                // closing. Other panels such as GuildJoin check these fields and close themselves
                // when the union name is empty.
                Game.PlayerData.m_csUnionName = null;
                Game.PlayerData.m_i16UnionPosition = -1;
                Game.PlayerData.m_u16GuildRank = 0;
                GameUI.CloseCurrent();            
            }
            else
            {
                PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.quit_failure));
            }
        }
        else if (Game.PlayerData.m_CUnionOperateAnswer.u32CommandID == (uint)ZM_UNION_OPERATE_COMMAND.ZM_GUILD_COMMAND_DESTORY)
        {
            if (Game.PlayerData.m_CUnionOperateAnswer.i32ErrorCode == 0)
            {
                PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.dissolve_guild_success));
                // Same guildless reset as a successful leave.
                Game.PlayerData.m_csUnionName = null;
                Game.PlayerData.m_i16UnionPosition = -1;
                Game.PlayerData.m_u16GuildRank = 0;
                GameUI.CloseCurrent();
            }
            else
            {
                PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.dissolve_guild_failure));
            }
        }
    }
        
    /// <summary>
    /// Builds a preview of the donation's gains and asks for confirmation. It needs info to be set
    /// by a prior union info reply.
    /// </summary>
    public void DonateUnion()
    {
        // count is the VIP level at which paid donation opens. It decides the paid branch and is
        // shown in the popup's top note.
        int count = Game.PlayerData.VipPrerogative.GetOpenLevel(VIPPrerogativeDesc.RmbGuildDonateOpenLevel);
        string txt;
        // Medals take priority over paid donation. Each gain is medals times a server rate: with 3
        // medals and ExchangeDonatePerGuildMedal 10, both the exp and contribution lines show +30.
        // Spell points use ExchangeSpellPointsPerGuildMedal.
        if (Game.PlayerData.m_i32GuildMedal > 0)
        {
            txt = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_donate_content1, "[ffff00]" + Game.PlayerData.m_i32GuildMedal + "[-]") + "\n";
            // The guild exp line is left out once the guild is at maximum level.
            if (info.i32Level < dbc.m_TableUnion.m_i32MaxUnionLevel)
            {
                txt += Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_donate_content3, "[ffff00]" + info.i32Exp + "/" + info.i32LevelupExp + "[-]  ", "[00ff00]+" + Game.PlayerData.m_i32GuildMedal * Game.PlayerData.m_csServerConfig.ExchangeDonatePerGuildMedal + "[-]\n");
            }
            txt += Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_donate_content4, "[ffff00]" + info.i32TotalContribution + "[-]  ", "[00ff00]+" + Game.PlayerData.m_i32GuildMedal * Game.PlayerData.m_csServerConfig.ExchangeDonatePerGuildMedal + "[-]\n");
            txt += Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_donate_content5, "[ffff00]" + Game.PlayerData.m_i32GuildSpellPoint + "[-]  ", "[00ff00]+" + Game.PlayerData.m_i32GuildMedal * Game.PlayerData.m_csServerConfig.ExchangeSpellPointsPerGuildMedal);
        }
        else if (Game.PlayerData.m_i32VipLevel >= count)
        {
            // With no medals but enough VIP level, the preview shows the paid cost
            // GuildDonateComsumeRmb, and the gains come from m_LevelUpPanel values instead of
            // medal rates.
            txt = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_donate_content2, "[ffff00]" + Game.PlayerData.m_csServerConfig.GuildDonateComsumeRmb + "[-]") + "\n";
            if (info.i32Level < dbc.m_TableUnion.m_i32MaxUnionLevel)
            {
                txt += Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_donate_content3, "[ffff00]" + info.i32Exp + "/" + info.i32LevelupExp + "[-]  ", "[00ff00]+" + Game.PlayerData.m_LevelUpPanel.m_i32DonateCoinExpGot + "[-]\n");
            }
            txt += Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_donate_content4, "[ffff00]" + info.i32TotalContribution + "[-]  ", "[00ff00]+" + Game.PlayerData.m_LevelUpPanel.m_i32DonateCoinExpGot + "[-]\n");
            txt += Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_donate_content5, "[ffff00]" + Game.PlayerData.m_i32GuildSpellPoint + "[-]  ", "[00ff00]+" + Game.PlayerData.m_LevelUpPanel.m_i32DonateCoinContrGot);
        }
        else
        {
            // No medals and too low a VIP level: a lack-of-medals popup is shown and nothing is
            // sent.
            UI.PromptUI.ShowPopup(RewardPopupType.GuildMedalLack);
            return;
        }
        // The confirm callback checks medals again when the button is pressed. With none and RMB
        // below the cost, for example 15 against 20, it shows the gold ingot lack popup instead of
        // sending the donation. The cancel callback is null.
        popupPanel = UI.PromptUI.ShowPopupPanel(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_donate), txt, delegate()
        {
            popupPanel = null;
            if (Game.PlayerData.m_i32GuildMedal > 0)
            {
                Game.NetworkRequest.RequestUnionDonate();
            }
            else if (Game.PlayerData.m_i32RMB < Game.PlayerData.m_csServerConfig.GuildDonateComsumeRmb)
            {
                UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
            }
            else
            {
                Game.NetworkRequest.RequestUnionDonate();
            }
        }, null, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_donate_btn_name), null);

        // The top note is set on the dialog returned by ShowPopupPanel, showing the VIP level from
        // count.
        popupPanel.Topnote.text = "[ffff00]" + Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_donate_top_note, count.ToString());
    }

    public void DissolveUnion()
    {
        // Confirm sends the dissolve command, and OnGuildOperateResullt handles the answer. Both
        // callbacks drop the stored dialog reference.
        popupPanel = UI.PromptUI.ShowPopupPanel(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_dissolve), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_dissolve_tips), delegate()
        {
            popupPanel = null;
            Game.NetworkRequest.RequestUnionInfoOperate(ZM_UNION_OPERATE_COMMAND.ZM_GUILD_COMMAND_DESTORY);
        }, delegate()
        {
            popupPanel = null;
        }, null, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_cancel));
    }

    public void LeaveUnion()
    {
        // Confirm sends the leave command, and OnGuildOperateResullt handles the answer. Both
        // callbacks drop the stored dialog reference.
        popupPanel = UI.PromptUI.ShowPopupPanel(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_exit), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guild_exit_tips), delegate()
        {
            popupPanel = null;
            Game.NetworkRequest.RequestUnionInfoOperate(ZM_UNION_OPERATE_COMMAND.ZM_GUILD_COMMAND_LEAVE);
        }, delegate()
        {
            popupPanel = null;
        }, null, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_cancel));
    }

    public void OtherUnion()
    {
        // Closes every open panel, this one included, before opening the guild list.
        GameUI.CloseAll();
        GameUI.OpenPanel("guild_list");     
    }

    public void GuildValidateClick()
    {
        GameUI.OpenPanel("guild_validate");     
    }
}
