/*
 * Drives the mount advancement screen: it shows the current and next-grade mount models and stats
 * from Game.PlayerData.m_csHorse, sends advance requests and reacts to the server's answer. A
 * click goes through HorseAdvance, which checks grade, role level, pills and ingots before calling
 * RequestHorseAdvanced. The SERVER_HORSE_OPERATE_ANSWER event then lands in OnMountOperateAnswer.
 * That handler either plays the grade-up feedback or shows the bless gain. In auto mode it
 * schedules the next request 0.15 s later through Invoke. oldHorseAttrs keeps a snapshot of the
 * battle attributes, so a grade-up can show only the values that rose.
 */
#region

using UnityEngine;
using TcpProto;

#endregion

/// <summary>
///     坐骑进阶
/// </summary>
public class HorseAdvancePanel : GamePanel
{
    public UIViewport ViewPort;
    public Transform ModelRoot;
    public Transform NextModelRoot;
    public UILabel MountName;
    public UILabel CurrentPower;
    public UILabel NextMountName;
    public UILabel NextPower;
    public UILabel LabelRmb;
    public UILabel PillNum;
    public UILabel LabelCost;
    public UILabel BlessValue;
    public Transform DisplayValueRoot;
    public UILabel AutoAdvanceName;
    public UIButton BtnAdvance;
    public UILabel AdvanceName;
    public GameObject BlessClearDesc;
    public UIProgressBar BlessProgress;
    public UIToggle toggleIngot;
    public UILabel OpenAutoAdvenceLabel;
    public GameObject MaxLvLabelTip;
    public UILabel AdvanceDesc;

    /// <summary>
    /// Copy of m_pBattleAttr taken in OnCreatePanel and again after each grade-up;
    /// ShowFlyingAttributeWarning diffs the live values against it.
    /// </summary>
    private int[] oldHorseAttrs;
    private GameObject model;
    private GameObject nextModel;
    private GameObject effect;

    /// <summary>
    /// Name of the clip last played on the current model; AdvanceSuccess sets it to levelup.
    /// </summary>
    private string state = "d_idle";

    /// <summary>
    /// True while auto advance runs; only AutoAdvanceClick sets it, after its first request was
    /// actually sent, and CancelAutoAdvance clears it.
    /// </summary>
    private bool isAutoAdvance;
    /// <summary>
    /// Recomputed by OnMountInfoUpdate; HorseAdvance compares it against the cost, so it is only as
    /// fresh as the last MOUNT_INFO refresh.
    /// </summary>
    private int pillCount; // 拥有进度丹数量.
    /// <summary>
    /// Whether a pill shortfall may be paid in ingots; starts true and is flipped by UseIngot.
    /// </summary>
    private bool isUseIngot = true;

    /// <summary>
    /// Scratch vector reused for every position and scale assignment; each use sets all three
    /// components before assigning.
    /// </summary>
    private Vector3 vec3;

    /// <summary>
    /// Loaded in OnCreatePanel; every floating bless number is instantiated from it.
    /// </summary>
    private Object valuePrefab;
    /// <summary>
    /// Pool of ValueDisplay objects parked off-screen; ValueDisplayInit fills it with 11, and
    /// BlessEffect takes index 1 out and passes the list to DisplayBless.
    /// </summary>
    private System.Collections.Generic.List<GameObject> valueDisplays = new System.Collections.Generic.List<GameObject>();

    #region MonoBehaviour

    /// <summary>
    /// Keeps the current model animating: whenever no clip is playing, d_idle starts once, so after
    /// the one-shot levelup clip ends the model returns to idle on the next fixed step.
    /// </summary>
    private void FixedUpdate()
    {
        if (null == model || model.animation.isPlaying)
        {
            return;
        }

        model.animation.Play("d_idle");
        model.animation["d_idle"].wrapMode = WrapMode.Once;
    }

    #endregion

    #region Override

    protected override void OnCreatePanel()
    {
        // ROLE_ATTR refreshes the ingot balance, SERVER_HORSE_OPERATE_ANSWER handles advance
        // results, and MOUNT_INFO redraws the stats.
        RegisterEvent(GameEvent.ROLE_ATTR, OnPlayerAttrUpdate);
        RegisterEvent(GameEvent.SERVER_HORSE_OPERATE_ANSWER, OnMountOperateAnswer);
        RegisterEvent(GameEvent.MOUNT_INFO, OnMountInfoUpdate);

        AdvanceName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_advance_spell);
        AdvanceDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvancePanel_advance_desc);

        // Baseline for the attribute diff shown after a grade-up.
        oldHorseAttrs = new int[Game.PlayerData.m_csHorse.m_pBattleAttr.Length];
        for (int i = 0; i < Game.PlayerData.m_csHorse.m_pBattleAttr.Length; i++)
        {
            oldHorseAttrs[i] = Game.PlayerData.m_csHorse.m_pBattleAttr[i];
        }

        ViewPort.sourceCamera = GameUI.UICamera;
        ViewPort.enabled = true;

        isAutoAdvance = false;

        // The prefab must be loaded before ValueDisplayInit, which instantiates 11 copies of it.
        valuePrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/ValueDisplay/", "ValueDisplay");
        ValueDisplayInit();
    }

    protected override void OnDestroyPanel()
    {
        // Reuses the hide cleanup so pending invokes stop and the models and effect are destroyed
        // before the pool is released.
        OnHidePanel();
        ClearValueDisplay();
        UI.PromptUI.DestoryAttributeWarning();
    }

    protected override void OnShowPanel()
    {
        // Any auto advance left from an earlier showing is stopped first, so reopening the panel
        // never resumes automatic requests.
        CancelAutoAdvance();
        OnPlayerAttrUpdate();
        OnMountInfoUpdate();
        CreateModel();
    }

    protected override void OnHidePanel()
    {
        // Stops a pending AutoAdvanceUpdate, so no request goes out while the panel is hidden.
        CancelInvoke();
        GameUITool.DestroyImmediate(model);
        model = null;
        GameUITool.DestroyImmediate(nextModel);
        nextModel = null;
        GameUITool.DestroyImmediate(effect);
        effect = null;
    }

    private void OnPlayerAttrUpdate()
    {
        LabelRmb.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ingot, ConvertString.FormatValueShort((uint)Game.PlayerData.m_i32RMB));
    }

    /// <summary>
    /// Handles the reply to an advance request. A non-zero error code cancels auto mode. With no
    /// error and m_u32CID of 0, an OK result counts as a grade-up, and any other result is treated
    /// as a bless change.
    /// </summary>
    private void OnMountOperateAnswer()
    {
        if (Game.PlayerData.m_HorseOperateAnswer.m_i32ErrorCode == 0)
        {
            if (Game.PlayerData.m_HorseOperateAnswer.m_u32CID == 0)
            {
                if ((ZM_HORSE_UPGRAD_RESULE)Game.PlayerData.m_HorseOperateAnswer.m_u32UpgradResult == ZM_HORSE_UPGRAD_RESULE.OK)
                {
                    Debuger.Log("++++AdvanceSuccess");

                    // CreateModel must run before AdvanceSuccess, because AdvanceSuccess plays
                    // levelup on the model it finds in the field.
                    CancelAutoAdvance();
                    CreateModel();
                    AdvanceSuccess();
                }
                else
                {
                    Debuger.Log("++++BlessEffect");

                    BlessEffect();
                    if (isAutoAdvance)
                    {
                        // Auto mode goes on only while a next grade exists; the next request is
                        // sent 0.15 s later, and CancelInvoke in CancelAutoAdvance or OnHidePanel
                        // can still stop it.
                        cs_horse_data horseAttr = Game.PlayerData.m_csHorse;
                        if (horseAttr.m_u32NextGradID > 0)
                        {
                            Invoke("AutoAdvanceUpdate", 0.15f);
                        }
                        else
                        {
                            CancelAutoAdvance();
                        }
                    }
                }
            }
        }
        else
        {
            CancelAutoAdvance();
            Debuger.LogWarning("MountOperateAnswer error = " + Game.PlayerData.m_HorseOperateAnswer.m_i32ErrorCode);
        }
    }

    /// <summary>
    /// Redraws the stat labels from m_csHorse and the material counts; OnShowPanel also calls it
    /// directly.
    /// </summary>
    private void OnMountInfoUpdate()
    {
        Debuger.Log("++++OnMountInfoUpdate");
        cs_table tabel = dbc.m_Table;
        cs_horse_data mountAttr = Game.PlayerData.m_csHorse;
        // The pill count sums m_pi32ExpireCount over entries whose count and expiry-days value are
        // both non-zero; for example counts {3, 0, 2} with days {5, 7, 0} give 3.
        pillCount = 0;
        for (int i = 0; i < Game.PlayerData.m_csHorseUpgradMaterial.m_pi32ExpireCount.Length; i++)
        {
            if (Game.PlayerData.m_csHorseUpgradMaterial.m_pi32ExpireCount[i] != 0 && Game.PlayerData.m_csHorseUpgradMaterial.m_pi32ExpireDays[i] != 0)
            {
                pillCount += Game.PlayerData.m_csHorseUpgradMaterial.m_pi32ExpireCount[i];
            }
        }

        PillNum.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_advance_pill, pillCount.ToString());
        MountName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.current_horse, tabel.GetHorseName(mountAttr.m_u32ID), tabel.GetTipsInfoName((uint)GetTipId()));
        // Index 22 of the battle attributes is the value shown as combat power, here and in
        // ShowFlyingAttributeWarning.
        CurrentPower.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power_add, Game.PlayerData.m_csHorse.m_pBattleAttr[22].ToString());

        // A next grade ID of 0 means the top grade; the else branch hides the next-grade, bless
        // and advance controls.
        if (mountAttr.m_u32NextGradID > 0)
        {
            NextMountName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.next_advance_level, tabel.GetHorseName(mountAttr.m_u32NextGradID), tabel.GetTipsInfoName((uint)GetTipIdNext()));
            NextMountName.gameObject.SetActive(true);
            NextPower.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power_add, Game.PlayerData.m_csHorse.m_pNextGradBattleAttr[22].ToString());
            BlessValue.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_wish_price, mountAttr.m_i32Bless.ToString(), mountAttr.m_i32BlessMax.ToString());
            // Guards the division: bless 30 of max 120 gives 0.25, and a max of 0 gives an empty
            // bar.
            if (mountAttr.m_i32BlessMax > 0)
            {
                BlessProgress.value = mountAttr.m_i32Bless/(float)mountAttr.m_i32BlessMax;
            }
            else
            {
                BlessProgress.value = 0;
            }

            // The pill cost is shown and the ingot toggle hidden when the pills suffice or the VIP
            // table entry at column 22 for the current level is negative; the same negative entry
            // makes HorseAdvance refuse ingot payment.
            if (pillCount >= mountAttr.m_i32CostMaterialNum || Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, 22] < 0)
            {
                LabelCost.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_consume_advance_pill, mountAttr.m_i32CostMaterialNum.ToString());
                toggleIngot.gameObject.SetActive(false);
            }
            else
            {
                // The ingot price is the table rate times 0.01 per missing pill, floored: rate
                // 250, cost 5 and 2 owned give 3 missing and floor(7.5) = 7. HorseAdvance uses the
                // same formula.
                int needPillCount = Mathf.Max(mountAttr.m_i32CostMaterialNum - pillCount, 0);
                LabelCost.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_consume_advance_ingot, Mathf.FloorToInt(tabel.GetHorseUpgradMaterialRmb(mountAttr.m_u32ID)*0.01f*needPillCount).ToString());
                toggleIngot.gameObject.SetActive(true);
            }

            // A negative VIP entry at column 39 hides the auto-advance button. The hint naming the
            // unlock VIP level appears only when column 22 is not negative as well.
            if (Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, 39] < 0)
            {
                if (Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, 22] < 0)
                {
                    OpenAutoAdvenceLabel.text = string.Empty;
                }
                else
                {
                    OpenAutoAdvenceLabel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_vip_open_auto_advance, Game.PlayerData.VipPrerogative.GetOpenLevel(VIPPrerogativeDesc.AutoAdvanceOpenLevel).ToString());
                }

                AutoAdvanceName.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                OpenAutoAdvenceLabel.text = string.Empty;
                AutoAdvanceName.transform.parent.gameObject.SetActive(true);
                BtnAdvance.gameObject.SetActive(true);
            }
        }
        else
        {
            // Hides the object two levels above NextMountName, which contains the next-grade
            // block.
            NextMountName.gameObject.transform.parent.parent.gameObject.SetActive(false);
            BlessValue.gameObject.SetActive(false);
            BlessProgress.gameObject.SetActive(false);
            AutoAdvanceName.transform.parent.gameObject.SetActive(false);
            BtnAdvance.gameObject.SetActive(false);
            // At top grade LabelCost carries the max-level message in a larger font instead of a
            // cost.
            LabelCost.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_reached_max_level);
            LabelCost.fontSize = 30;
        }
    }

    /// <summary>
    /// Builds the pool of 11 displays. Each is parked at (10000, 10000) with unit scale until
    /// BlessEffect moves one into view.
    /// </summary>
    private void ValueDisplayInit()
    {
        for (int i = 0; i < 11; i++)
        {
            GameObject value = Instantiate(valuePrefab) as GameObject;
            value.transform.parent = DisplayValueRoot;
            vec3.x = 10000;
            vec3.y = 10000;
            vec3.z = 0;
            value.transform.localPosition = vec3;
            vec3.x = 1;
            vec3.y = 1;
            vec3.z = 1;
            value.transform.localScale = vec3;
            valueDisplays.Add(value);
        }
    }

    /// <summary>
    /// Destroys every pooled display and drops both the list and the prefab reference; only
    /// OnDestroyPanel calls it.
    /// </summary>
    private void ClearValueDisplay()
    {
        for (int i = 0; i < valueDisplays.Count; i++)
        {
            Destroy(valueDisplays[i]);
            valueDisplays[i] = null;
        }

        valueDisplays = null;
        valuePrefab = null;
    }

    #endregion

    #region Private Method

    /// <summary>
    /// Rebuilds both models from the current and next grade IDs. The next model loops d_idle, while
    /// FixedUpdate drives the current one.
    /// </summary>
    private void CreateModel()
    {
        GameUITool.DestroyImmediate(model);
        GameUITool.DestroyImmediate(nextModel);

        uint iID = Game.PlayerData.m_csHorse.m_u32ID;
        model = GameUITool.CreateMountModel(ModelRoot, dbc.m_Table.GetHorsePrefabSubName(iID));
        iID = Game.PlayerData.m_csHorse.m_u32NextGradID;
        if (iID > 0)
        {
            nextModel = GameUITool.CreateMountModel(NextModelRoot,dbc.m_Table.GetHorsePrefabSubName(iID));
            nextModel.animation.Play("d_idle");
            nextModel.animation["d_idle"].wrapMode = WrapMode.Loop;
        }
        else
        {
            // At top grade no next model is built; the max-level tip is shown in its place.
            MaxLvLabelTip.gameObject.GetComponent<UILabel>().text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_reached_max_level);
            MaxLvLabelTip.SetActive(true);
        }
        //Horse model always like fixupdate.
        FixedUpdate();
    }

    /// <summary>
    /// Plays the grade-up feedback on the freshly built model. Any previous effect is destroyed
    /// first, and the new one is spawned one unit above ModelRoot. levelup plays once, then the
    /// attribute increases are shown.
    /// </summary>
    private void AdvanceSuccess()
    {
        GameUITool.DestroyImmediate(effect);
        effect = GameUITool.CreateEffect(ModelRoot, "effect_horseleverup", new Vector3(0, 1, 0));
        state = "levelup";
        model.animation.Play(state);
        model.animation[state].wrapMode = WrapMode.Once;
        UI.PlaySound("HorseAdvance");

        ShowFlyingAttributeWarning();
    }

    /// <summary>
    /// Resets auto mode: pending invokes stop, the button text returns to the auto-advance label,
    /// and the manual button is enabled again.
    /// </summary>
    private void CancelAutoAdvance()
    {
        CancelInvoke();
        AutoAdvanceName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_auto_advance);
        isAutoAdvance = false;
        GameUITool.EnableButton(BtnAdvance, AdvanceName, true);
    }

    /// <summary>
    /// Builds one line per increased attribute by diffing the current m_pBattleAttr against
    /// oldHorseAttrs. It checks combat power at 22, minimum and maximum damage at 0 and 1, then
    /// indices 2 to 7. For example, combat power rising from 1000 to 1200 yields a fly_combat_power
    /// line with 200. Drops and unchanged values add nothing.
    /// </summary>
    private void ShowFlyingAttributeWarning()
    {
        System.Collections.Generic.List<string> attrList = new System.Collections.Generic.List<string>();
        cs_table t = dbc.m_Table;
        int[] attrs = Game.PlayerData.m_csHorse.m_pBattleAttr;

        int diff = attrs[22] - oldHorseAttrs[22];
        if (diff > 0)
            attrList.Add(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fly_combat_power, diff.ToString()));
        diff = attrs[0] - oldHorseAttrs[0];
        if (diff > 0)
            attrList.Add(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fly_minimum_damage, diff.ToString()));
        diff = attrs[1] - oldHorseAttrs[1];
        if (diff > 0)
            attrList.Add(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fly_maximum_damage, diff.ToString()));

        // Indices 2 to 7 are also capped by the snapshot length. Attributes the table marks as
        // probability get a % suffix, and each line starts with a colour tag.
        for (uint i = 2; i < oldHorseAttrs.Length && i <= 7; ++i)
        {
            diff = attrs[i] - oldHorseAttrs[i];
            if (diff > 0)
            {
                if (t.GetNameBattleAttrIsProb(i) == 1)
                {
                    attrList.Add("[00ff00]" + t.GetNameBattleAttrAreaName(i) + " +" + diff + "%");
                }
                else
                {
                    attrList.Add("[00ff00]" + t.GetNameBattleAttrAreaName(i) + " +" + diff);
                }
            }
        }

        // The snapshot is refreshed after the diff, so the next grade-up compares against this
        // grade.
        oldHorseAttrs = new int[Game.PlayerData.m_csHorse.m_pBattleAttr.Length];
        for (int i = 0; i < Game.PlayerData.m_csHorse.m_pBattleAttr.Length; i++)
        {
            oldHorseAttrs[i] = Game.PlayerData.m_csHorse.m_pBattleAttr[i];
        }

        // The popup appears only when at least one value rose.
        if (attrList.Count > 0)
        {
            UI.PromptUI.ShowAsyncAttributeWarning(attrList.ToArray(), new Vector3(-275, 50, 0));
        }
    }

    /// <summary>
    /// Shows the bless change from the answer. The result code picks the BlessValueType and sound:
    /// FAIL plays none, and unlisted codes stay Increase with no sound. A display is then placed at
    /// (0, -40) and given the bless value through DisplayBless.
    /// </summary>
    private void BlessEffect()
    {
        cs_horse_operate_answer answer = Game.PlayerData.m_HorseOperateAnswer;
        BlessValueType type = BlessValueType.Increase;
        switch ((ZM_HORSE_UPGRAD_RESULE)answer.m_u32UpgradResult)
        {
            case ZM_HORSE_UPGRAD_RESULE.NORMAL:
                type = BlessValueType.Increase;
                UI.PlaySound("BlessIncrease");
                break;
            case ZM_HORSE_UPGRAD_RESULE.FAIL:
                type = BlessValueType.Decrease;
                break;
            case ZM_HORSE_UPGRAD_RESULE.SMALL_CRIT:
                type = BlessValueType.SmallCrit;
                UI.PlaySound("BlessSmallCrit");
                break;
            case ZM_HORSE_UPGRAD_RESULE.BIG_CRIT:
                type = BlessValueType.BigCrit;
                UI.PlaySound("BlessBigCrit");
                break;
        }

        // With one or zero pooled displays a new instance is made. With zero, an extra one is also
        // parked off-screen and added to the pool before the visible one is shown.
        if (valueDisplays.Count == 1)
        {
            GameObject value = Instantiate(valuePrefab) as GameObject;
            value.transform.parent = DisplayValueRoot;
            vec3.x = 0;
            vec3.y = -40;
            vec3.z = 0;
            value.transform.localPosition = vec3;
            vec3.x = 1;
            vec3.y = 1;
            vec3.z = 1;
            value.transform.localScale = vec3;
            value.GetComponent<ValueDisplay>().DisplayBless(valueDisplays, type, answer.m_i32BlessValue.ToString());
        }
        else if (valueDisplays.Count == 0)
        {
            for (int i = 0; i < 2; i++)
            {
                GameObject value = Instantiate(valuePrefab) as GameObject;
                value.transform.parent = DisplayValueRoot;
                vec3.z = 0;

                if (i == 0)
                {
                    vec3.x = 10000;
                    vec3.y = 10000;
                }
                else
                {
                    vec3.x = 0;
                    vec3.y = -40;
                }

                value.transform.localPosition = vec3;
                vec3.x = 1;
                vec3.y = 1;
                vec3.z = 1;
                value.transform.localScale = vec3;

                if (i == 0)
                {
                    valueDisplays.Add(value);
                }
                else
                {
                    value.GetComponent<ValueDisplay>().DisplayBless(valueDisplays, type, answer.m_i32BlessValue.ToString());
                }
            }
        }
        else
        {
            // Usual path: the display at index 1 is removed from the pool before DisplayBless, so
            // it is not handed out again while visible.
            vec3.x = 0;
            vec3.y = -40;
            vec3.z = 0;
            GameObject value = valueDisplays[1];
            value.transform.localPosition = vec3;
            vec3.x = 1;
            vec3.y = 1;
            vec3.z = 1;
            value.transform.localScale = vec3;
            valueDisplays.RemoveAt(1);
            value.GetComponent<ValueDisplay>().DisplayBless(valueDisplays, type, answer.m_i32BlessValue.ToString());
        }
    }

    /// <summary>
    /// Validates and sends one advance request, returning true only when a request was sent. It
    /// checks in order that a next grade exists, that the role level meets m_i32RequestRoleLevel,
    /// and that any pill shortfall can be paid in ingots. That last check needs VIP column 22 not
    /// negative, isUseIngot on and enough RMB. Each failure shows a tip or popup, except the
    /// top-grade case, which returns silently.
    /// </summary>
    private bool HorseAdvance()
    {
        if (Game.PlayerData.m_csHorse.m_u32NextGradID <= 0)
        {
            return false;
        }

        if (Game.PlayerData.m_MainChar.m_i32Level < Game.PlayerData.m_csHorse.m_i32RequestRoleLevel)
        {
            PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.horse_advence_role_level, Game.PlayerData.m_csHorse.m_i32RequestRoleLevel.ToString()));
            return false;
        }

        if (pillCount < Game.PlayerData.m_csHorse.m_i32CostMaterialNum)
        {
            if (Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, 22] < 0 || !isUseIngot)
            {
                UI.PromptUI.ShowPopup(RewardPopupType.MountAdvancePillLack);
                return false;
            }
            int needPillCount = Mathf.Max(Game.PlayerData.m_csHorse.m_i32CostMaterialNum - pillCount, 0);
            int needRmb = Mathf.FloorToInt(dbc.m_Table.GetHorseUpgradMaterialRmb(Game.PlayerData.m_csHorse.m_u32ID)*0.01f*needPillCount);

            if (needRmb > Game.PlayerData.m_i32RMB)
            {
                UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                return false;
            }
            // Ingot path: the spend and the resulting balance go to DataEyeSDK.coinLost; m_i32RMB
            // itself is not changed here.
            Game.NetworkRequest.RequestHorseAdvanced();
            DataEyeSDK.coinLost(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_horse_advance), needRmb, Game.PlayerData.m_i32RMB - needRmb, "rmb");
            return true;
        }
        // Pill path: reports m_i32CostMaterialNum advance pills through DataEyeSDK.itemConsume.
        Game.NetworkRequest.RequestHorseAdvanced();
        DataEyeSDK.itemConsume(dbc.m_Table.GetIconInfoName(Game.PlayerData.GetIconInfoIndex(ZM_ITEM_TYPE.ADVANCE_DAN)), Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_horse_advance_pill), Game.PlayerData.m_csHorse.m_i32CostMaterialNum, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_horse_advance));
        return true;
    }

    /// <summary>
    /// Invoked 0.15 s after each bless result in auto mode; a refused request ends the loop.
    /// </summary>
    private void AutoAdvanceUpdate()
    {
        Debuger.Log("++++AutoAdvanceUpdate");

        if (!HorseAdvance())
        {
            CancelAutoAdvance();
        }
    }

    /// <summary>
    /// Maps grades 1 to 10 onto tips IDs 15 to 24 (grade plus 14); any other grade gives 0. The ID
    /// supplies the grade text in the mount-name label.
    /// </summary>
    private int GetTipId()
    {
        int infoId = 0;
        if (Game.PlayerData.m_csHorse.m_i32Grad == 1)
        {
            infoId = 15;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 2)
        {
            infoId = 16;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 3)
        {
            infoId = 17;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 4)
        {
            infoId = 18;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 5)
        {
            infoId = 19;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 6)
        {
            infoId = 20;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 7)
        {
            infoId = 21;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 8)
        {
            infoId = 22;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 9)
        {
            infoId = 23;
        }
        else if (Game.PlayerData.m_csHorse.m_i32Grad == 10)
        {
            infoId = 24;
        }
        return infoId;
    }

    /// <summary>
    /// Same mapping as GetTipId, applied to m_i32NextGradGrad.
    /// </summary>
    private int GetTipIdNext()
    {
        int infoId = 0;
        if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 1)
        {
            infoId = 15;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 2)
        {
            infoId = 16;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 3)
        {
            infoId = 17;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 4)
        {
            infoId = 18;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 5)
        {
            infoId = 19;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 6)
        {
            infoId = 20;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 7)
        {
            infoId = 21;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 8)
        {
            infoId = 22;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 9)
        {
            infoId = 23;
        }
        else if (Game.PlayerData.m_csHorse.m_i32NextGradGrad == 10)
        {
            infoId = 24;
        }
        return infoId;
    }

    /// <summary>
    /// Builds the label column matching GetAttrValueDesc: a power and damage heading, one named
    /// line per attribute 2 to 7, then the skill-limit text.
    /// </summary>
    private string GetAttrDesc(cs_table tabel, cs_horse_data mountData)
    {
        int[] battleAttrs = mountData.m_pBattleAttr;
        string attrDesc =
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_power_damage);
        for (uint i = 2; i < battleAttrs.Length && i <= 7; ++i)
        {
            attrDesc += "\n" + tabel.GetNameBattleAttrAreaName(i) + ":";
        }
        attrDesc +=
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(
                DynamicTextType.HorseAdvvancePanel_spell_max_lv);

        return attrDesc;
    }

    /// <summary>
    /// Builds the value column: combat power (index 22), min-max damage, a blank line, attributes 2
    /// to 7 with % for probability ones, and the skill level-up limit. It ends with the fight
    /// duration divided by 1000 in integer division, so 15500 becomes 15.
    /// </summary>
    private string GetAttrValueDesc(cs_table tabel, cs_horse_data mountData)
    {
        int[] battleAttrs = mountData.m_pBattleAttr;
        string attrValueDesc = battleAttrs[22] + "\n" + battleAttrs[0] + "-" + battleAttrs[1] + "\n";
        for (uint i = 2; i < battleAttrs.Length && i <= 7; ++i)
        {
            if (tabel.GetNameBattleAttrIsProb(i) == 1)
            {
                attrValueDesc += "\n" + battleAttrs[i] + "%";
            }
            else
            {
                attrValueDesc += "\n" + battleAttrs[i];
            }
        }
        attrValueDesc += "\n" + mountData.m_i32SkillLevelupLimit + "\n" +
                          mountData.m_i32FightDuration/1000;

        return attrValueDesc;
    }

    /// <summary>
    /// Next-grade column aligned with GetAttrValueDesc, each value prefixed with an arrow; the two
    /// newlines after combat power leave the damage row and the gap after it empty.
    /// </summary>
    private string GetNextAttrValueDesc(cs_table tabel, cs_horse_data mountData)
    {
        int[] battleAttrs = mountData.m_pNextGradBattleAttr;
        string attrValueDesc = "->" + battleAttrs[22] + "\n\n";
        for (uint i = 2; i < battleAttrs.Length && i <= 7; ++i)
        {
            if (tabel.GetNameBattleAttrIsProb(i) == 1)
            {
                attrValueDesc += "\n->" + battleAttrs[i] + "%";
            }
            else
            {
                attrValueDesc += "\n->" + battleAttrs[i];
            }
        }
        attrValueDesc += "\n->" + mountData.m_i32NextGradSkillLevelupLimit + "\n->" +
                          mountData.m_i32NextGradFightDuration/1000;

        return attrValueDesc;
    }

    #endregion

    #region Event

    /// <summary>
    /// 进阶.
    /// </summary>
    public void AdvanceClick()
    {
        // The returned flag is not used here; failures surface through HorseAdvance's own prompts.
        HorseAdvance();
    }

    //自动进阶
    public void AutoAdvanceClick()
    {
        // Auto mode starts only if the first request is actually sent. The manual button is then
        // disabled and the label switches to the cancel text, and OnMountOperateAnswer sends the
        // later requests.
        if (!isAutoAdvance)
        {
            if (HorseAdvance())
            {
                GameUITool.EnableButton(BtnAdvance, AdvanceName, false);
                AutoAdvanceName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_cancel_advance);
                isAutoAdvance = true;
            }
        }
        else
        {
            CancelAutoAdvance();
        }
    }

    public void UseIngot()
    {
        // Mirrors the flag on the toggle; HorseAdvance reads isUseIngot on the next request.
        isUseIngot = !isUseIngot;
        toggleIngot.value = isUseIngot;
    }

    /// <summary>
    /// help.
    /// </summary>
    public void HelpClick()
    {
        UI.PromptUI.ShowLittleElfPanel(HELP_LittleElfType.HELP_MOUNT_ADVANCE);
    }

    public void ShowAdvanceDetail()
    {
        GameUI.OpenPanel("horse_advance_detail");
    }

    #endregion
}
