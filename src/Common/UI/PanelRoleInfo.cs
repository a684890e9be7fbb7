/// <summary>
/// Shows the local player's role summary: arena rank, name, VIP head mark, 3D model, the first two
/// skill icons, a property list and the current server date. OnCreatePanel fills the fixed parts
/// and builds the model, which OnDestroyPanel removes. OnShowPanel fills properties, skills and the
/// date, then refreshes the date every 60 seconds. An ArenaInfoUpdate event re-renders the property
/// list; all values come from Game.PlayerData.
/// </summary>
public class PanelRoleInfo : GamePanel
{
    public UILabel rankLabel;
    public UILabel m_kLabelTime;
    public UILabel roleNameLabel;
    public UISprite[] skillIcos;
    public UnityEngine.GameObject[] locks;
    public UILabel propertyLabel;
    public UISprite VipMark;
    /// <summary>
    /// Model wrapper that CreateRoleModel fills and OnDestroyPanel removes.
    /// </summary>
    public GameModel Model;

    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.ArenaInfoUpdate, new Callback(this.OnArenaInfoUpdate));
        // A positive ranking shows the number; zero or negative shows the localized nothing text
        // in yellow via the [ffff00] color tag.
        this.rankLabel.text = Game.PlayerData.m_i32ArenaRanking > 0 ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RankPanelControl_arena_rank, Game.PlayerData.m_i32ArenaRanking.ToString()) : Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RankPanelControl_arena_rank, "[ffff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.nothing));
        this.roleNameLabel.text = Game.PlayerData.m_szRoleName;
        PlatformManager.ModifyMyHead(this.VipMark);
        this.CreateRoleModel();
    }

    protected override void OnDestroyPanel()
    {
        Model.Remove();
    }

    protected override void OnShowPanel()
    {
        this.ShowProperty();
        this.ShowSkillInfo();
        this.GameDateUpdate();
        // Unity calls the method by name, first after 60 s and then every 60 s, so renaming
        // GameDateUpdate breaks the refresh; the direct call above fills the label at once.
        InvokeRepeating("GameDateUpdate", 60, 60);
    }

    private void OnArenaInfoUpdate()
    {
        this.ShowProperty();
    }

    private void GameDateUpdate()
    {
        // Server UTC seconds plus the time zone offset in seconds, added to the Unix epoch; e.g.
        // 86400 + 0 gives Jan 2 1970, shown as "01/02".
        System.DateTime dt = System.DateTime.Parse("1970-01-01 00:00:00").AddSeconds(Game.PlayerData.GetServerUtc() + Game.PlayerData.m_csServerConfig.m_iTimeZoneOff);
        m_kLabelTime.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelRoleInfo_current_date, dt.ToString("MM/dd"));
    }

    private void CreateRoleModel()
    {
        cs_char_data mainData = Game.PlayerData.m_MainChar;

        Model.CreateRoleModel((uint)mainData.m_i32Career,mainData.m_szPrefabSkinName,mainData.m_szPrefabWeaponName,true,true,true,"dl-idle");
    }


    private void ShowSkillInfo()
    {
        cs_packet_skill_base[] packetSkills = Game.PlayerData.m_MainChar.m_pSkill.m_pSkillArray;
        cs_table table = dbc.m_Table;
        // Only the first two skill slots are shown; a slot with level 0 keeps the icon and lock as
        // they were before.
        for (int i = 0; i < 2; i++)
        {
            if (packetSkills[i].m_pcsSkill.m_i32SkillLevel != 0)
            {
                this.skillIcos[i].spriteName = table.GetSkillIcon(packetSkills[i].m_pcsSkill.m_u32Id);
                this.locks[i].SetActive(false);
            }
        }
    }


    /// <summary>
    /// 显示角色属性列表
    /// </summary>
    private void ShowProperty()
    {
        cs_equip_panel p = Game.PlayerData.GetEquipPanel();
        // The exp percentage uses float division, e.g. 250/1000 gives "25.00%". Lines p_7, p_9,
        // p_11 and p_13 pass the enemy level along with the matching probability.
        this.propertyLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.level, " [ffff00]" + Game.PlayerData.m_MainChar.m_i32Level + "[-]") +
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_1, Game.PlayerData.m_MainChar.m_i32Exp + "/" + Game.PlayerData.m_MainChar.m_i32LevelUpExp) +
            "[-][00ff00](" + ((float)Game.PlayerData.m_MainChar.m_i32Exp / Game.PlayerData.m_MainChar.m_i32LevelUpExp * 100).ToString("0.00") + "%)[-]" +
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_2, Game.PlayerData.m_FashionData.m_i32TotalLucky.ToString()) +
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_3, p.m_i32HP.ToString()) +
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_4, p.m_i32DamageMin + "~" + p.m_i32DamageMax) +
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_5, p.m_i32Defense.ToString()) +
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_6, p.m_i32HitLevel.ToString()) +
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_7, p.m_i32EnemyLevel.ToString(), p.m_i32HitProb.ToString()) +
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_8, p.m_i32DodgeLevel.ToString()) +
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_9, p.m_i32EnemyLevel.ToString(), p.m_i32DodgeProb.ToString()) +
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_10, p.m_i32CriLevel.ToString()) +
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_11, p.m_i32EnemyLevel.ToString(), p.m_i32CriProb.ToString()) +
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_12, p.m_i32CriDamage.ToString()) +
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.p_13, p.m_i32EnemyLevel.ToString(), p.m_i32CriDamageProb.ToString());
    }

    /// <summary>
    /// 弹出技能详情
    /// </summary>
    public void ShowSkillDetail()
    {
        cs_packet_skill_base[] packetSkills = Game.PlayerData.m_MainChar.m_pSkill.m_pSkillArray;
        // Unlike ShowSkillInfo, this checks every slot. The first learned skill opens the detail
        // panel and returns; otherwise a locked-spell warning shows.
        for (int i = 0; i < packetSkills.Length; i++)
        {
            if (packetSkills[i].m_pcsSkill.m_i32SkillLevel > 0)
            {
                GameUI.OpenPanel("player_spell_detail");
                return;
            }
        }
        UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.spell_lock));

    }

    private void Return()
    {
        GameUI.CloseCurrent();
    }
}
