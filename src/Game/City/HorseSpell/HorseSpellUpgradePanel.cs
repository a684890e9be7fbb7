/*
 * Runs the horse skill upgrade screen: a grid of the horse's skill icons, a row of slot scrolls
 * with toggles, and buttons that send draw, exchange and claim requests. The button handlers only
 * send network requests. The visible changes happen when the SERVER_HORSE_OPERATE_ANSWER event
 * arrives and MountOperateAnswer passes it to ResetSlots, ChangeSlots or TakeBonusSuccess by
 * command id. The slot area switches between a start-upgrade state and a get-reward state, and
 * StartUpgradeClick tells them apart by the text on StartUpgradeName. ScrollMask is enabled while
 * the slots are empty or rolling, and disabled when cards can be changed or claimed.
 */
using UnityEngine;
using System;
using TcpProto;

public class HorseSpellUpgradePanel : GamePanel
{
    public UILabel MountPoint;
    public UILabel NextMultiple;
    public UILabel SpellUpperLimit;
    public UILabel ChangeCost;
    public UILabel SlotObtainExp;
    public Transform SpellRoot;
    public BoxCollider ScrollMask;
    public GameObject BtnChangeSlot;
    public UILabel StartUpgradeName;
    /// <summary>
    /// RandomSpellScrolls and RandomSpellToggles are paired by index, so the toggles array must be
    /// at least as long as the scrolls array.
    /// </summary>
    public UIRandomItemsScroll[] RandomSpellScrolls;
    public UIToggle[] RandomSpellToggles;

    /// <summary>
    /// Holds one icon per entry of the horse's passive skill array, in the same order, so
    /// TakeBonusSuccess can update the icons by index. It is null until MountSpellsInit creates the
    /// icons, and null again after ClearMountSpells.
    /// </summary>
    private HorseSpellIcon[] MountSpells;

    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.SERVER_HORSE_OPERATE_ANSWER, MountOperateAnswer);
        RegisterEvent(GameEvent.ROLE_ATTR, PlayerAttrUpdate);
        MountSpellsInit();
        // A value of 1 means a drawn set of skill cards is pending, so the panel opens in the
        // get-reward state instead of the start-upgrade state.
        if (1 == Game.PlayerData.m_csHorse.m_blSkillCardEnable)
        {
            ScrollMask.enabled = false;
            BtnChangeSlot.SetActive(true);
            StartUpgradeName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.get_reward);
            StartUpgradeName.transform.parent.gameObject.SetActive(true);
            ChangeCost.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseSpellUpgradePanel_change_consume_ingot,
                Game.PlayerData.m_csHorse.m_i32SkillCardExchangeRmbCost.ToString());
            uint[] skillCardId = Game.PlayerData.m_csHorse.m_pu32SkillCardId;
            for (int i = 0; i < RandomSpellScrolls.Length; ++i)
            {
                if (true == RandomSpellToggles[i].value)
                {
                    RandomSpellToggles[i].value = false;
                    // Only slots whose toggle is already on get their card placed here. Each card
                    // id is masked to its low 12 bits before being passed as the item to show.
                    RandomSpellScrolls[i].CreateFirstAppointItem((int)(skillCardId[i] & 4095));
                }
            }
        }
        else
        {
            ClearSlots();
        }
    }

    protected override void OnDestroyPanel()
    {
        ClearMountSpells();
    }

    protected override void OnShowPanel()
    {
        // Each time the panel is shown it refreshes the point and ingot counts, the next
        // multiplier, the per-slot experience lines and the level cap.
        PlayerAttrUpdate();
        ShowNextMutiple();
        ShowSlotObtainExp();
        SpellUpperLimit.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseSpellUpgradePanel_spell_max_level,
            Game.PlayerData.m_csHorse.m_i32SkillLevelupLimit.ToString());
    }

    protected override void OnHidePanel()
    {

    }

    private void MountOperateAnswer()
    {
        // On a non-zero error code only a warning is logged, and no slot state changes.
        if (Game.PlayerData.m_HorseOperateAnswer.m_i32ErrorCode == 0)
        {
            // The command id is read from m_Horse, while the error code comes from
            // m_HorseOperateAnswer.
            switch ((uint)Game.PlayerData.m_Horse.m_u32CommandId)
            {
                case (uint)ZM_HORSE_COMMAND.GET_SKILL_CARD:
                    ResetSlots();
                    break;
                case (uint)ZM_HORSE_COMMAND.EXCHANGE_SKILL:
                    ChangeSlots();
                    break;
                case (uint)ZM_HORSE_COMMAND.GET_SKILL_EXP:
                    TakeBonusSuccess();
                    break;
            }
        }
        else
        {
            Debuger.LogWarning("MountOperateAnswer error = " + Game.PlayerData.m_HorseOperateAnswer.m_i32ErrorCode);
        }
    }

    /// <summary>
    /// Shows the mount point count and the ingot count, with the ingot count shortened by
    /// FormatValueShort. It also runs on every ROLE_ATTR event.
    /// </summary>
    private void PlayerAttrUpdate()
    {
        MountPoint.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseSpellUpgradePanel_spell_point_ingot,
            Game.PlayerData.m_i32MountPoint.ToString(),
            ConvertString.FormatValueShort((uint)Game.PlayerData.m_i32RMB));
    }

    private void MountSpellsInit()
    {
        // Lays the icons out in rows that alternate between three and four icons, filling the
        // array in order. The loop ends by returning once every skill has an icon. An empty skill
        // array leaves MountSpells null.
        cs_passive_skill_data[] mountSpells = Game.PlayerData.m_csHorse.m_pcsPassiveSkill;
        if (mountSpells.Length > 0)
        {
            MountSpells = new HorseSpellIcon[mountSpells.Length];
            GameObject obj;
            UnityEngine.Object itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle,
               "UI/City/Horse/", "HorseSpellIcon");
            int routeIndex = 0;
            int n = 0;
            do
            {
                int num = routeIndex % 2 == 0 ? 3 : 4;
                int i = 0;
                for (i = n; i < num + n; i++)
                {
                    if (i >= mountSpells.Length)
                    {
                        return;
                    }

                    obj = Instantiate(itemPrefab) as GameObject;
                    obj.transform.parent = SpellRoot;
                    // Row 0 is at y = -116 and each later row is 116 higher, so the third row
                    // (routeIndex 2) is at y = 116.
                    if (routeIndex % 2 == 0)
                    {
                        // Three-icon rows sit at x = -116, 0, 116.
                        obj.transform.localPosition = new Vector3((i - n - 1) * 116, (routeIndex - 1) * 116, 0);
                    }
                    else
                    {
                        // Four-icon rows sit at x = -174, -58, 58, 174, half a step offset from
                        // the rows around them.
                        obj.transform.localPosition = new Vector3(-174 + (i - n) * 116, (routeIndex - 1) * 116, 0);
                    }
                    obj.transform.localScale = Vector3.one;
                    MountSpells[i] = obj.GetComponent<HorseSpellIcon>();
                    MountSpells[i].Init(mountSpells[i]);
                }
                n += num;
                routeIndex++;
            }
            while (true);
        }
    }

    private void ClearMountSpells()
    {
        if (MountSpells != null)
        {
            for (int i = 0; i < MountSpells.Length; i++)
            {
                GameUITool.Destroy(MountSpells[i].gameObject);
            }
            MountSpells = null;
        }
    }

    private void ShowSlotObtainExp()
    {
        string valueStr = string.Empty;
        // m_i32CurrProb is divided by 100 for display, so 150 shows as x1.5 on every line.
        float pro = (float)Game.PlayerData.m_csHorse.m_i32CurrProb / 100;
        int[] obtainExp = Game.PlayerData.m_csServerConfig.m_pi32HorseSkillExp;
        // Builds one line per entry of the server's experience table: the green experience amount
        // followed by the shared yellow multiplier, with lines joined by newlines. An empty table
        // clears the label.
        for (int i = 0; i < obtainExp.Length; i++)
        {
            if (i == 0)
            {
                valueStr = "[00ff00]" + obtainExp[i] + "[-] [ffff00]x" + pro;
            }
            else
            {
                valueStr += "\n[00ff00]" + obtainExp[i] + "[-] [ffff00]x" + pro;
            }
        }

        SlotObtainExp.text = valueStr;
    }

    private void ShowNextMutiple()
    {
        // The label is updated only when element 3 is positive. It then shows elements 4 and 3
        // divided by 100, so the config array needs at least five entries.
        if(Game.PlayerData.m_csServerConfig.m_pi32HorseSkillExpProb[3] > 0)
        NextMultiple.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseSpellUpgradePanel_next_upgrade_multiple,
            ((float)Game.PlayerData.m_csServerConfig.m_pi32HorseSkillExpProb[4] / 100).ToString(),
            ((float)Game.PlayerData.m_csServerConfig.m_pi32HorseSkillExpProb[3] / 100).ToString());
    }
    #region 技能抽取
    /// <summary>
    /// Returns true when any scroll holds item objects under its itemsList, meaning cards have been
    /// placed.
    /// </summary>
    private bool CanTakeBonus()
    {
        for (int i = 0; i < RandomSpellScrolls.Length; i++)
        {
            if (RandomSpellScrolls[i].itemsList.transform.childCount > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true while any scroll is still spinning.
    /// </summary>
    private bool IsRolling()
    {
        for (int i = 0; i < RandomSpellScrolls.Length; i++)
        {
            if (RandomSpellScrolls[i].IsRolling())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Handles a successful exchange. It locks the slots and rolls only the toggled scrolls to the
    /// new card ids from the horse data, clearing each toggle first.
    /// </summary>
    private void ChangeSlots()
    {
        UI.PlaySound("RandomScrollRoll");
        ScrollMask.enabled = true;
        BtnChangeSlot.SetActive(false);
        StartUpgradeName.transform.parent.gameObject.SetActive(false);
        uint[] cardId = Game.PlayerData.m_csHorse.m_pu32SkillCardId;
        for (int i = 0; i < RandomSpellScrolls.Length; ++i)
        {
            if (true == RandomSpellToggles[i].value)
            {
                RandomSpellToggles[i].value = false;
                RandomSpellScrolls[i].RollToAppointItem((int)(cardId[i] & 4095));
            }
        }
    }

    /// <summary>
    /// Once every scroll has stopped and at least one holds cards, it unlocks the slots and
    /// switches the panel to the get-reward state with the exchange cost shown.
    /// </summary>
    private void ScrollStop()
    {
        UI.PlaySound("RandomScrollStop");
        if (!IsRolling() && CanTakeBonus())
        {
            ScrollMask.enabled = false;
            ChangeCost.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseSpellUpgradePanel_change_consume_ingot,
                Game.PlayerData.m_csHorse.m_i32SkillCardExchangeRmbCost.ToString());
            BtnChangeSlot.SetActive(true);
            StartUpgradeName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.get_reward);
            StartUpgradeName.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Handles a successful claim. It returns the slots to the start-upgrade state, then shows each
    /// skill icon's new experience bar and gained experience. The update stops at the shortest of
    /// the icon, skill and experience arrays.
    /// </summary>
    private void TakeBonusSuccess()
    {
        ClearSlots();
        if (MountSpells != null)
        {
            cs_passive_skill_data[] spells = Game.PlayerData.m_csHorse.m_pcsPassiveSkill;
            int[] expNext = Game.PlayerData.m_HorseOperateAnswer.m_pi32SkillExp;
            for (int i = 0; i < MountSpells.Length && i < spells.Length && i < expNext.Length; i++)
            {
                MountSpells[i].ShowExpBar(spells[i]);
                MountSpells[i].ShowObtainExp(expNext[i]);
            }
        }
        ShowSlotObtainExp();
        ShowNextMutiple();
    }

    /// <summary>
    /// Handles a successful draw. Every scroll, toggled or not, rolls to the card ids carried in
    /// the operate answer, not the ones stored on the horse data.
    /// </summary>
    private void ResetSlots()
    {
        UI.PlaySound("SkillLevelUp");
        ScrollMask.enabled = true;
        BtnChangeSlot.SetActive(false);
        StartUpgradeName.transform.parent.gameObject.SetActive(false);
        uint[] cardId = Game.PlayerData.m_HorseOperateAnswer.m_pu32SkillCardId;
        for (int i = 0; i < RandomSpellScrolls.Length; ++i)
        {
            RandomSpellToggles[i].value = false;
            RandomSpellScrolls[i].RollToAppointItem((int)(cardId[i] & 4095));
        }
        UI.PlaySound("RandomScrollRoll");
    }

    /// <summary>
    /// Puts the panel in the start-upgrade state. The cost shows mount points, every scroll is
    /// emptied and its toggle cleared, and the mask blocks slot input.
    /// </summary>
    private void ClearSlots()
    {
        BtnChangeSlot.SetActive(false);
        StartUpgradeName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseSpellUpgradePanel_start_upgrade);
        StartUpgradeName.transform.parent.gameObject.SetActive(true);
        ChangeCost.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseSpellUpgradePanel_upgrade_spell_point_consume,
            Game.PlayerData.m_csHorse.m_i32SkillCardMoneyCost.ToString());
        for (int i = 0; i < RandomSpellScrolls.Length; i++)
        {
            RandomSpellToggles[i].value = false;
            RandomSpellScrolls[i].Clear();
        }
        ScrollMask.enabled = true;
    }

    /// <summary>
    /// Returns true when at least one skill with a non-zero id is below the level limit. Skills
    /// with id 0 are ignored.
    /// </summary>
    private bool CanUpgrade()
    {
        cs_passive_skill_data skill;
        for (int i = 0; i < Game.PlayerData.m_csHorse.m_pcsPassiveSkill.Length; i++)
        {
            skill = Game.PlayerData.m_csHorse.m_pcsPassiveSkill[i];
            if (skill.m_u32Id == 0)
            {
                continue;
            }

            if (skill.m_i32Level < Game.PlayerData.m_csHorse.m_i32SkillLevelupLimit)
            {
                return true;
            }
        }
        return false;
    }
    #endregion 技能抽取

    #region 按钮点击
    /// <summary>
    /// Shows the change button exactly when at least one toggle is on.
    /// </summary>
    public void SlotToggleChange()
    {
        for (int i = 0; i < RandomSpellToggles.Length; i++)
        {
            if (RandomSpellToggles[i].value == true)
            {
                BtnChangeSlot.SetActive(true);
                return;
            }
        }
        BtnChangeSlot.SetActive(false);
    }

    public void ChangeSlotClick()
    {
        // The ingot check runs first, so with too few ingots the lack popup appears even when no
        // slot is selected.
        if (Game.PlayerData.m_csHorse.m_i32SkillCardExchangeRmbCost > Game.PlayerData.m_i32RMB)
        {
            UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
            return;
        }

        bool cand = false;
        // chosen keeps the toggle states by slot index and is sent as the exchange selection.
        bool[] chosen = new bool[RandomSpellToggles.Length];
        for (int i = 0; i < RandomSpellToggles.Length; i++)
        {
            chosen[i] = RandomSpellToggles[i].value;
            if (RandomSpellToggles[i].value)
            {
                cand = true;
            }
        }
        if (!cand)
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.select_want_change_spell));
            return;
        }

        Game.NetworkRequest.RequestHorseSkillTorylleyChange(chosen);
        // The analytics call reports the cost and the balance left after it. That balance is
        // computed locally, before any server reply.
        DataEyeSDK.coinLost(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.horse_spell_change),
            Game.PlayerData.m_csHorse.m_i32SkillCardExchangeRmbCost, Game.PlayerData.m_i32RMB - Game.PlayerData.m_csHorse.m_i32SkillCardExchangeRmbCost, "rmb");
    }

    public void StartUpgradeClick()
    {
        // All toggles are cleared before either action, so a later exchange needs fresh
        // selections.
        for (int i = 0; i < RandomSpellToggles.Length; ++i)
        {
            RandomSpellToggles[i].value = false;
        }

        int eState = 0;
        // The state is read from the button label. If the text matches neither localized string,
        // eState stays 0 and the start-upgrade path runs.
        if (StartUpgradeName.text.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseSpellUpgradePanel_start_upgrade)))
        {
            eState = 0;
        }
        else if (StartUpgradeName.text.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.get_reward)))
        {
            eState = 1;
        }

        switch (eState)
        {
            case 0:
                if (!CanUpgrade())
                {
                    // When no skill can level up and m_u32NextGradID is above zero, the click does
                    // nothing. The max-level warning is shown only when it is zero.
                    if (Game.PlayerData.m_csHorse.m_u32NextGradID > 0)
                    {
                        return;
                    }
                    else
                    {
                        UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.horse_spell_level_max));
                        return;
                    }
                }

                if (Game.PlayerData.m_csHorse.m_i32SkillCardMoneyCost > Game.PlayerData.m_i32MountPoint)
                {
                    UI.PromptUI.ShowPopupPanel(PopupType.MOUNT_POINT_LACK);
                    return;
                }

                // The draw request is sent only while no card set is pending. With a set pending,
                // this path does nothing after the checks.
                if (0 == Game.PlayerData.m_csHorse.m_blSkillCardEnable)
                {
                    Game.NetworkRequest.RequestHorseSkillTorlley();
                    DataEyeSDK.itemConsume(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.horse_spell_point),
                        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.horse_spell_point),
                        Game.PlayerData.m_csHorse.m_i32SkillCardMoneyCost, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.horse_spell_upgrade));
                }
                break;
            case 1:
                // Claiming locks the slots and hides both buttons until the server answer arrives.
                ScrollMask.enabled = true;
                BtnChangeSlot.SetActive(false);
                StartUpgradeName.transform.parent.gameObject.SetActive(false);
                Game.NetworkRequest.RequestHorseSkillBonusTorylley();
                break;
            default:
                break;
        }
    }

    public void HelpClick()
    {
        UI.PromptUI.ShowLittleElfPanel(HELP_LittleElfType.HELP_MOUNT_SPELL_UP);
    }
    #endregion 按钮点击

}
