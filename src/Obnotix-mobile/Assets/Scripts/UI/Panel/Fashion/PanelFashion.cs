/*
 * Runs the fashion (costume) screen: it lists every fashion slot in the player's package, previews
 * the selected one on a 3D role model, and shows its quality stars, attributes, upgrade cost,
 * skill and how to obtain it. The player's choice is kept as fashionIndexChosen, an index into
 * Game.PlayerData.m_FashionData.m_pcsPackageFashionBase, and almost every method reads the
 * selected fashion through it. OnShowPanel builds the whole view, and game events later refresh it
 * through InitFashionPanel, UpdateFashionList and CreateLevelStar. Button handlers send use,
 * unuse, level-up, spell and task-submit requests; the server's answer returns as an event that
 * redraws the panel. The snapshot oldFashionData and the baseline originalStarLevel are compared
 * with fresh data to show gained attributes and to animate a newly lit star.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TcpProto;

/// <summary>
/// Panel for the fashion screen; the public fields are scene references wired in the inspector, and
/// the private fields carry selection and comparison state between event callbacks.
/// </summary>
public class PanelFashion : GamePanel
{
    /// <summary>
    /// Parent of the instantiated ItemFashion rows; its parent must hold a UIPanel, whose clip
    /// offset LoadFashionList moves to scroll the list.
    /// </summary>
    public Transform AllFashionListRoot;

    /// <summary>
    /// Detail block for a fashion that is owned or timed (upgrade cost, current and next
    /// attributes); it and NotGetDetail are switched so that only one shows.
    /// </summary>
    public GameObject FashionUpgradeDetail;
    public GameObject NotGetDetail;

    public UISprite NoGetMaterial;
    public UILabel NoGetMaterialValue;
    public UILabel CurrentMaterialValue;
    public UISprite CurrentMaterial;
    public UILabel NotGetPropertyIncrease;
    public GameObject BuyButton;
    public UILabel BuyBtnName;
    public UILabel BuyDesc;

    public UILabel PropertyIncrease;
    public UILabel NextPropertyIncrease;

    public Transform LevelStarsRoot;
    public GameObject LevelStarsPrefab;

    public UILabel FashionUpgradeCostLabel;
    public UILabel PayFashionRmb;
    public GameObject UpgradeButton;
    public UILabel UpgradeButtonName;

    public GameObject FashionSpell;
    public GameObject FashionSpellMark;
    public UISprite FashionSpellIcon;
    public UILabel FashionSpellNameLabel;

    public GameObject PutOnButton;
    public GameObject GetOffButton;
    public GameObject ShareButton;

    public UILabel CurrentFashionName;

    /// <summary>
    /// Background of the acquisition-condition box; ResetConditionUI shrinks it to 336x70 when no
    /// condition rows exist.
    /// </summary>
    public UIWidget ConditionBgWidget;
    public GameObject ConditionItem;
    public UILabel ConditionTitle;
    public GameObject GetFashionButton;
    public UILabel GetFashionBtnName;
    public GameObject GetFashionSpellButton;
    public Transform ConditionListRoot;

    /// <summary>
    /// Switched on while the panel is shown and off when it is hidden.
    /// </summary>
    public GameObject CheckColliderObject;

    /// <summary>
    /// Countdown label for a timed fashion, filled every FixedUpdate from m_iExpireTime.
    /// </summary>
    public UILabel m_kExpireTime;

    /// <summary>
    /// The 3D character built at the city respawn point; it is rebuilt only when the skin prefab
    /// name in m_szDressPrefab changes.
    /// </summary>
    private GameObject roleModel;
    private string m_szDressPrefab;
    /// <summary>
    /// Animation state handed to csCommon.RoleAnimationSwitch and stored from its return value on
    /// each fixed step.
    /// </summary>
    private string roleState;
    /// <summary>
    /// The level-up effect instance; only one is kept, and an older one is destroyed before a new
    /// one is spawned.
    /// </summary>
    private GameObject effect;

    /// <summary>
    /// Set when the panel is opened in order to put on a newly gained fashion; OnShowPanel then
    /// floats that fashion's attributes.
    /// </summary>
    private bool bPutOn = false;
    /// <summary>
    /// Set by OnOpenPanel so that the next LoadFashionList highlights and scrolls to the requested
    /// fashion rather than the worn one; LoadFashionList resets it.
    /// </summary>
    private bool isSee = false;

    /// <summary>
    /// Clone of the selected fashion taken in FashionStateUpdate; FlyingAttribute subtracts its
    /// attributes from the fresh data after a level rise.
    /// </summary>
    private cs_package_fashion_base oldFashionData = null;

    /// <summary>
    /// Index into m_pcsPackageFashionBase, or -1 when nothing is selected; with -1 the role model
    /// shows the player's current skin.
    /// </summary>
    private int fashionIndexChosen = -1;
    /// <summary>
    /// Expiry moment of a timed fashion, compared with server UTC seconds; -1 makes the countdown
    /// label blank.
    /// </summary>
    private int m_iExpireTime = -1;
    /// <summary>
    /// Id of a task that is ready to submit, set by CreateConditionList and sent by
    /// GetFashionBtnClick; -1 means there is nothing to submit.
    /// </summary>
    private int taskId = -1;
    /// <summary>
    /// Star level last drawn by CreateLevelStar; a star animates only when the level is above this
    /// and the value is not -1.
    /// </summary>
    private int originalStarLevel = -1;
    /// <summary>
    /// Row objects keyed by the fashion's positionIndex as a string, used by FashionUpdate to set
    /// the highlight; a repeated key would make Dictionary.Add throw.
    /// </summary>
    private Dictionary<string, GameObject> listItems = new Dictionary<string, GameObject>();

    /// <summary>
    /// Layout of condition rows: row n sits at y = -105 + n * -70, so the third row (n = 2) lands
    /// at -245.
    /// </summary>
    private float firstConditionYPosition = -105.0f;
    private float conditionDistance = -70.0f;
    private float button2ConditionDistance = -70.0f;

    /// <summary>
    /// Runs every physics step: it refreshes the countdown text and advances the preview model's
    /// animation.
    /// </summary>
    void FixedUpdate()
    {
        // Seconds left before expiry; with m_iExpireTime at -1 this is negative, so the label is
        // cleared.
        int nval = m_iExpireTime - (int)Game.PlayerData.GetServerUtc();
        if (nval < 0)
        {
            this.m_kExpireTime.text = string.Empty;
        }
        else
        {
            this.m_kExpireTime.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.panel_fashion_out_off_data, ConvertString.TotalTimeString(nval));

            // Under 1800 seconds (30 minutes) the label's alpha tween is switched on so the text
            // blinks; it is only enabled here.
            if (nval < 1800 && m_kExpireTime.GetComponent<TweenAlpha>().enabled == false)
            {
                m_kExpireTime.GetComponent<TweenAlpha>().enabled = true;
            }
        }

        roleState = csCommon.RoleAnimationSwitch(roleModel, roleState);
    }

    //Life
    protected override void OnCreatePanel ()
    {
        // Registers the panel for event-driven refreshes and turns on the camera that renders the
        // preview character.
        RegisterEvent<int, bool> (GameEvent.OpenPanel, OnOpenPanel);

		RegisterEvent (GameEvent.FASHION_UPDATE, OnFashionDataUpdate);
		RegisterEvent (GameEvent.CharacterDataUpdate, OnCharacterDataUpdate);
		RegisterEvent<bool> (GameEvent.FASHION_UPGRADE, OnFashionEvolution);
        RegisterEvent(GameEvent.ROLE_ATTR, OnStarEssenceUpdate);

        LevelData.CityCharacterCameraObj.SetActive(true);

        this.GetFashionBtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_get_btn_name);
	}
		
	protected override void OnDestroyPanel ()
    {
        // Teardown: drops the snapshot, destroys the model and effect, and gives the screen back
        // to the city main UI.
        oldFashionData = null;

        if(null != roleModel)
        {
            GameUITool.DestroyImmediate(roleModel);
            roleModel = null;
        }

        if (effect != null)
        {
            GameUITool.DestroyImmediate(effect);
            effect = null;
        }

        CloseCharacterDress();
        UI.PromptUI.DestoryAttributeWarning();
        LevelData.CityCharacterCameraObj.SetActive(false);
    }

    /// <summary>
    /// Handles an OpenPanel request for a particular fashion; index -1 leaves the current selection
    /// untouched. With bPutOn the panel announces the fashion and at once asks the server to wear
    /// it.
    /// </summary>
    private void OnOpenPanel(int index, bool bPutOn)
    {
        if (index != -1)
        {
            fashionIndexChosen = index;
            this.bPutOn = bPutOn;
            isSee = true;
            if (bPutOn)
            {
                GetNewFashion();
                PutOnBtnClick();
            }
        }
    }

    /// <summary>
    /// Shows the "you got" prompt with the selected fashion's table name; it does nothing when
    /// nothing is selected.
    /// </summary>
    private void GetNewFashion()
    {
        if (fashionIndexChosen != -1)
        {
            cs_package_fashion_base fashion = (cs_package_fashion_base)Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen];

            UI.PromptUI.ShowGodsealUpgradePanel(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.fashion_get_some, dbc.m_Table.GetFashionName(fashion.m_u32ID)));
        }
    }

    /// <summary>
    /// Called when fashion data changes on the server. If the last command was SPELL, the activated
    /// skill's name is announced first.
    /// </summary>
    private void OnFashionDataUpdate()
    {
        if (Game.PlayerData.m_FashionOperate.m_u32CommandId == ZM_FASHION_OPERATE_COMMAND.SPELL)
        {
            cs_package_fashion_base fashion = (cs_package_fashion_base)Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen];
            UI.PromptUI.ShowGodsealUpgradePanel(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.fashion_activity_some, dbc.m_Table.GetSkillName(fashion.m_u32SkillId)));
        }

        // The attribute gain must be computed before InitFashionPanel, because FashionStateUpdate
        // replaces oldFashionData with a clone of the new data and the difference would then be
        // zero.
        if (fashionIndexChosen >= 0 && oldFashionData != null)
        {
            FlyingAttribute();
        }

        InitFashionPanel();
        UpdateFashionList();
        CreateLevelStar();
    }

    /// <summary>
    /// Character changes (such as level or VIP) can change fashion states and conditions, so the
    /// detail view and the rows are redrawn.
    /// </summary>
    private void OnCharacterDataUpdate()
    {
        InitFashionPanel();
        UpdateFashionList();
    }



    /// <summary>
    /// Reply to a level-up, upgrade or spell command. The upgrade button was disabled in
    /// UpgradeBtnClick while the request was pending, so it is enabled again first, whatever the
    /// result.
    /// </summary>
    private void OnFashionEvolution(bool isSuccess)
    {
        GameUITool.EnableButton(UpgradeButton.GetComponent<UIButton>(), UpgradeButtonName, true);

        switch (Game.PlayerData.m_FashionOperate.m_u32CommandId)
        {
            case ZM_FASHION_OPERATE_COMMAND.LEVELUP:
                break;
            case ZM_FASHION_OPERATE_COMMAND.UPGRADE:
                if (isSuccess)
                {
                    UpgradeFashionEffect();
                    cs_package_fashion_base fashion = (cs_package_fashion_base)Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen];
                    // The quality tip uses m_i32Level + 1 as the level passed to
                    // GetFashionQualityName.
                    UI.PromptUI.ShowGodsealUpgradePanel(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.fashion_quality_of_fashion, ConvertString.GetFashionQualityName(fashion.m_i32Level + 1)));
                }
                else
                    PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.fashion_advanced_failure));
                break;
            case ZM_FASHION_OPERATE_COMMAND.SPELL:
                if (isSuccess)
                {
                    UpgradeFashionEffect();
                }
                break;

        }

    }

    /// <summary>
    /// Role-attribute updates can change essence counts and costs, so the state view is rebuilt
    /// when a valid fashion is selected.
    /// </summary>
    private void OnStarEssenceUpdate()
    {
        if (fashionIndexChosen >= 0 && Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen] != null)
        {
            FashionStateUpdate();
        }
    }

    /// <summary>
    /// Called each time the panel becomes visible; it builds the preview, the detail view and the
    /// list from current player data.
    /// </summary>
    protected override void OnShowPanel ()
    {
        if (fashionIndexChosen != -1)
        {
            cs_package_fashion_base fashion = (cs_package_fashion_base)Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen];
            if (bPutOn && fashion != null && fashion.m_pBattleAttr != null)
            {
                // GetAttrDesc returns one attribute per line; each line is coloured green with an
                // NGUI colour tag and floated on screen.
                string str = ConvertString.GetAttrDesc(fashion.m_pBattleAttr, "+");
                string[] infos = str.Split('\n');
                if (infos != null)
                {
                    for (int i = 0; i < infos.Length; i++)
                    {
                        infos[i] = "[00FF00]" + infos[i];
                    }

                    UI.PromptUI.ShowAsyncAttributeWarning(infos, Vector3.zero);
                }

            }
        }

        // Clears any disabled state left from a level-up request that was not answered before the
        // panel was hidden.
        GameUITool.EnableButton(UpgradeButton.GetComponent<UIButton>(), UpgradeButtonName, true);

        ShowCharacterDress();

        InitFashionPanel();
        LoadFashionList();

        // InitFashionPanel may have just picked the worn fashion, so this check covers that case
        // too. Taking the current level as the baseline stops the star animation from playing on
        // opening.
        if (fashionIndexChosen != -1)
        {
            cs_package_fashion_base fashion = (cs_package_fashion_base)Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen];
            originalStarLevel = fashion.m_i32Level;
        }

        CreateLevelStar();
        CheckColliderObject.SetActive(true);
    }

    /// <summary>
    /// Hiding removes the effect and the floating attribute text, but the role model and list stay
    /// for the next show.
    /// </summary>
    protected override void OnHidePanel()
    {
        if (effect != null)
        {
            GameUITool.DestroyImmediate(effect);
            effect = null;
        }
        CheckColliderObject.SetActive(false);
        UI.PromptUI.DestoryAttributeWarning();
    }

    /// <summary>
    /// With no fashion worn (id 0), every detail block is hidden and the player's own model is
    /// built. Otherwise, if nothing is selected yet, the worn fashion becomes the selection.
    /// FashionUpdate still runs in both cases, so a selection made earlier shows its details again.
    /// </summary>
    private void InitFashionPanel()
    {
        if (Game.PlayerData.m_FashionData.m_u32FashionID == 0)
        {
            CreateRoleModel();
            FashionUpgradeDetail.SetActive(false);
            NotGetDetail.SetActive(false);
            CurrentFashionName.transform.parent.gameObject.SetActive(false);
            FashionSpell.SetActive(false);
            ConditionBgWidget.gameObject.SetActive(false);
            CurrentMaterial.gameObject.SetActive(false);
            PayFashionRmb.text = string.Empty;
            ShareButton.SetActive(false);
        }
        else if (fashionIndexChosen == -1)
        {
            // GetFashion looks up the worn fashion by id; its m_i32Index is the slot number used
            // as fashionIndexChosen.
            fashionIndexChosen = Game.PlayerData.m_FashionData.GetFashion((uint)Game.PlayerData.m_FashionData.m_u32FashionID).m_i32Index;
        }

        FashionUpdate();
    }

    /// <summary>
    /// Moves the list highlight to the selected row, fills in the details when something is
    /// selected, and makes sure the role model matches the selection.
    /// </summary>
    public void FashionUpdate()
    {
        foreach (string key in listItems.Keys)
        {
            if (key == fashionIndexChosen.ToString())
            {
                listItems[key].GetComponent<ItemFashion>().ChooseState(true);
            }
            else
            {
                listItems[key].GetComponent<ItemFashion>().ChooseState(false);
            }
        }

        if (fashionIndexChosen != -1)
        {
            ShowFashionDetail();
        }

        CreateRoleModel();
    }

    /// <summary>
    /// The parent of CurrentFashionName is the name bar, which InitFashionPanel hides when no
    /// fashion is worn.
    /// </summary>
    private void ShowFashionDetail()
    {
        CurrentFashionName.transform.parent.gameObject.SetActive(true);
        UpdateFashionSpell();
        FashionStateUpdate();
    }

    /// <summary>
    /// Rebuilds the buttons and detail blocks from the selected fashion's m_iState.
    /// CreateConditionList must run first, because ShowBuyButton checks whether it left the get
    /// button active.
    /// </summary>
    private void FashionStateUpdate()
    {
        CreateConditionList();

        cs_package_fashion_base _cs_package_fashion_base = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen];
        // Snapshot used later by FlyingAttribute to work out how much each attribute rose.
        oldFashionData = (cs_package_fashion_base)_cs_package_fashion_base.Clone();

        if (Game.PlayerData.m_FashionData.m_u32FashionID == _cs_package_fashion_base.m_u32ID)
        {
            PutOnButton.SetActive(false);
            GetOffButton.SetActive(true);
        }
        else
        {
            PutOnButton.SetActive(true);
            GetOffButton.SetActive(false);
        }

        ShareButton.SetActive(config.channel == CHANNEL_TYPES.msdk);

        UpgradeButton.SetActive(true);
        BuyButton.SetActive(false);

        // Cleared here and set again only in the timed branch below, so switching away from a
        // timed fashion blanks the countdown.
        m_iExpireTime = -1;

        switch (_cs_package_fashion_base.m_iState)
        {
            // Fashions that are not owned and are only shown or for sale cannot be worn, so both
            // wear buttons and sharing are hidden and a buy button may appear.
            case ZM_PACKAGE_FASHION_STATE.FASHION_NOGET_SHOW:
            case ZM_PACKAGE_FASHION_STATE.FASHION_NOGET_BUY:
                NotGetDetail.SetActive(true);
                FashionUpgradeDetail.SetActive(false);
                UpdateCurrentProperty(null);
                NextPropertyIncrease.text = string.Empty;
                PutOnButton.SetActive(false);
                GetOffButton.SetActive(false);
                ShareButton.SetActive(false);
                ShowBuyButton(_cs_package_fashion_base);
                break;
            // Not owned, but gated by level or time; the wear buttons keep the state set above.
            case ZM_PACKAGE_FASHION_STATE.FASHION_NOGET_LEVEL:
                NotGetDetail.SetActive(true);
                FashionUpgradeDetail.SetActive(false);
                UpdateCurrentProperty(null);
                NextPropertyIncrease.text = string.Empty;
                break;
            case ZM_PACKAGE_FASHION_STATE.FASHION_NOGET_TIME:
                NotGetDetail.SetActive(true);
                FashionUpgradeDetail.SetActive(false);
                UpdateCurrentProperty(null);
                NextPropertyIncrease.text = string.Empty;
                break;
            // Owned: UpdateNextProperty runs first as the argument, so the current attributes list
            // only those that the next level changes.
            case ZM_PACKAGE_FASHION_STATE.FASHION_GET:
                NotGetDetail.SetActive(false);
                FashionUpgradeDetail.SetActive(true);
                UpdateCurrentProperty(UpdateNextProperty());
                CreateFashionSpellCondition(_cs_package_fashion_base);

                // 35 is the level cap; the cost label set by UpdateCurrentProperty is replaced
                // with "full level" and moved to the left pivot at x = -8.
                if (_cs_package_fashion_base.m_i32Level >= 35)
                {
                    UpgradeButton.SetActive(false);
                    FashionUpgradeCostLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_full_level);
                    FashionUpgradeCostLabel.pivot = UIWidget.Pivot.Left;
                    FashionUpgradeCostLabel.transform.localPosition = new Vector3(-8, FashionUpgradeCostLabel.transform.localPosition.y, FashionUpgradeCostLabel.transform.localPosition.z);
                }
                else
                {
                    // At the top level of the current quality tier the next step is an advance
                    // rather than another star, so the button text changes; UpgradeBtnClick opens
                    // the advance popup for the same level.
                    if (_cs_package_fashion_base.m_i32Level == ConvertString.GetFashionQualityHightMaxLevel(_cs_package_fashion_base.m_i32Level))
                    {
                        UpgradeButtonName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_advance_spell);
                    }
                    else
                    {
                        UpgradeButtonName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_advance_star);
                    }

                    // A negative essence index means the fashion has no upgrade material, so it
                    // cannot be levelled.
                    if (_cs_package_fashion_base.m_i32EssenceIndex < 0)
                    {
                        UpgradeButton.SetActive(false);
                    }
                }
                break;
            default:
                // Any positive state outside the named ones is read as the expiry moment of a
                // timed fashion, which feeds the FixedUpdate countdown.
                if (0 < _cs_package_fashion_base.m_iState)
                {
                    m_iExpireTime = (int)_cs_package_fashion_base.m_iState;
                    NotGetDetail.SetActive(false);
                    FashionUpgradeDetail.SetActive(true);
                    UpdateCurrentProperty(null);
                    NextPropertyIncrease.text = string.Empty;
                }
                else
                {
                    GetOffButton.SetActive(false);
                    PutOnButton.SetActive(false);
                }
                break;
        }

        ShareButton.SetActive(false);
    }

    /// <summary>
    /// The buy button shows only when no get button is active, the fashion needs a VIP level above
    /// 0 to buy, and the player's VIP level is at least that; the description shows the m_i32BuyRmb
    /// price in green.
    /// </summary>
    private void ShowBuyButton(cs_package_fashion_base fashionBase)
    {
        if (!this.GetFashionButton.activeInHierarchy && fashionBase.m_sbBuyNeedVipLevel > 0 && Game.PlayerData.m_i32VipLevel >= fashionBase.m_sbBuyNeedVipLevel)
        {
            this.BuyBtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_buy_button_name);
            this.BuyButton.SetActive(true);
            this.BuyDesc.text = "[00ff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_buy_desc, fashionBase.m_i32BuyRmb.ToString());
        }
        else
        {
            this.BuyButton.SetActive(false);
        }
    }

    /// <summary>
    /// Redraws the quality stars for the selected fashion. The early returns leave
    /// originalStarLevel untouched.
    /// </summary>
    private void CreateLevelStar()
    {
        if (fashionIndexChosen == -1)
        {
            return;
        }

        GameUITool.DestroyChildren(LevelStarsRoot);
        cs_package_fashion_base _cs_package_fashion_base = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen];

        if (_cs_package_fashion_base.m_i32EssenceIndex < 0)
        {
            return;
        }

        GameObject go = null;
        // Stars are counted inside the current quality tier. If the two tier helpers returned 10
        // and 20 for level 13, iNowStarLevel would be 3 and iMaxStarLevel 10, so 9 stars are made
        // and the first 2 are lit.
        int iNowStarLevel = _cs_package_fashion_base.m_i32Level - ConvertString.GetFashionQualityLowMaxLevel(_cs_package_fashion_base.m_i32Level);
        int iMaxStarLevel = ConvertString.GetFashionQualityHightMaxLevel(_cs_package_fashion_base.m_i32Level) - ConvertString.GetFashionQualityLowMaxLevel(_cs_package_fashion_base.m_i32Level);
        // At most 11 tier steps are drawn, which is 10 star objects.
        iMaxStarLevel = (iMaxStarLevel > 11) ? 11 : iMaxStarLevel;
        for (int i = 0; i < iMaxStarLevel - 1; ++i)
        {
            go = Instantiate(LevelStarsPrefab) as GameObject;
            go.SetActive(true);
            go.transform.parent = LevelStarsRoot;
            go.transform.localScale = Vector3.one;
            if (i < iNowStarLevel - 1)
            {
                go.GetComponent<UISprite>().spriteName = "image91";
                // Only the last lit star plays the scale tween and sound, and only when the level
                // rose since the last draw.
                if (i == iNowStarLevel - 2)
                {
                    if (_cs_package_fashion_base.m_i32Level > originalStarLevel && originalStarLevel != -1)
                    {
                        UI.PlaySound("GetReward");
                        go.GetComponent<TweenScale>().PlayForward();
                    }
                }
            }
        }
        if (LevelStarsRoot.childCount > 0)
        {
            LevelStarsRoot.GetComponent<UIGrid>().Reposition();
        }

        // Updating the baseline makes the animation play once per rise, not on every redraw.
        originalStarLevel = _cs_package_fashion_base.m_i32Level;
    }

    /// <summary>
    /// Sets the condition title (null keeps the old one) and decides which action buttons appear,
    /// based on how many condition rows exist.
    /// </summary>
    private void ResetConditionUI(string title, bool bShowGetBtn, bool bShowGetSpellBtn)
    {
        int iCount = ConditionListRoot.childCount;

        if (title != null)
        {
            ConditionTitle.text = title;
        }

        if (iCount == 0)
        {
            ConditionBgWidget.SetDimensions(336, 70);
            GetFashionButton.SetActive(false);
            GetFashionSpellButton.SetActive(false);

        }
        else
        {
            // A claimable task replaces the spending-progress text, so the two do not show
            // together.
            if (bShowGetBtn)
            {
                PayFashionRmb.text = string.Empty;
            }

            GetFashionButton.SetActive(bShowGetBtn);
            GetFashionSpellButton.SetActive(bShowGetSpellBtn);
        }
    }

    /// <summary>
    /// Rebuilds the acquisition-condition rows for the selected fashion. A task id carries its task
    /// type in the bits 0x01ff0000 and its step order in the low byte; the type is matched against
    /// the three fashion task tables, whose branches differ only in table and progress fields.
    /// </summary>
    private void CreateConditionList()
    {
        PayFashionRmb.text = string.Empty;

        if (fashionIndexChosen < 0)
        {
            return;
        }

        GameUITool.DestroyChildren(ConditionListRoot);
        cs_package_fashion_base _cs_package_fashion_base = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen];
        uint[] fashionTasks = dbc.m_Table.GetFashionTaskLisk(_cs_package_fashion_base.m_u32ID);
        // A fashion with no task list shows its price description as the title with no rows, so
        // ResetConditionUI shrinks the box and hides the buttons.
        if (fashionTasks == null || fashionTasks.Length <= 0)
        {
            ConditionBgWidget.gameObject.SetActive(true);
            ResetConditionUI(dbc.m_Table.GetFashionPriceDec(_cs_package_fashion_base.m_u32ID), false, false);
            return;
        }

        ConditionBgWidget.gameObject.SetActive(true);

        int iCount = 0;
        string sDes = string.Empty;
        float yPostion = firstConditionYPosition;

        int taskCount = fashionTasks.Length;

        //等级任务
        if ((fashionTasks[0] & 0x01ff0000) == dbc.m_Table.m_csTableFashion1Task.m_Id)
        {
            // If an earlier fashion in the same task chain is still not owned, the title names it
            // and no rows are drawn.
            if (CheckPreviousFashionState(dbc.m_Table.m_csTableFashion1Task.m_Id))
            {
                return;
            }

            for (int i = 0; i < taskCount; i++)
            {
                // A step whose order byte is below the player's progress counter is finished;
                // iCount counts these rows.
                if ((fashionTasks[i] & 0x000000ff) < Game.PlayerData.m_Fashion1TaskProgress)
                {
                    sDes = dbc.m_Table.GetFashion1TaskDesc(fashionTasks[i]);
                    CreateConditionItem(sDes, true, fashionTasks[i], 1);
                    iCount++;
                }
            }

            if (Game.PlayerData.m_Fashion1TaskArray == null || Game.PlayerData.m_Fashion1TaskArray.Count == 0)
            {
                return;
            }

            // Only the first entry of the player's task array for this type is read, as the task
            // currently in progress.
            cs_task_base task = (cs_task_base)Game.PlayerData.m_Fashion1TaskArray[0];

            switch (task.m_i32State)
            {
                // SHOW: the chain has not started, so the title shows the role level asked by the
                // first task.
                case ZM_TASK_STATE.SHOW:
                    ResetConditionUI(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_level_condition, dbc.m_Table.GetFashion1TaskRoleLevelRequest(fashionTasks[0]).ToString()), false, false);
                    break;
                case ZM_TASK_STATE.ALREADY:
                    for (int i = 0; i < taskCount; i++)
                    {
                        if (fashionTasks[i] == task.m_u32ID)
                        {
                            sDes = dbc.m_Table.GetFashion1TaskDesc(task.m_u32ID);

                            // A task with a required pass count gets progress in brackets, for
                            // example "(2/5)".
                            if (task.m_i32RequestPassNum > 0)
                            {
                                sDes += "(" + task.m_i32PassNum + "/" + task.m_i32RequestPassNum + ")";
                            }

                            CreateConditionItem(sDes, false, task.m_u32ID, 1);

                            ResetConditionUI(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_get_condition, iCount.ToString(), taskCount.ToString()), false, false);
                        }
                    }
                    break;
                // SUBMIT: the row is added only when every other step is already finished (iCount
                // == taskCount - 1); the get button appears and taskId holds the task for
                // GetFashionBtnClick.
                case ZM_TASK_STATE.SUBMIT:
                    for (int i = 0; i < taskCount; i++)
                    {
                        if (fashionTasks[i] == task.m_u32ID && iCount == (taskCount - 1))
                        {
                            sDes = dbc.m_Table.GetFashion1TaskDesc(task.m_u32ID);
                            CreateConditionItem(sDes, true, task.m_u32ID, 1);

                            ResetConditionUI(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_get_condition, taskCount.ToString(), taskCount.ToString()), true, false);
                            taskId = (int)task.m_u32ID;
                        }
                    }
                    break;
            }
        }
        //战力任务
        else if ((fashionTasks[0] & 0x01ff0000) == dbc.m_Table.m_csTableFashion2Task.m_Id)
        {
            if (CheckPreviousFashionState(dbc.m_Table.m_csTableFashion2Task.m_Id))
            {
                return;
            }

            for (int i = 0; i < taskCount; i++)
            {
                if ((fashionTasks[i] & 0x000000ff) < Game.PlayerData.m_Fashion2TaskProgress)
                {
                    sDes = dbc.m_Table.GetFashion2TaskDesc(fashionTasks[i]);
                    CreateConditionItem(sDes, true, fashionTasks[i], 2);
                    iCount++;
                }
            }

            if (Game.PlayerData.m_Fashion2TaskArray == null || Game.PlayerData.m_Fashion2TaskArray.Count == 0)
            {
                return;
            }
            cs_task_base task = (cs_task_base)Game.PlayerData.m_Fashion2TaskArray[0];

            switch (task.m_i32State)
            {
                case ZM_TASK_STATE.SHOW:
                    // SHOW for the combat-power chain: the title shows the power asked by the
                    // first task.
                    ResetConditionUI(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_power_condition, dbc.m_Table.GetFashion2TaskCombatPowerRequest(fashionTasks[0]).ToString()), false, false);
                    break;
                case ZM_TASK_STATE.ALREADY:
                    for (int i = 0; i < taskCount; i++)
                    {
                        if (fashionTasks[i] == task.m_u32ID)
                        {
                            sDes = dbc.m_Table.GetFashion2TaskDesc(task.m_u32ID);

                            if (task.m_i32RequestPassNum > 0)
                            {
                                sDes += "(" + task.m_i32PassNum + "/" + task.m_i32RequestPassNum + ")";
                            }

                            CreateConditionItem(sDes, false, task.m_u32ID, 2);
                            ResetConditionUI(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_get_condition, iCount.ToString(), taskCount.ToString()), false, false);
                        }
                    }
                    break;
                case ZM_TASK_STATE.SUBMIT:
                    for (int i = 0; i < taskCount; i++)
                    {
                        if (fashionTasks[i] == task.m_u32ID && iCount == (taskCount - 1))
                        {
                            sDes = dbc.m_Table.GetFashion2TaskDesc(task.m_u32ID);
                            CreateConditionItem(sDes, true, task.m_u32ID, 2);

                            ResetConditionUI(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_get_condition, taskCount.ToString(), taskCount.ToString()), true, false);
                            taskId = (int)task.m_u32ID;
                        }
                    }
                    break;
            }
        }
        //花费元宝任务
        else if ((fashionTasks[0] & 0x01ff0000) == dbc.m_Table.m_csTableFashion3Task.m_Id)
        {
            // The spending chain also shows total spending against the target, but only for a
            // fashion that is neither owned nor timed.
            if (_cs_package_fashion_base.m_iState != ZM_PACKAGE_FASHION_STATE.FASHION_GET && _cs_package_fashion_base.m_iState <= 0)
            {
                PayFashionRmb.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_rmb_consume) + "[ffff00]" + Game.PlayerData.m_uiRmbCostTotal + "/" + dbc.m_Table.GetFashion3TaskRmbCostRequest(fashionTasks[0]);
            }

            if (CheckPreviousFashionState(dbc.m_Table.m_csTableFashion3Task.m_Id))
            {
                return;
            }

            for (int i = 0; i < taskCount; i++)
            {
                if ((fashionTasks[i] & 0x000000ff) < Game.PlayerData.m_Fashion3TaskProgress)
                {
                    sDes = dbc.m_Table.GetFashion3TaskDesc(fashionTasks[i]);
                    CreateConditionItem(sDes, true, fashionTasks[i], 3);
                    iCount++;
                }
            }

            if (Game.PlayerData.m_Fashion3TaskArray == null || Game.PlayerData.m_Fashion3TaskArray.Count == 0)
            {
                return;
            }
            cs_task_base task = (cs_task_base)Game.PlayerData.m_Fashion3TaskArray[0];

            switch (task.m_i32State)
            {
                case ZM_TASK_STATE.SHOW:
                    ResetConditionUI(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_cost_condition, dbc.m_Table.GetFashion3TaskRmbCostRequest(fashionTasks[0]).ToString()), false, false);
                    break;
                case ZM_TASK_STATE.ALREADY:
                    for (int i = 0; i < taskCount; i++)
                    {
                        if (fashionTasks[i] == task.m_u32ID)
                        {
                            sDes = dbc.m_Table.GetFashion3TaskDesc(task.m_u32ID);

                            if (task.m_i32RequestPassNum > 0)
                            {
                                sDes += "(" + task.m_i32PassNum + "/" + task.m_i32RequestPassNum + ")";
                            }

                            CreateConditionItem(sDes, false, task.m_u32ID, 3);
                            ResetConditionUI(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_get_condition, iCount.ToString(), taskCount.ToString()), false, false);
                        }
                    }
                    break;
                case ZM_TASK_STATE.SUBMIT:
                    for (int i = 0; i < taskCount; i++)
                    {
                        if (fashionTasks[i] == task.m_u32ID && iCount == (taskCount - 1))
                        {
                            sDes = dbc.m_Table.GetFashion3TaskDesc(task.m_u32ID);
                            CreateConditionItem(sDes, true, task.m_u32ID, 3);

                            ResetConditionUI(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_get_condition, taskCount.ToString(), taskCount.ToString()), true, false);
                            taskId = (int)task.m_u32ID;
                        }
                    }
                    break;
            }
        }

    }

    /// <summary>
    /// Returns true after writing an "open after getting" title when an unowned fashion earlier in
    /// the same task type chain blocks this one. The slot at index 0 is never checked.
    /// </summary>
    private bool CheckPreviousFashionState(uint id)
    {
        if (fashionIndexChosen - 1 >= 0)
        {
            cs_package_fashion_base previousFashion = GetTaskPreviousFashion(id);

            if (previousFashion != null && previousFashion.m_iState != ZM_PACKAGE_FASHION_STATE.FASHION_GET)
            {
                uint[] taskList = dbc.m_Table.GetFashionTaskLisk(previousFashion.m_u32ID);
                if (taskList != null && taskList.Length > 0 && (taskList[0] & 0x01ff0000) == id)
                {
                    ResetConditionUI(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_open_after_get, dbc.m_Table.GetFashionName(previousFashion.m_u32ID)), false, false);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Finds the nearest earlier fashion in the chain of the given task type: among fashions of
    /// that type that are not owned and whose last task id is below the selected fashion's first
    /// task id, it keeps the one whose last task id is largest. This relies on task ids growing
    /// along a chain.
    /// </summary>
    private cs_package_fashion_base GetTaskPreviousFashion(uint id)
    {
        cs_package_fashion_base result = null;
        cs_package_fashion_base fashionChosen = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen];

        uint[] fashionTask = dbc.m_Table.GetFashionTaskLisk(fashionChosen.m_u32ID);
        cs_package_fashion_base tmp = null;
        for (int i = 0; i < Game.PlayerData.m_FashionData.m_pcsPackageFashionBase.Length; i++)
        {
            tmp = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[i];
            uint[] tmpTasks = dbc.m_Table.GetFashionTaskLisk(tmp.m_u32ID);

            if (tmpTasks != null && tmpTasks.Length > 0 && (tmpTasks[0] & 0x01ff0000) == id && tmp != null && tmp.m_iState != ZM_PACKAGE_FASHION_STATE.FASHION_GET && tmpTasks[tmpTasks.Length - 1] < fashionTask[0])
            {
                if (result == null)
                {
                    result = tmp;
                }
                else
                {
                    uint[] tmpResultTasks = dbc.m_Table.GetFashionTaskLisk(result.m_u32ID);
                    if (tmpTasks[tmpTasks.Length - 1] > tmpResultTasks[tmpResultTasks.Length - 1])
                    {
                        result = tmp;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Adds one condition row below the existing ones, using the current child count for its y
    /// offset, and passes the task data to TaskConditionItem.
    /// </summary>
    private void CreateConditionItem(string des, bool bIsFinish, uint taskID, int taskTypeId)
    {
        int iCount = ConditionListRoot.childCount;
        GameObject go = Instantiate(ConditionItem) as GameObject;
        go.SetActive(true);
        go.transform.parent = ConditionListRoot;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0, firstConditionYPosition + iCount * conditionDistance, 0);
        go.GetComponent<TaskConditionItem>().Init(bIsFinish, des, taskID, taskTypeId);
    }

    /// <summary>
    /// Fills the name (quality prefix plus table name) and the skill icon and name; the mark shows
    /// while the skill level is 0.
    /// </summary>
    private void UpdateFashionSpell()
    {
        FashionSpell.SetActive(true);
        cs_package_fashion_base _cs_package_fashion_base = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen];
        CurrentFashionName.text = ConvertString.GetFashionQuality(_cs_package_fashion_base.m_i32Level) + dbc.m_Table.GetFashionName(_cs_package_fashion_base.m_u32ID);
        FashionSpellIcon.spriteName = dbc.m_Table.GetSkillIcon(_cs_package_fashion_base.m_u32SkillId);
        FashionSpellNameLabel.text = dbc.m_Table.GetSkillName(_cs_package_fashion_base.m_u32SkillId);
        if (_cs_package_fashion_base.m_i32SkillLevel > 0)
        {
            FashionSpellMark.SetActive(false);
        }
        else
        {
            FashionSpellMark.SetActive(true);
        }
    }

    /// <summary>
    /// Adds the quality requirement for the fashion skill after any task rows. iCount is the row
    /// count before this row is added, so with 3 rows a met requirement gives a title of 4/4 and an
    /// unmet one 3/4. The spell button appears only when the skill can be claimed and its level is
    /// still 0.
    /// </summary>
    private void CreateFashionSpellCondition(cs_package_fashion_base kFashionData)
    {
        string title = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_quality_reach, ConvertString.GetFashionSkillRequestQuality(kFashionData.m_u32ID));
        int iCount = ConditionListRoot.childCount;

        if (kFashionData.m_i32SkillEnableGet == 0)
        {
            if (kFashionData.m_i32SkillLevel == 0)
            {
                CreateConditionItem(title, false, 0, 0);
                title = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_spell_condition, iCount.ToString(), (iCount + 1).ToString());
            }
            else
            {
                CreateConditionItem(title, true, 0, 0);
                title = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_spell_condition, (iCount + 1).ToString(), (iCount + 1).ToString());
            }
            ResetConditionUI(title, false, false);
        }
        else
        {
            CreateConditionItem(title, true, 0, 0);
            title = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_spell_condition, (iCount + 1).ToString(), (iCount + 1).ToString());
            if (kFashionData.m_i32SkillLevel == 0)
            {
                ResetConditionUI(title, false, true);
            }
            else
            {
                ResetConditionUI(title, false, false);
            }
        }
    }

    // Property
    private int[] UpdateNextProperty()
    {
        // Writes the next level's gain and returns the indices of the attributes that change, or
        // null with no material, at the cap of 35, or with no next-level data.
        cs_package_fashion_base _cs_package_fashion_base = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen];

        if (_cs_package_fashion_base.m_i32EssenceIndex < 0)
        {
            NextPropertyIncrease.text = string.Empty;
            return null;
        }

        if (_cs_package_fashion_base.m_i32Level + 1 > 35)
        {
            NextPropertyIncrease.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildInfo_has_full_level);
            return null;
        }

        string allDesc = string.Empty;
        // Each line starts with the next level's quality name and an arrow; luck is added first
        // when it is above 0.
        string descHead = ConvertString.GetFashionQuality(_cs_package_fashion_base.m_i32Level + 1) + "-->";
        if (_cs_package_fashion_base.m_i32Lucky > 0)
        {
            allDesc = descHead + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.lucky, _cs_package_fashion_base.m_i32Lucky.ToString());
        }

        allDesc += ConvertString.GetFashionAttrDesc(_cs_package_fashion_base.m_pNextLevelBattleAttr, descHead);

        NextPropertyIncrease.text = allDesc;
        if (_cs_package_fashion_base.m_pNextLevelBattleAttr == null || _cs_package_fashion_base.m_pNextLevelBattleAttr.Length < 1)
        {
            return null;
        }

        List<int> attrIndexes = new List<int>();
        // Only indices up to BATTLE_ATTR.POWER count, and a 0 value means the attribute does not
        // change.
        for (int i = 0; i < _cs_package_fashion_base.m_pNextLevelBattleAttr.Length && i <= (int)BATTLE_ATTR.POWER; i++)
        {
            if (_cs_package_fashion_base.m_pNextLevelBattleAttr[i] != 0)
            {
                attrIndexes.Add(i);
            }
        }

        return attrIndexes.ToArray();
    }

    /// <summary>
    /// Writes cost, material counts and current attributes. Passing null lists every attribute;
    /// passing indices lists only those, so the current and next lines match.
    /// </summary>
    private void UpdateCurrentProperty(int[] attrIndexes)
    {
        cs_package_fashion_base _cs_package_fashion_base = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen];

        FashionUpgradeCostLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.panel_fashion_upgrade_cost, _cs_package_fashion_base.m_i32FashionEssence.ToString());
        // The pivot and x = 116 are set again each time because the max-level branch in
        // FashionStateUpdate moves this label to the left pivot at -8.
        FashionUpgradeCostLabel.pivot = UIWidget.Pivot.Right;
        FashionUpgradeCostLabel.transform.localPosition = new Vector3(116, FashionUpgradeCostLabel.transform.localPosition.y, FashionUpgradeCostLabel.transform.localPosition.z);

        if (_cs_package_fashion_base.m_i32EssenceIndex < 0)
        {
            this.FashionUpgradeCostLabel.text = string.Empty;
            this.CurrentMaterial.gameObject.SetActive(false);
        }
        else
        {
            CurrentMaterial.gameObject.SetActive(true);
            CurrentMaterial.spriteName = dbc.m_Table.GetFashionEssenceIcon((uint)_cs_package_fashion_base.m_i32EssenceIndex);
            // The same essence count appears in both the owned and the not-owned blocks, because
            // only one block is visible at a time.
            CurrentMaterialValue.text = Game.PlayerData.m_FashionData.m_pEssenceNum[_cs_package_fashion_base.m_i32EssenceIndex] + string.Empty;
            NoGetMaterial.spriteName = dbc.m_Table.GetFashionEssenceIcon((uint)_cs_package_fashion_base.m_i32EssenceIndex);
            NoGetMaterialValue.text = Game.PlayerData.m_FashionData.m_pEssenceNum[_cs_package_fashion_base.m_i32EssenceIndex] + string.Empty;
        }

        string allDesc = string.Empty;
        string descHead = ConvertString.GetFashionQuality(_cs_package_fashion_base.m_i32Level);
        if (_cs_package_fashion_base.m_i32Lucky > 0)
        {
            allDesc = descHead + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.lucky, _cs_package_fashion_base.m_i32Lucky.ToString());
        }

        if (attrIndexes == null || attrIndexes.Length < 1)
        {
            allDesc += ConvertString.GetFashionAttrDesc(_cs_package_fashion_base.m_pBattleAttr, descHead);
        }
        else
        {
            List<int> tmpAttrValues = new List<int>();
            for (int i = 0; i < attrIndexes.Length; i++)
            {
                tmpAttrValues.Add(_cs_package_fashion_base.m_pBattleAttr[attrIndexes[i]]);
            }

            allDesc += ConvertString.GetFashionAttrDesc(attrIndexes, tmpAttrValues.ToArray(), descHead);
        }

        NotGetPropertyIncrease.text = allDesc;

        PropertyIncrease.text = allDesc;
        // The label is shifted left by its own width plus 2, so a 180-wide label goes to x = -182.
        Vector3 pos = PropertyIncrease.transform.localPosition;
        pos.x = -PropertyIncrease.width - 2;
        PropertyIncrease.transform.localPosition = pos;
    }

    //UI
    private void LoadFashionList()
    {
        // Rebuilds every row in FashionSort order, 100 units apart, and then scrolls so the target
        // row is visible. The target is the requested fashion after OnOpenPanel, or otherwise the
        // worn one.
        ClearFashionList();
        
        List<ListSortObject> fashionSort = Game.PlayerData.m_FashionData.FashionSort();
        GameObject go;
        ItemFashion i;
        int temp = -1;

        for (int p = 0; p < fashionSort.Count; p++)
        {
            go = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Fashion/", "ItemFashion")) as GameObject;
            go.transform.parent = AllFashionListRoot;
            go.transform.localPosition = new Vector3(0, -100 * p);
            go.transform.localScale = Vector3.one;
            i = go.GetComponent<ItemFashion>();
            i.Init(SelectFashion, fashionSort[p].positionIndex);
            if (isSee)
            {
                if (fashionSort[p].positionIndex == fashionIndexChosen)
                {
                    temp = p;
                    i.ChooseState(true);
                }
                else
                {
                    i.ChooseState(false);
                }
            }
            else if (Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionSort[p].positionIndex].m_u32ID == Game.PlayerData.m_FashionData.m_u32FashionID)
            {
                temp = p;
            }
            
            this.listItems.Add(fashionSort[p].positionIndex.ToString(), go);
        }

        // The scroll is clamped so the last five rows fill the view: with 8 rows and target 6, 600
        // is cut to 300; with no target (-1) the value becomes 0.
        float ypos = 100 * temp;
        if (temp > fashionSort.Count - 5)
        {
            ypos = 100 * (fashionSort.Count - 5);
        }

        ypos = Mathf.Max(0, ypos);
        AllFashionListRoot.transform.parent.localPosition = new Vector3(75, ypos, 0);
        // The clip offset is the negative of the panel offset, so the visible region follows the
        // move.
        AllFashionListRoot.transform.parent.GetComponent<UIPanel>().clipOffset = new Vector2(0, -ypos);
        // Later reloads aim at the worn fashion again.
        isSee = false;
    }

    /// <summary>
    /// Refreshes each row's data in place without rebuilding the list or its scroll position.
    /// </summary>
    private void UpdateFashionList()
    {
        if (null == AllFashionListRoot)
        {
            return;
        }

        for (int i = 0; i < AllFashionListRoot.childCount; i++)
        {
            AllFashionListRoot.GetChild(i).GetComponent<ItemFashion>().UpdateFashionItemData();
        }
    }

    private void ClearFashionList()
    {
        listItems.Clear();
        // Children are destroyed from the last index down while indexing by position.
        for (int i = AllFashionListRoot.childCount - 1; i > -1; i--)
        {
            GameUITool.Destroy(AllFashionListRoot.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Row click callback handed to ItemFashion.Init. Clicking the selected row does nothing; a new
    /// choice drops any pending task and sets the star baseline to the new fashion's level, so
    /// switching does not play the star animation.
    /// </summary>
    public void SelectFashion(int index)
    {
        if (fashionIndexChosen != index)
        {
            taskId = -1;
            fashionIndexChosen = index;
            FashionUpdate();
            if (fashionIndexChosen != -1)
            {
                originalStarLevel = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen].m_i32Level;
            }
            else
            {
                originalStarLevel = -1;
            }

            CreateLevelStar();
        }
    }

    /// <summary>
    /// Without a selection the model wears the player's current skin; with one it previews that
    /// fashion's skin using the player's career and weapon.
    /// </summary>
    private void CreateRoleModel()
    {
        if (fashionIndexChosen == -1)
        {
            CreateMainCharRoleModel();
        }
        else
        {
            PreviewRoleOtherFashion();
        }
    }

    private void CreateMainCharRoleModel()
    {
        // The model is rebuilt only when the skin prefab name differs from the one in use.
        if (null != roleModel && m_szDressPrefab != Game.PlayerData.m_MainChar.m_szPrefabSkinName)
        {
            GameUITool.DestroyImmediate(roleModel);
            roleModel = null;
        }

        if (null == roleModel)
        {
            m_szDressPrefab = Game.PlayerData.m_MainChar.m_szPrefabSkinName;
            roleModel = GameUITool.CreateRoleModel(LevelData.CityRoleRespawnPoint, (uint)Game.PlayerData.m_MainChar.m_i32Career, m_szDressPrefab, Game.PlayerData.m_MainChar.m_szPrefabWeaponName);
        }
    }

    private void PreviewRoleOtherFashion()
    {
        if (null != roleModel && m_szDressPrefab != Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen].m_szPrefabSkinName)
        {
            GameUITool.DestroyImmediate(roleModel);
            roleModel = null;
        }

        if (null == roleModel)
        {
            m_szDressPrefab = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen].m_szPrefabSkinName;
            roleModel = GameUITool.CreateRoleModel(LevelData.CityRoleRespawnPoint, (uint)Game.PlayerData.m_MainChar.m_i32Career, m_szDressPrefab, Game.PlayerData.m_MainChar.m_szPrefabWeaponName);
        }
    }

    //Button
    //获取按钮
    public void GetFashionBtnClick()
    {
        // Sends a task SUBMIT packet for the task found claimable by CreateConditionList; the
        // reply refreshes the panel through the update events.
        if (taskId != -1)
        {
            Game.PlayerData.m_TaskOperate.m_u32CommandId = ZM_TASK_COMMAND.SUBMIT;
            Game.PlayerData.m_TaskOperate.m_u32TaskId = (uint)taskId;
            Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_TASK_OPERATE);
        }
    }

    //开启按钮
    public void GetFashionSpellBtnClick()
    {
        // Asks the server to unlock the selected fashion's skill; OnFashionDataUpdate and
        // OnFashionEvolution handle the reply.
        Game.NetworkRequest.RequestOperateFashion(ZM_FASHION_OPERATE_COMMAND.SPELL, fashionIndexChosen);
    }

    // 升级
    public void UpgradeBtnClick()
    {
        // At the top level of a quality tier a popup for the advance step opens. Otherwise an
        // owned fashion below 35 levels up if the player holds enough essence.
        cs_package_fashion_base _cs_package_fashion_base = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen];

        if (_cs_package_fashion_base.m_i32Level == ConvertString.GetFashionQualityHightMaxLevel(_cs_package_fashion_base.m_i32Level))
        {
            GameObject go = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "FashionPopupPanel")) as GameObject;
            go.transform.parent = this.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.GetComponent<FashionPopupPanel>().Init(fashionIndexChosen);
        }
        else if (_cs_package_fashion_base.m_i32Level < 35 && _cs_package_fashion_base.m_iState == ZM_PACKAGE_FASHION_STATE.FASHION_GET)
        {
            // With no material index the held amount counts as 0, so any positive cost opens the
            // shortage popup.
            int iEssenceValue = 0;

            if (_cs_package_fashion_base.m_i32EssenceIndex >= 0)
            {
                iEssenceValue = Game.PlayerData.m_FashionData.m_pEssenceNum[_cs_package_fashion_base.m_i32EssenceIndex];
            }

            if (iEssenceValue < _cs_package_fashion_base.m_i32FashionEssence)
            {
                UI.PromptUI.ShowPopup(RewardPopupType.FashionEssenceLack, _cs_package_fashion_base);
            }
            else
            {
                // The button stays disabled until OnFashionEvolution or OnShowPanel turns it back
                // on.
                GameUITool.EnableButton(UpgradeButton.GetComponent<UIButton>(), UpgradeButtonName, false);
                Game.NetworkRequest.RequestOperateFashion(ZM_FASHION_OPERATE_COMMAND.LEVELUP, fashionIndexChosen);
            }
        }
    }

    public void ShowShareClick()
    {

    }

    //脱掉
    public void GetOffBtnClick()
    {
        // Only the worn fashion can be taken off. The buttons hide and the selection is cleared at
        // once, before the server answers.
        cs_package_fashion_base _cs_package_fashion_base = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen];

        if(_cs_package_fashion_base.m_iState == ZM_PACKAGE_FASHION_STATE.FASHION_NOGET_LEVEL
            || _cs_package_fashion_base.m_iState == ZM_PACKAGE_FASHION_STATE.FASHION_NOGET_TIME
            || _cs_package_fashion_base.m_iState == ZM_PACKAGE_FASHION_STATE.FASHION_GET 
            || _cs_package_fashion_base.m_iState > 0)
        {
            if(_cs_package_fashion_base.m_u32ID == Game.PlayerData.m_FashionData.m_u32FashionID)
            {
                Game.NetworkRequest.RequestOperateFashion(ZM_FASHION_OPERATE_COMMAND.UNUSE, fashionIndexChosen);

                this.GetOffButton.gameObject.SetActive(false);
                this.PutOnButton.gameObject.SetActive(false);
                fashionIndexChosen = -1;
            }
        }
    }

    //穿戴
    public void PutOnBtnClick()
    {
        // Sends USE only for a fashion in a wearable state that is not already worn; the buttons
        // switch once the update event arrives.
        cs_package_fashion_base _cs_package_fashion_base = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen];

        if(_cs_package_fashion_base.m_iState == ZM_PACKAGE_FASHION_STATE.FASHION_NOGET_LEVEL
            || _cs_package_fashion_base.m_iState == ZM_PACKAGE_FASHION_STATE.FASHION_GET || _cs_package_fashion_base.m_iState > 0)
        {
            if(_cs_package_fashion_base.m_u32ID != Game.PlayerData.m_FashionData.m_u32FashionID)
            {
                Game.NetworkRequest.RequestOperateFashion(ZM_FASHION_OPERATE_COMMAND.USE, fashionIndexChosen);
            }
        }
    }

    public void OnRmbBuyClick()
    {
        // The purchase popup receives the selected slot index as its only argument.
        UI.PromptUI.ShowPopupPanel(PopupType.PURCHASE_FASHION, new ArrayList(){fashionIndexChosen});
    }

    /// <summary>
    /// Plays the level-up effect at the role model's position; the model must exist.
    /// </summary>
    public void UpgradeFashionEffect()
    {
        if (effect != null)
        {
            GameUITool.DestroyImmediate(effect);
            effect = null;
        }
        effect = Instantiate((csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/Effect/", "effect_fashion_levelup") as GameObject), roleModel.transform.position, roleModel.transform.rotation) as GameObject;
        effect.transform.parent = this.transform;
        UI.PlaySound("RoleLevelUp");
    }

    #region Screen Processing

    /// <summary>
    /// Turns on the character camera and hides the city main UI while the panel is shown;
    /// CloseCharacterDress reverses both.
    /// </summary>
    private void ShowCharacterDress()
    {
        if (LevelData.CityCharacterCameraObj != null)
        {
            LevelData.CityCharacterCameraObj.SetActive(true);
        }
        LevelData.CityMainUIPanel.SetActive(false);
    }

    private void CloseCharacterDress()
    {
        if (LevelData.CityCharacterCameraObj != null)
        {
            LevelData.CityCharacterCameraObj.SetActive(false);
        }
        LevelData.CityMainUIPanel.SetActive(true);
    }

    #endregion

    /// <summary>
    /// Floats the gain of each positive attribute after a level rise, compared against
    /// oldFashionData. Indices up to BATTLE_ATTR.SPIRIT show flat values and those after show
    /// percentages, for example 120 now against 100 before gives "+20". The snapshot is then
    /// replaced so the same rise is not shown twice.
    /// </summary>
    private void FlyingAttribute()
    {
        cs_package_fashion_base curFashion = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[fashionIndexChosen];
        if (curFashion != null && curFashion.m_pBattleAttr != null && curFashion.m_i32Level > oldFashionData.m_i32Level)
        {
            string str = string.Empty;
            int i;
            for (i = 0; i < curFashion.m_pBattleAttr.Length && i <= (int)BATTLE_ATTR.POWER; i++)
            {
                if (curFashion.m_pBattleAttr[i] > 0)
                {
                    if (i <= (int)BATTLE_ATTR.SPIRIT)
                    {
                        if (string.Empty == str)
                        {
                            // "[-]" closes the NGUI colour tag that is prefixed later.
                            str = dbc.m_Table.GetNameBattleAttrAreaName((uint)i) + "+" + (curFashion.m_pBattleAttr[i] - oldFashionData.m_pBattleAttr[i]) + "[-]";
                        }
                        else
                        {
                            str += "\n" + dbc.m_Table.GetNameBattleAttrAreaName((uint)i) + "+" + (curFashion.m_pBattleAttr[i] - oldFashionData.m_pBattleAttr[i]) + "[-]";
                        }
                    }
                    else
                    {
                        if (string.Empty == str)
                        {
                            str = dbc.m_Table.GetNameBattleAttrAreaName((uint)i) + "+" + (curFashion.m_pBattleAttr[i] - oldFashionData.m_pBattleAttr[i]) + "%[-]";
                        }
                        else
                        {
                            str += "\n" + dbc.m_Table.GetNameBattleAttrAreaName((uint)i) + "+" + (curFashion.m_pBattleAttr[i] - oldFashionData.m_pBattleAttr[i]) + "%[-]";
                        }
                    }
                }
            }

            string[] infos = str.Split('\n');

            if (infos != null)
            {
                for (i = 0; i < infos.Length; i++)
                {
                    infos[i] = "[00FF00]" + infos[i];
                }

                UI.PromptUI.ShowAsyncAttributeWarning(infos, Vector3.zero);
            }

            oldFashionData = (cs_package_fashion_base)curFashion.Clone();
        }
    }

    public void HelpClick()
    {
        // Opens the help panel for the fashion screen.
        UI.PromptUI.ShowLittleElfPanel(HELP_LittleElfType.Help_Fashion);
    }

    //close
    public void Close ()
	{
		// Closes this panel through the game UI stack.
		GameUI.CloseCurrent ();
	}
}
