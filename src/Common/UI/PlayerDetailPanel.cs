/*
 * Shows another player's details from Game.PlayerData.m_OtherRoleInfoPanel: name, guild and rank,
 * level, combat power, arena rank, ten equipment icons, and 3D role and mount models under
 * m_kModeRoot. OnCreatePanel builds the equipment icons, then ShowPlayerDetail fills everything. A
 * player absent from the friend list gets a short view with the add-friend button, while a friend
 * also gets the property list and skill icons. FixedUpdate keeps both models' animation states
 * cycling, OnDestroyPanel destroys the models, and clicking a filled equipment icon opens its
 * detail panel.
 */
using UnityEngine;

public class PlayerDetailPanel : GamePanel
{
    public UIViewport m_kViewPort;
    public Transform m_kModeRoot;
    public UILabel m_kPlayerName;

    public UILabel playerNameLabel;
    public UILabel m_kGuildName;
    public UILabel playerLevelLabel;
    public UILabel fightAbilityLabel;
    public UILabel arenaRankLabel;
    public UILabel propertyLabel;
    public UISprite VipMark;
    public GameObject BtnAddFriend;
    public GameObject Container;
    public UIScrollView DragScrollView;
    public GameObject[] locks;
    public UISprite[] skillIco;
    public UILabel[] skillLevels;
    public Transform[] SlotParents;
    /// <summary>
    /// Role and mount models under m_kModeRoot; replaced by CreateRoleModel and CreateHorseModel
    /// and destroyed in OnDestroyPanel.
    /// </summary>
    private GameObject roleModel = null;
    private GameObject horseModel = null;
    /// <summary>
    /// Reference taken in OnCreatePanel; all later reads go through it.
    /// </summary>
    private cs_other_role_info_panel roleInfo;
    /// <summary>
    /// One icon per equipment slot; index i matches SlotParents[i] and m_pEquip[i].
    /// </summary>
    private ItemIcons[] equips = new ItemIcons[10];
    /// <summary>
    /// Last animation state returned by the csCommon switch helpers, fed back on the next call.
    /// </summary>
    string roleState = string.Empty;
    string horseState = string.Empty;

    void FixedUpdate()
    {
        // Each physics step passes the previous state in and keeps the returned one, so each call
        // sees the state left by the one before.
        roleState = csCommon.RoleAnimationSwitch(this.roleModel, roleState);
        horseState = csCommon.HorseAnimationSwitch(this.horseModel, horseState);
    }

    /// <summary>
    /// 显示玩家详细信息
    /// </summary>
    protected override void OnCreatePanel()
    {
        m_kViewPort.sourceCamera = GameUI.UICamera;
        m_kViewPort.enabled = true;

        // Icons must exist before ShowPlayerDetail, which fills equips by index.
        CreateItemIcons();
        roleInfo = Game.PlayerData.m_OtherRoleInfoPanel;

        // FriendIndex below 0 means the name is not in the friend list, which selects the short
        // view.
        bool isShort = Game.PlayerData.GetFriendPanel().FriendIndex(roleInfo.m_szRoleName) < 0;

        ShowPlayerDetail(isShort);
    }

    protected override void OnDestroyPanel()
    {
        // The null checks skip a mount that was never created, e.g. when the horse ID is 0; the
        // fields are cleared after destroying.
        if (this.roleModel != null)
        {
            GameUITool.DestroyImmediate(this.roleModel);
            this.roleModel = null;
        }
        if (this.horseModel != null)
        {
            GameUITool.DestroyImmediate(this.horseModel);
            this.horseModel = null;
        }
    }

    string GetGuildName(cs_other_role_info_panel roleInfo)
    {
        string str = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.nothing);
        // A null or empty guild name returns the localized nothing text. Otherwise ranks 0, 1 and
        // 2 append a bracketed title and any other rank appends none, e.g. rank 1 gives the name
        // followed by [vice president text].
        if (!string.IsNullOrEmpty(roleInfo.m_szGuildName))
        {
            str = roleInfo.m_szGuildName;
            switch (roleInfo.m_i16GuildMemRank)
            {
                case 0:
                    str += "[" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Guild_president) + "]";
                    break;
                case 1:
                    str += "[" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Guild_vice_president) + "]";
                    break;
                case 2:
                    str += "[" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Guild_knight) + "]";
                    break;
            }
        }

        return str;
    }

    private void CreateItemIcons()
    {
        // The prefab is loaded once and instantiated ten times, so SlotParents needs at least ten
        // entries.
        Object item = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
        {
            for (int i = 0; i < 10; i++)
            {
                GameObject itemIcon = GameObject.Instantiate(item) as GameObject;
                itemIcon.transform.parent = SlotParents[i];
                itemIcon.transform.localPosition = Vector3.zero;
                itemIcon.transform.localScale = Vector3.one;
                // Drags that start on an icon are passed to DragScrollView.
                itemIcon.AddComponent<UIDragScrollView>().scrollView = this.DragScrollView;
                equips[i] = itemIcon.GetComponent<ItemIcons>();
            }
        }
    }

    void ShowPlayerDetail(bool isShort)
    {
        if (isShort)
        {
            // Short view: scrolling is turned off and the add-friend button shown; Container,
            // properties and skills are left untouched.
            this.DragScrollView.enabled = false;
            this.BtnAddFriend.SetActive(true);
        }
        else
        {
            this.Container.SetActive(true);
            propertyLabel.text = ShowPropertyInfo(Game.PlayerData.GetOtherRoleEquipPanel());
            // Three skill slots: slots 0 and 1 show the skill icon when m_pcsSkill is set and the
            // lock otherwise; slot 2 is always locked. Level labels are cleared for all three.
            for (int i = 0; i < 3; i++)
            {
                this.skillLevels[i].text = string.Empty;
                if (i < 2)
                {
                    cs_skill skill = this.roleInfo.m_MainChar.m_pSkill.m_pSkillArray[i].m_pcsSkill;
                    if (skill != null)
                    {
                        this.locks[i].SetActive(false);
                        this.skillIco[i].spriteName = dbc.m_Table.GetSkillIcon(skill.m_u32Id);
                        this.skillIco[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        this.locks[i].SetActive(true);
                        this.skillIco[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    this.locks[i].SetActive(true);
                    this.skillIco[i].gameObject.SetActive(false);
                }
            }
        }
        // From here on both views fill the same header, equipment, head mark and models.
        playerNameLabel.text = this.roleInfo.m_szRoleName;
        m_kGuildName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PlayerDetail_GuildName, this.GetGuildName(this.roleInfo));

        m_kPlayerName.text = this.roleInfo.m_szRoleName;
        playerLevelLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level, "[ffff00]" + this.roleInfo.m_MainChar.m_i32Level);
        fightAbilityLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, "[ffff00]" + this.roleInfo.m_MainChar.GetCombatPower());
        // A ranking below 1 shows the localized nothing text; otherwise the rank in yellow.
        arenaRankLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PlayerDetail_ArenaRank, this.roleInfo.m_i32ArenaRanking < 1 ? (Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.nothing)) : ("[ffff00]" + this.roleInfo.m_i32ArenaRanking));

        //显示装备
        {
            for (int i = 0; i < 10; i++)
            {

                cs_item_data equipData = this.roleInfo.m_MainChar.m_pEquip[i];
                var btn = equips[i].GetComponent<ButtonCallBack>();
                // Empty slots get no click handler; the slot index is stored as text and parsed
                // back in SelectItemClick.
                btn.callBackFunction = equipData != null ? new ButtonCallBackFunction(SelectItemClick) : null;
                btn.parameter = i.ToString();
                equips[i].ItemInit(equipData, false);
            }
        }

        PlatformManager.ModifyOtherRoleHead(this.VipMark, roleInfo);
        // The role model is always rebuilt; the mount only when the horse ID is positive.
        this.CreateRoleModel(roleInfo.m_MainChar);
        this.CreateHorseModel(roleInfo.m_u32HorseID);

    }

    public void SelectItemClick(string param)
    {
        // param is the slot index string set in ShowPlayerDetail; the slot is re-read and checked
        // for null before opening equip_detail.
        cs_item_data itemData = this.roleInfo.m_MainChar.m_pEquip[int.Parse(param)];
        if (itemData != null)
        {
            GameUI.OpenPanel<cs_item_data, ZM_PACKAGE_TYPE, int, int>("equip_detail", itemData, ZM_PACKAGE_TYPE.END,-1,-1);
        }
    }

    /// <summary>
    /// 玩家属性
    /// </summary>
    string ShowPropertyInfo(cs_equip_panel playerEquip)
    {
        // Same combat lines as the local role panel, p_3 to p_13, without level, experience or
        // luck.
        string propertyInfo = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_3, playerEquip.m_i32HP.ToString()) +
        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_4, playerEquip.m_i32DamageMin + "~" + playerEquip.m_i32DamageMax) +
        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_5, playerEquip.m_i32Defense.ToString()) +
        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_6, playerEquip.m_i32HitLevel.ToString()) +
        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_7, playerEquip.m_i32EnemyLevel.ToString(), playerEquip.m_i32HitProb.ToString()) +
        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_8, playerEquip.m_i32DodgeLevel.ToString()) +
        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_9, playerEquip.m_i32EnemyLevel.ToString(), playerEquip.m_i32DodgeProb.ToString()) +
        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_10, playerEquip.m_i32CriLevel.ToString()) +
        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_11, playerEquip.m_i32EnemyLevel.ToString(), playerEquip.m_i32CriProb.ToString()) +
        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_12, playerEquip.m_i32CriDamage.ToString()) +
        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_13, playerEquip.m_i32EnemyLevel.ToString(), playerEquip.m_i32CriDamageProb.ToString());
        return propertyInfo;
    }

    void CreateRoleModel(cs_char_data roleData)
    {
        // Destroys any earlier role model first, then applies the animation switch at once so the
        // new model has a state before the next FixedUpdate.
        GameUITool.DestroyImmediate(roleModel);
        this.roleModel = GameUITool.CreateRoleModel(m_kModeRoot, (uint)roleData.m_i32Career, roleData.m_szPrefabSkinName, roleData.m_szPrefabWeaponName,true,true);
        roleState = csCommon.RoleAnimationSwitch(this.roleModel, roleState);
    }

    void CreateHorseModel(uint horseID)
    {
        // ID 0 leaves any existing mount untouched and creates none.
        if (horseID > 0)
        {
            GameUITool.DestroyImmediate(this.horseModel);
            this.horseModel = GameUITool.CreateMountModel(m_kModeRoot, dbc.m_Table.GetHorsePrefabSubName(horseID));
            horseState = csCommon.HorseAnimationSwitch(this.horseModel, horseState);
        }
    }

    public void AddFriendClick()
    {
        // Three outcomes: already a friend, list full (m_i32Num at or above m_i32Max), or a
        // network add-by-name request; the panel closes in every case.
        if (Game.PlayerData.GetFriendPanel().FriendIndex(roleInfo.m_szRoleName) > -1)
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.is_friend));
        }
        else if (Game.PlayerData.GetFriendPanel().m_i32Num >= Game.PlayerData.GetFriendPanel().m_i32Max)
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.friend_count_limit));
        }
        else
        {
            Game.NetworkRequest.RequestAddFriendByName(roleInfo.m_szRoleName);
        }

        this.CloseClick();
    }

    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }

}
