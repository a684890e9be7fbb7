/*
 * Drives a stage-entry panel for one level of a chapter, in either normal or elite mode. Init
 * stores the chapter index, level index, mode and close callback, writes the level's data into the
 * static BattleDataInfo, and fills labels, star toggles, drop icons and the mop-up controls. The
 * handlers StartFight, StartMopUp and StartMopUpMulitTimes re-read the level data and run an
 * ordered chain of checks, each of which can stop at a prompt. Only after all checks pass do they
 * send RequestBattleSmallCopy or open the comrade panel. Init must run first, since every handler
 * reads the indices and mode it sets; CloseClick destroys the spawned drop icons and then calls
 * the stored callback.
 */
using System;
using System.Collections;
using UnityEngine;




public class StartFightPanel : MonoBehaviour
{
    /// <summary>
    /// Ends up holding an empty string, a VIP or star requirement text, or a parenthesised unlock
    /// tip; it is written at the end of InitStarLevel.
    /// </summary>
    public UILabel OpenMopUpTips;
    public GameObject EliteDropTips;
    /// <summary>
    /// Fight button; InitStarLevel moves it to the mirror of the mop-up button's x position when it
    /// shows the mop-up button.
    /// </summary>
    public GameObject m_kBtnFight;
    /// <summary>
    /// Shown only by InitStarLevel; its local x also decides where the fight button is placed.
    /// </summary>
    public GameObject m_kBtnMopUp;
    public GameObject m_kBtnMopUp5Times;
    /// <summary>
    /// Visible only in elite mode, when no fights remain and the VIP table enables resetting for
    /// the player's VIP level.
    /// </summary>
    public GameObject BtnResetTimes;
    public UILabel textName;
    public UILabel RecommendPower;
    public UILabel costTili;
    public UILabel newOpen;
    public UILabel lianji;
    public UILabel time;
    public UILabel beAttack;
    public UILabel textCheck;
    /// <summary>
    /// Shows the remaining fight count as maximum minus used; its root LabelTimesRoot is shown only
    /// for limited type 1 levels.
    /// </summary>
    public UILabel FightTimesValue;
    public UILabel LabelTimesRoot;
    public UISprite hitSprite;
    public UISprite timeSprite;
    public UISprite hitedSprite;
    /// <summary>
    /// Indexed from 0 by star count; InitStarLevel turns on the first N entries, so N must not
    /// exceed the array length.
    /// </summary>
    public UIToggle[] StarLevelArray;
    public GameObject LabelItemsTitle;
    /// <summary>
    /// Parent for the icons that InitDropItems instantiates; Remove destroys all of its children.
    /// </summary>
    public Transform DropItemsRoot;

    public UILabel BottomDesc;

    /// <summary>
    /// Stored by Init and invoked by CloseClick after the drop icons are destroyed; it may be null.
    /// </summary>
    Callback mCallback;

    #region 副本类型 章节  小关索引 类型 start


    /// <summary>
    /// Holds the EN_CopyType value passed to Init. It is -1 until then, which matches neither
    /// Normal nor Much, so StartFight and the Init branches do nothing.
    /// </summary>
    int compainType = -1;

    /// <summary>
    /// 类型
    /// </summary>
    public int instanceType { get { return compainType; } }

    /// <summary>
    /// 章节（大关）
    /// </summary>
    public int sectionType { get { return _bigcopyindex; } }

    /// <summary>
    /// 索引（小关）
    /// </summary>
    public int barrierType { get { return _smallIndex; } }

    int _bigcopyindex; //记录从章节页面点击副本大图标传过来的大关索引
    int _smallIndex; //默认打开副本的索引  0到5 
    #endregion



    #region
    /// <param name="p_bigcopyindex">大关卡</param>
    /// <param name="p_smallcopyindex">小关卡</param>
    /// <param name="ct">副本类型</param>
    public void Init(int p_bigcopyindex, int p_smallcopyindex, int ct, Callback callback)
    {
        // Store the indices and mode first; every other method, including later button clicks,
        // reads these fields.
        _bigcopyindex = p_bigcopyindex;
        _smallIndex = p_smallcopyindex;
        compainType = ct;
        mCallback = callback;
        //设置状态
        if (compainType == (int)EN_CopyType.Normal)
        {
            // The fight type and the BattleDataInfo fields are shared static state. The click
            // handlers compare BattleDataInfo.smallbattleindex and bigbattleindex against
            // progress, so these fields must describe this panel's level.
            Game.Battle.type = ZM_FIGHT_DATA_TYPE.NORMAL;
            BattleDataInfo.battledata = Game.PlayerData.GetLevelNormalPanel((uint)_bigcopyindex, _smallIndex);
            BattleDataInfo.bigbattleindex = _bigcopyindex;
            BattleDataInfo.smallbattleindex = _smallIndex;
            BattleDataInfo.FightComradeName = null;

            // createNormal reads BattleDataInfo.battledata, so it must run after the assignments
            // above.
            createNormal();
        }
        else if (compainType == (int)EN_CopyType.Much)
        {
            Game.Battle.type = ZM_FIGHT_DATA_TYPE.ELITE;
            BattleDataInfo.battledata = Game.PlayerData.GetLevelElitePanel((uint)_bigcopyindex, _smallIndex);
            BattleDataInfo.bigbattleindex = _bigcopyindex;
            BattleDataInfo.smallbattleindex = _smallIndex;
            BattleDataInfo.FightComradeName = null;

                createHigh();
        }

        // Runs for any mode; with a mode other than Normal or Much, battledata is whatever an
        // earlier panel left in BattleDataInfo.
        RecommendPowerUpdate();
    
    }
    #endregion

    /// <summary>
    /// Fills the panel for a normal level: title, vigor cost, new-level badge, remaining fight
    /// count, drop icons and star toggles. All of these come from BattleDataInfo.battledata, the
    /// level table and the chapter's campaign progress.
    /// </summary>
    void createNormal()
    {
        EliteDropTips.SetActive(false);
        // The title is the level's position from InstanceLevelIndex inside an NGUI color tag
        // closed by [-], followed by the level name in brackets. Normal mode uses the index as
        // returned; elite mode adds 1.
        textName.text = "[ffff00]" + Game.PlayerData.InstanceLevelIndex(compainType, (int)_bigcopyindex, _smallIndex) + "[-]" + "【" + BattleDataInfo.battledata.m_szName + "】"; //设置关卡名称
        costTili.text = BattleDataInfo.battledata.m_i32VigorCost.ToString();

        // The new badge stays hidden while the role is below the required level, whatever the
        // progress is.
        if (BattleDataInfo.battledata.m_i32RequestRoleLevel > Game.PlayerData.m_MainChar.m_i32Level)
        {
            newOpen.gameObject.SetActive(false);
        }
        else
        {
            //刷新新开启
            if (_smallIndex == Game.PlayerData.m_pCampaignNormal[(int)_bigcopyindex].m_i32LevelProgress)
            {
                // Shown only on the level equal to the chapter's progress index; e.g. progress 3
                // marks level index 3 as new and no other.
                newOpen.gameObject.SetActive(true);
            }
            else
            {
                newOpen.gameObject.SetActive(false);
            }

        }
        // Type 1 levels with a positive maximum have a fight-count limit; a maximum of 0 hides the
        // counter entirely.
        if (dbc.m_Table.GetLevelNormalLevelType((uint)_bigcopyindex, _smallIndex) == 1 && BattleDataInfo.battledata.m_i32FightNumMax > 0)
        {
            // E.g. maximum 3 with 1 fight used shows 2; with 3 of 3 used it shows 0.
            int times = BattleDataInfo.battledata.m_i32FightNumMax - BattleDataInfo.battledata.m_i32FightNum;
            FightTimesValue.text = times.ToString();
            LabelTimesRoot.gameObject.SetActive(true);

            // The bottom description is set only on this limited branch.
            BottomDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.StartFightPanel_loot_universal_frag);
        }
        else
        {
            LabelTimesRoot.gameObject.SetActive(false);
        }

        //设置掉落信息
        uint itemid = dbc.m_Table.GetLevelNormalDropIconId((uint)_bigcopyindex, _smallIndex);
        // The level table gives up to three drop icon ids; InitDropItems skips any id of 0.
        uint itemid1 = dbc.m_Table.GetLevelNormalDropIconId2((uint)_bigcopyindex, _smallIndex);
        uint itemid2 = dbc.m_Table.GetLevelNormalDropIconId3((uint)_bigcopyindex, _smallIndex);
        // Icons are added under DropItemsRoot without clearing earlier ones, so a repeated Init
        // relies on Remove having run in between.
        InitDropItems(new uint[] { itemid, itemid1, itemid2 });
        //设置威望星级 刷新星级
        InitStarLevel(Game.PlayerData.m_pCampaignNormal[(int)_bigcopyindex].m_i32LevelStarNum[_smallIndex]);
    }

    /// <summary>
    /// Elite counterpart of createNormal, reading the elite table getters and m_pCampaignElite. It
    /// also shows the elite drop tip and decides whether the reset-times button is visible.
    /// </summary>
    void createHigh()
    {
        EliteDropTips.SetActive(true);
        // Same layout as the normal title, but it starts with the localized elite title text and
        // adds 1 to the index from InstanceLevelIndex.
        textName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.StartFightPanel_elite_title) + (Game.PlayerData.InstanceLevelIndex(compainType, (int)_bigcopyindex, _smallIndex) + 1) + "[-]" + "【" + BattleDataInfo.battledata.m_szName + "】"; //设置关卡名称
        costTili.text = BattleDataInfo.battledata.m_i32VigorCost.ToString();

        if (BattleDataInfo.battledata.m_i32RequestRoleLevel > Game.PlayerData.m_MainChar.m_i32Level)
        {
            newOpen.gameObject.SetActive(false);
        }
        else
        {
            //刷新新开启
            if (_smallIndex == Game.PlayerData.m_pCampaignElite[(int)_bigcopyindex].m_i32LevelProgress)
            {
                newOpen.gameObject.SetActive(true);
            }
            else
            {
                newOpen.gameObject.SetActive(false);
            }

        }
        //显示剩余次数
        if (dbc.m_Table.GetLevelEliteLevelType((uint)_bigcopyindex, _smallIndex) == 1 && BattleDataInfo.battledata.m_i32FightNumMax > 0)
        {
            int times = BattleDataInfo.battledata.m_i32FightNumMax - BattleDataInfo.battledata.m_i32FightNum;
            FightTimesValue.text = times.ToString();
            LabelTimesRoot.gameObject.SetActive(true);

            // The reset button appears only when no fights remain and the VIP entry for the
            // player's VIP level is above -1; e.g. 0 left with entry 0 shows it, while entry -1
            // hides it.
            if (times < 1)
            {
                bool isShow = Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.ResetEliteInstanceOpenLevel] > -1;
                BtnResetTimes.SetActive(isShow);
            }else
                BtnResetTimes.SetActive(false);
        }
        else
        {
            // Unlimited levels hide both the counter and the reset button.
            LabelTimesRoot.gameObject.SetActive(false);
            BtnResetTimes.SetActive(false);
        }

        //设置掉落信息
        uint itemid = dbc.m_Table.GetLevelEliteIconDropId((uint)_bigcopyindex, _smallIndex);
        uint itemid1 = dbc.m_Table.GetLevelEliteIconDropId2((uint)_bigcopyindex, _smallIndex);
        uint itemid2 = dbc.m_Table.GetLevelEliteIconDropId3((uint)_bigcopyindex, _smallIndex);
        // Elite drop ids come from the elite table getters, in the same three-slot order.
        InitDropItems(new uint[] { itemid, itemid1, itemid2 });


        //设置威望星级
        //刷新星级
        InitStarLevel(Game.PlayerData.m_pCampaignElite[(int)_bigcopyindex].m_i32LevelStarNum[_smallIndex]);
	}

    /// <summary>
    /// 刷新推荐战力
    /// </summary>
    public void RecommendPowerUpdate()
    {
        // The recommended value follows a shared prefix and is colored red when it exceeds the
        // role's combat power, green otherwise, so equal values show green. The uint is widened to
        // long for the comparison.
        RecommendPower.text = (long)BattleDataInfo.battledata.m_uiRecommendPower > Game.PlayerData.GetRoleCombatPower() ?
          "[ffbb00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.StartFightPanel_recommend_combat_power) + "[ff0000]" + BattleDataInfo.battledata.m_uiRecommendPower :
          "[ffbb00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.StartFightPanel_recommend_combat_power) + "[00ff00]" + BattleDataInfo.battledata.m_uiRecommendPower;
    }


    /// <summary>
    /// Refreshes the remaining-count display, re-reading the level data into BattleDataInfo first.
    /// The normal case updates only the number. The elite case also shows the counter and
    /// re-evaluates the reset button with the same VIP rule as createHigh. Other modes do nothing.
    /// </summary>
    public void ResetTimesUpdate()
    {
        switch (compainType)
        {
            case (int)EN_CopyType.Normal:
                // Re-fetch so the count uses current player data.
                BattleDataInfo.battledata = Game.PlayerData.GetLevelNormalPanel((uint)_bigcopyindex, _smallIndex);
                if (dbc.m_Table.GetLevelNormalLevelType((uint)_bigcopyindex, _smallIndex) == 1 && BattleDataInfo.battledata.m_i32FightNumMax > 0)
                {
                    int times = BattleDataInfo.battledata.m_i32FightNumMax - BattleDataInfo.battledata.m_i32FightNum;
                    FightTimesValue.text = times.ToString();
                }
                break;
            case (int)EN_CopyType.Much:
                BattleDataInfo.battledata = Game.PlayerData.GetLevelElitePanel((uint)_bigcopyindex, _smallIndex);
                if (dbc.m_Table.GetLevelEliteLevelType((uint)_bigcopyindex, _smallIndex) == 1 && BattleDataInfo.battledata.m_i32FightNumMax > 0)
                {
                    int times = BattleDataInfo.battledata.m_i32FightNumMax - BattleDataInfo.battledata.m_i32FightNum;
                    FightTimesValue.text = times.ToString();
                    LabelTimesRoot.gameObject.SetActive(true);
                    if (times < 1)
                    {
                        bool isShow = Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.ResetEliteInstanceOpenLevel] > -1;
                        BtnResetTimes.SetActive(isShow);
                    }
                    else
                        BtnResetTimes.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// 初始化威望等级
    /// </summary>
    /// <param name="level"></param>
    void InitStarLevel(int level)
    {
        // Turns on the first level toggles; e.g. 2 stars sets StarLevelArray[0] and [1].
        for (int i = 0; i < level; i++)
        {
            StarLevelArray[i].value = true;
        }
        // Type 2 levels return here, so their mop-up button and tip text are left untouched.
        switch (compainType)
        {
            case (int)EN_CopyType.Normal:
                if (dbc.m_Table.GetLevelNormalLevelType((uint)_bigcopyindex, _smallIndex) == 2) return;
                break;
            case (int)EN_CopyType.Much:
                if (dbc.m_Table.GetLevelEliteLevelType((uint)_bigcopyindex, _smallIndex) == 2) return;
                break;
        }
        
        
        string mopUpTips = null;
        // Three stars or more needs no VIP help. The tip is empty, and the button appears once
        // main task progress reaches the server's unlock value.
        if (level > 2)
        {
            mopUpTips = string.Empty;
            if (Game.PlayerData.m_i32MainTaskProgress >= Game.PlayerData.m_csServerConfig.m_u16OpenInstanceMopUp)
            {
                // Places the fight button at the negated x of the mop-up button, keeping y and z;
                // e.g. mop-up at 120 puts the fight button at -120.
                m_kBtnFight.transform.localPosition = new Vector3(-m_kBtnMopUp.transform.localPosition.x, m_kBtnFight.transform.localPosition.y, m_kBtnFight.transform.localPosition.z);
                m_kBtnMopUp.SetActive(true);
            }
        }
        else
        {
            // One or two stars allow mop-up only if the VIP exempt-from-3-stars entry is above -1
            // for the current VIP level. Otherwise the tip shows the VIP level returned by
            // GetOpenLevel for that privilege.
            if (level > 0)
            {
                if (Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.Exempt3StarsMopUpInstanceOpenLevel] > -1)
                {
                    mopUpTips = string.Empty;
                    if (Game.PlayerData.m_i32MainTaskProgress >= Game.PlayerData.m_csServerConfig.m_u16OpenInstanceMopUp)
                    {
                        m_kBtnFight.transform.localPosition = new Vector3(-m_kBtnMopUp.transform.localPosition.x, m_kBtnFight.transform.localPosition.y, m_kBtnFight.transform.localPosition.z);
                        m_kBtnMopUp.SetActive(true);
                    }
                }
                else
                {
                    int level1 = Game.PlayerData.VipPrerogative.GetOpenLevel(VIPPrerogativeDesc.Exempt3StarsMopUpInstanceOpenLevel);
                    mopUpTips = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.vip_not_full_star_mopup, level1.ToString());
                }
            }
            else
            {
                // Zero stars never show the button; only the tip text depends on whether the same
                // VIP privilege is enabled.
                if (Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.Exempt3StarsMopUpInstanceOpenLevel] > -1)
                {
                    mopUpTips = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.clearance_mopup);
                }
                else
                {
                    mopUpTips = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.full_star_mopup);
                }
            }
        }

        // Before the unlock progress is reached, the table's unlock tip is appended in
        // parentheses. It appears alone as (tip) when the text is empty, or on a new line after
        // existing text. mopUpTips is non-null here because every branch above assigns it.
        if (Game.PlayerData.m_i32MainTaskProgress < Game.PlayerData.m_csServerConfig.m_u16OpenInstanceMopUp)
        {
            mopUpTips = mopUpTips + (string.IsNullOrEmpty(mopUpTips) ? "(" : "\n(") + dbc.m_Table.GetTipsInfoName(71u) + ")";
        }
        OpenMopUpTips.text = mopUpTips;
    }

    /// <summary>
    /// 初始化掉落物品
    /// </summary>
    void InitDropItems(uint [] dropIdArray)
    {
        // Non-zero ids are counted first so the icons can be centered. startX is -(count-1)*73 and
        // each icon steps 146, so half a step lies on each side of 0. E.g. 3 ids give x = -146, 0,
        // 146; 2 ids give -73 and 73; 1 id gives 0.
        float startX = 0;
        int dropItemCount = 0;
        // Reading index 0 requires a non-empty array; both callers pass three ids.
        uint dropItemId = dropIdArray[0];
        for (int i = 0; i < dropIdArray.Length; i++)
        {
            dropItemId = dropIdArray[i];
            if (dropItemId != 0)
                dropItemCount += 1;
        }
        startX = (dropItemCount - 1) * -73;
        for (int i = 0; i < dropIdArray.Length; i++)
        {
            dropItemId = dropIdArray[i];
            if (dropItemId != 0)
            {
                // The items title is turned on by the first non-zero id; with no ids it keeps its
                // current state.
                if (!LabelItemsTitle.activeSelf)
                    LabelItemsTitle.gameObject.SetActive(true);
                // Each slot loads the ItemIcons prefab from the UI bundle and instantiates a fresh
                // copy under DropItemsRoot.
                UnityEngine.Object Instance = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
                UnityEngine.GameObject DropItem = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Instance);
                DropItem.transform.parent = DropItemsRoot;
                DropItem.transform.localPosition = new Vector3(startX, 0);
                DropItem.transform.localScale = Vector3.one;
                startX += 146;
                // NGUI routes clicks through colliders, so removing the collider leaves the icon
                // display-only.
                GameUITool.Destroy(DropItem.GetComponent<BoxCollider>());
                ItemIcons itemIcons = DropItem.GetComponent<ItemIcons>();
                // Which init call runs depends on the item type; types without a case here get no
                // init call.
                ZM_ITEM_TYPE itemType = Game.PlayerData.GetItemType(dropItemId);
                switch (itemType)
                {
                    case ZM_ITEM_TYPE.EQUIP:
                        itemIcons.BaseItemInit(dropItemId, true, 0, 0, null);
                        break;
                    case ZM_ITEM_TYPE.MaterialFrag:
                        itemIcons.MaterialFragInit(dropItemId, true, false, 0, null);
                        break;
                    case ZM_ITEM_TYPE.FASHION_ESSENCE:
                        itemIcons.FashionEssenceInit(dropItemId, true, false);
                        break;
                    case ZM_ITEM_TYPE.ITEM:
                        itemIcons.MountAdvancePillInit(dropItemId, true, false);
                        break;
                    case ZM_ITEM_TYPE.RUNESTONE:
                        itemIcons.BaseRunestoneInit(dropItemId, true);
                        break;
                    case ZM_ITEM_TYPE.EquipMaterial:
                        itemIcons.EquipMaterialInit(dropItemId, true, false, 0, null);
                        break;
                }
            }
        }
    }


    // 开始战斗
    public void StartFight()
    {
        // Dispatches by mode; any other compainType ignores the click.
        if (compainType == (int)EN_CopyType.Normal)
        {
            ClickHandlerNomal();
        }
        else if (compainType == (int)EN_CopyType.Much)
        {
            ClickHandlerHigh();
        }
	}

    void ClickHandlerNomal()
    {
        // The checks run in this order, and the first failing one shows its prompt and ends the
        // click: vigor, the type 2 rule, remaining fights, role level, full backpack, then combat
        // power.
        BattleDataInfo.battledata = Game.PlayerData.GetLevelNormalPanel((uint)_bigcopyindex, _smallIndex);
        if (BattleDataInfo.battledata.m_i32VigorCost > Game.PlayerData.m_i32Vigor)          //耐力判断
        {
            UI.PromptUI.ShowPopupPanel(PopupType.VIGOR_LACK);
        }
        else if (BattleDataInfo.smallbattleindex != Game.PlayerData.m_pCampaignNormal[(int)BattleDataInfo.bigbattleindex].m_i32LevelProgress && dbc.m_Table.GetLevelNormalLevelType((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex) == 2)
        {
            // A type 2 level can be fought only when it is the chapter's current progress level;
            // the indices come from BattleDataInfo as set by Init.
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.instance_challenge_only_once));
        }
        else if (dbc.m_Table.GetLevelNormalLevelType((uint)_bigcopyindex, _smallIndex) == 1 && BattleDataInfo.battledata.m_i32FightNumMax > 0 && BattleDataInfo.battledata.m_i32FightNumMax - BattleDataInfo.battledata.m_i32FightNum < 1)
        {
            // Passes mode, chapter and level to the popup as an ArrayList in that order.
            UI.PromptUI.ShowPopup(RewardPopupType.InstanceTimesLack, new System.Collections.ArrayList { compainType, _bigcopyindex, _smallIndex });
        }
        else if (BattleDataInfo.battledata.m_i32RequestRoleLevel > Game.PlayerData.m_MainChar.m_i32Level)
        {
            PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.need_level, BattleDataInfo.battledata.m_i32RequestRoleLevel.ToString()));
        }
        else if (Game.PlayerData.m_i32ItemNum >= Game.PlayerData.m_i32ItemGridNum)
        {
            // Blocks when the used item count reaches or exceeds the grid count, e.g. 100 of 100.
            UI.PromptUI.ShowBackpackFullPanel("FromCopy");
        }
        else if (BattleDataInfo.battledata.m_uiRecommendPower > Game.PlayerData.GetRoleCombatPower())
        {
            // Low combat power is not a hard stop here: StartNormalFight is passed to the tips
            // prompt instead of being called directly.
            UI.PromptUI.ShowLowCombatPowerTips(BattleDataInfo.battledata.m_uiRecommendPower, StartNormalFight);
        }
        else
        {
            StartNormalFight();
        }
    }

    private void StartNormalFight()
    {
        BattleDataInfo.FightComradeName = null;

        // If any fight friends are listed, the comrade panel opens instead of sending the request.
        // Otherwise the request goes out with 0 in the fourth argument and an empty name.
        if (Game.PlayerData.GetFightFriendPanel().i32Num > 0)
        {
            GameUI.OpenPanel("fight_comrade");
        }
        else
        {
            Game.NetworkRequest.RequestBattleSmallCopy(false, _bigcopyindex, _smallIndex, 0, string.Empty);
        }
    }

    /// <summary>
    /// Runs the same checks as the normal handler against elite data. The role level check comes
    /// before the type 2 rule, which changes which prompt wins when both fail.
    /// </summary>
    void ClickHandlerHigh()
    {
        BattleDataInfo.battledata = Game.PlayerData.GetLevelElitePanel((uint)_bigcopyindex, _smallIndex);
        if (BattleDataInfo.battledata.m_i32VigorCost > Game.PlayerData.m_i32Vigor)          //耐力判断
        {
            UI.PromptUI.ShowPopupPanel(PopupType.VIGOR_LACK);
        }
        else if (BattleDataInfo.battledata.m_i32RequestRoleLevel > Game.PlayerData.m_MainChar.m_i32Level)
        {
            PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.need_level, BattleDataInfo.battledata.m_i32RequestRoleLevel.ToString()));
        }
        else if (BattleDataInfo.smallbattleindex != Game.PlayerData.m_pCampaignElite[(int)BattleDataInfo.bigbattleindex].m_i32LevelProgress && dbc.m_Table.GetLevelEliteLevelType((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex) == 2)
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.instance_challenge_only_once));
        }
        else if (dbc.m_Table.GetLevelEliteLevelType((uint)_bigcopyindex, _smallIndex) == 1 && BattleDataInfo.battledata.m_i32FightNumMax > 0 && BattleDataInfo.battledata.m_i32FightNumMax - BattleDataInfo.battledata.m_i32FightNum < 1)
        {
            UI.PromptUI.ShowPopup(RewardPopupType.InstanceTimesLack, new System.Collections.ArrayList { compainType, _bigcopyindex, _smallIndex });
        }
        else if (Game.PlayerData.m_i32ItemNum >= Game.PlayerData.m_i32ItemGridNum)
        {
            UI.PromptUI.ShowBackpackFullPanel("FromCopy");
        }
        else if (BattleDataInfo.battledata.m_uiRecommendPower > Game.PlayerData.GetRoleCombatPower())
        {
            UI.PromptUI.ShowLowCombatPowerTips(BattleDataInfo.battledata.m_uiRecommendPower, StartELITEFight);
        }
        else
        {
            StartELITEFight();
        }
    }

    private void StartELITEFight()
    {
        BattleDataInfo.FightComradeName = null;
        if (Game.PlayerData.GetFightFriendPanel().i32Num > 0)
        {
            GameUI.OpenPanel("fight_comrade");
        }
        else
        {
            // Same as StartNormalFight, but passes 1 in the fourth argument.
            Game.NetworkRequest.RequestBattleSmallCopy(false, _bigcopyindex, _smallIndex, 1, string.Empty);
        }
    }

    // 开始扫荡
    public void StartMopUp()
    {
        cs_campaign_normal_data campaignData;

        // Picks campaign progress and level data by mode; any mode other than Normal is read as
        // elite.
        if (compainType == (int)EN_CopyType.Normal)
        {
            campaignData = Game.PlayerData.m_pCampaignNormal[(int)_bigcopyindex];
            BattleDataInfo.battledata = Game.PlayerData.GetLevelNormalPanel((uint)_bigcopyindex, _smallIndex);
        }
        else
        {
            campaignData = Game.PlayerData.m_pCampaignElite[(int)_bigcopyindex];
            BattleDataInfo.battledata = Game.PlayerData.GetLevelElitePanel((uint)_bigcopyindex, _smallIndex);
        }
        
        // Under three stars, mop-up is refused only when the VIP exempt entry for the current VIP
        // level is below 0; e.g. 2 stars with entry 0 passes.
        if (campaignData.m_i32LevelStarNum[_smallIndex] < 3 && Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.Exempt3StarsMopUpInstanceOpenLevel] < 0)
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.current_copy_not_full_star_cannot_mop_up));
        }
        else if (BattleDataInfo.battledata.m_i32VigorCost > Game.PlayerData.m_i32Vigor)          //耐力判断
        {
            UI.PromptUI.ShowPopupPanel(PopupType.VIGOR_LACK);
        }
        else if (BattleDataInfo.battledata.m_i32RequestRoleLevel > Game.PlayerData.m_MainChar.m_i32Level)
        {
            PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.need_level, BattleDataInfo.battledata.m_i32RequestRoleLevel.ToString()));
        }
        else if (((compainType == (int)EN_CopyType.Much && dbc.m_Table.GetLevelEliteLevelType((uint)_bigcopyindex, _smallIndex) == 1) || (compainType == (int)EN_CopyType.Normal && dbc.m_Table.GetLevelNormalLevelType((uint)_bigcopyindex, _smallIndex) == 1)) && BattleDataInfo.battledata.m_i32FightNumMax > 0 && BattleDataInfo.battledata.m_i32FightNumMax - BattleDataInfo.battledata.m_i32FightNum < 1)
        {
            UI.PromptUI.ShowPopup(RewardPopupType.InstanceTimesLack, new System.Collections.ArrayList { compainType, _bigcopyindex, _smallIndex });
        }
        else if (Game.PlayerData.m_i32ItemNum >= Game.PlayerData.m_i32ItemGridNum)
        {
            UI.PromptUI.ShowBackpackFullPanel("FromCopy");
        }
        else if (Game.PlayerData.m_csServerConfig.m_u16MopUpInstanceConsumeRmb > 0 && Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.FreeMopUpInstanceOpenLevel] < 0)
        {
            // When mop-up costs currency and the VIP free-mop-up entry is below 0, a cost popup is
            // shown with Remove passed to it, and no request is sent from here.
            UI.PromptUI.ShowPopupPanel(PopupType.INSTANCE_MOP_UP_CONSUME, Remove);
        }
        else
        {
            BattleDataInfo.FightComradeName = null;
            Game.PlayerData.m_GodLevelPanel.m_blSelfGodLevel = false;

            if (compainType == (int)EN_CopyType.Normal)
            {
                // Sends the request with the first argument true for mop-up, then dispatches
                // SetMopUpTimes with 1.
                Game.NetworkRequest.RequestBattleSmallCopy(true, _bigcopyindex, _smallIndex, (int)EN_CopyType.Normal, string.Empty);
                EventWrapper.Dispatch<int>(GameEvent.SetMopUpTimes, 1);
            }
            else if (compainType == (int)EN_CopyType.Much)
            {
                Game.NetworkRequest.RequestBattleSmallCopy(true, _bigcopyindex, _smallIndex, (int)EN_CopyType.Much, string.Empty);
                EventWrapper.Dispatch<int>(GameEvent.SetMopUpTimes, 1);
            }
        }
    }

    /// <summary>
    /// 扫荡5次
    /// </summary>
    public void StartMopUpMulitTimes()
    {
        cs_campaign_normal_data campaignData;

        // Mirrors StartMopUp with the same check order. The three-star rule here has no VIP
        // exemption, so any level under 3 stars is refused.
        if (compainType == (int)EN_CopyType.Normal)
        {
            campaignData = Game.PlayerData.m_pCampaignNormal[(int)_bigcopyindex];
            BattleDataInfo.battledata = Game.PlayerData.GetLevelNormalPanel((uint)_bigcopyindex, _smallIndex);
        }
        else
        {
            campaignData = Game.PlayerData.m_pCampaignElite[(int)_bigcopyindex];
            BattleDataInfo.battledata = Game.PlayerData.GetLevelElitePanel((uint)_bigcopyindex, _smallIndex);
        }

        if (campaignData.m_i32LevelStarNum[_smallIndex] < 3)
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.current_copy_not_full_star_cannot_mop_up));
        }
        else if (BattleDataInfo.battledata.m_i32VigorCost > Game.PlayerData.m_i32Vigor)          //耐力判断
        {
            UI.PromptUI.ShowPopupPanel(PopupType.VIGOR_LACK);
        }
        else if (BattleDataInfo.battledata.m_i32RequestRoleLevel > Game.PlayerData.m_MainChar.m_i32Level)
        {
            PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.need_level, BattleDataInfo.battledata.m_i32RequestRoleLevel.ToString()));
        }
        else if (((compainType == (int)EN_CopyType.Much && dbc.m_Table.GetLevelEliteLevelType((uint)_bigcopyindex, _smallIndex) == 1) || (compainType == (int)EN_CopyType.Normal && dbc.m_Table.GetLevelNormalLevelType((uint)_bigcopyindex, _smallIndex) == 1)) && BattleDataInfo.battledata.m_i32FightNumMax > 0 && BattleDataInfo.battledata.m_i32FightNumMax - BattleDataInfo.battledata.m_i32FightNum < 1)
        {
            UI.PromptUI.ShowPopup(RewardPopupType.InstanceTimesLack, new System.Collections.ArrayList { compainType, _bigcopyindex, _smallIndex });
        }
        else if (Game.PlayerData.m_i32ItemNum >= Game.PlayerData.m_i32ItemGridNum)
        {
            UI.PromptUI.ShowBackpackFullPanel("FromCopy");
        }
        else if (Game.PlayerData.m_csServerConfig.m_u16MopUpInstanceConsumeRmb > 0 && Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.FreeMopUpInstanceOpenLevel] < 0)
        {
            UI.PromptUI.ShowPopupPanel(PopupType.INSTANCE_MOP_UP_CONSUME, Remove);
        }
        else
        {
            BattleDataInfo.FightComradeName = null;
            Game.PlayerData.m_GodLevelPanel.m_blSelfGodLevel = false;

            if (compainType == (int)EN_CopyType.Normal)
            {
                Game.NetworkRequest.RequestBattleSmallCopy(true, _bigcopyindex, _smallIndex, (int)EN_CopyType.Normal, string.Empty);
                // Apart from the stricter star check, the only difference from the single mop-up
                // is this count of 5 in SetMopUpTimes.
                EventWrapper.Dispatch<int>(GameEvent.SetMopUpTimes, 5);
            }
            else if (compainType == (int)EN_CopyType.Much)
            {
                Game.NetworkRequest.RequestBattleSmallCopy(true, _bigcopyindex, _smallIndex, (int)EN_CopyType.Much, string.Empty);
                EventWrapper.Dispatch<int>(GameEvent.SetMopUpTimes, 5);
            }
        }
    }

    void Remove()
    {
        // Destroys every icon under DropItemsRoot; it runs on close and is also passed to the
        // mop-up cost popup.
        GameUITool.DestroyChildren(DropItemsRoot);
    }


    // 重置副本次数
    public void ResetTimesClick()
    {
        // Only elite mode responds, by opening the same times-lack popup the handlers use; normal
        // mode does nothing.
        switch (compainType)
        {
            case (int)EN_CopyType.Normal:
                break;
            case (int)EN_CopyType.Much:
                UI.PromptUI.ShowPopup(RewardPopupType.InstanceTimesLack, new System.Collections.ArrayList { compainType, _bigcopyindex, _smallIndex });
                break;
        }
    }

    public void CloseClick()
    {
        // Icons are destroyed before the callback runs; the callback is skipped when Init received
        // null.
        Remove();

        if (mCallback != null)
        {
            mCallback();
        }
    }
}
