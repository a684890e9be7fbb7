/*
 * Drives a panel for evolving one piece of equipment and raising its star level. The item is found
 * by the bag type and index from the OpenPanel event, and each handler re-reads it from player
 * data so it sees the latest server state. Clicks send evolve or raise-star requests and disable
 * the matching button. The server's answer events then redraw the panel, play effects and
 * re-enable the buttons. Before each request, the item's battle attributes are copied into
 * mPreAttrInfo so that the result views can show how the attributes changed.
 */
using System.Collections;
using UnityEngine;

public class EquipEvolveDetail : GamePanel
{
    public UILabel NextAdvance;
    public UILabel StarProgress;
    public UISprite StarSlider;
    public UILabel EvolveBtnName;
    public UILabel RaiseStarBtnName;
    public UIButton BtnEvolve;
    public UIButton BtnGotoUpgrade;
    public UIButton BtnRaiseStar;
    public Transform ListRoot;
    public Transform ListRoot1;
    public ItemDetail EquipDetail;
    public ItemDetail NextAdvanceDetail;
    GameObject mStarLevelUpPopup;
    GameObject mEvolveMaterialPopup;
    ItemIcons mStarMaterial;
    ItemIcons[] mMaterials;
    int mEquipSuitLevel;
    ZM_PACKAGE_TYPE mBagType;
    int mEquipIndex;
    /// <summary>
    /// Copy of the item's first 23 battle attributes, taken before an evolve or star raise.
    /// Emission displays and the star popup compare it against the new values.
    /// </summary>
    int[] mPreAttrInfo = new int[23];

    /// <summary>
    /// Subscribes to open, answer and data events. It also builds the star material icon once and
    /// records the current equip set level, so later updates can detect a rise.
    /// </summary>
    protected override void OnCreatePanel()
    {
        RegisterEvent<ZM_PACKAGE_TYPE, int>(GameEvent.OpenPanel, OnOpenPanel);
        RegisterEvent(GameEvent.OPERATE_ANSWER, OnEquipEvolveUpdate);
        RegisterEvent(GameEvent.EvolutionAnswer, OnEvolveAnswer);
        RegisterEvent(GameEvent.CharacterDataUpdate, OnCharacterDataUpdate);
        RegisterEvent(GameEvent.EquipMaterialUpdate, OnMaterialUpdate);
        RegisterEvent(GameEvent.EquipItemUpdate, OnMaterialUpdate);
        CreateItemIcons();
        mEquipSuitLevel = Game.PlayerData.m_MainChar.m_i32EquipSetLevel;
    }

    /// <summary>
    /// Frees the icons and popups this panel created itself. The star popup is parented under
    /// PromptUI, so it would outlive the panel unless destroyed here.
    /// </summary>
    protected override void OnDestroyPanel()
    {
        EquipDetail.Remove();
        NextAdvanceDetail.Remove();
        GameUITool.DestroyChildren(ListRoot);
        GameUITool.DestroyChildren(ListRoot1);
        GameUITool.Destroy(mStarMaterial.gameObject);
        mStarMaterial = null;
        GameUITool.Destroy(mStarLevelUpPopup);
        mStarLevelUpPopup = null;
        CloseMaterialPopup();
    }

    /// <summary>
    /// Rebuilds every view from the live item. Reads mBagType and mEquipIndex, so the OpenPanel
    /// event must have set them before the panel is shown.
    /// </summary>
    protected override void OnShowPanel()
    {
        EquipDetail.DestroyEffect();
        cs_item_data itemData = mBagType == ZM_PACKAGE_TYPE.CHAR_EQUIP
            ? Game.PlayerData.m_MainChar.m_pEquip[mEquipIndex] : Game.PlayerData.m_pItem[mEquipIndex];
        // The attribute baseline is taken first, so later emissions compare against what the
        // player sees on opening.
        CopyItemAttr(itemData);
        StarLevelInit(itemData);
        ShowMaterials(itemData);
        EquipDetail.ShowEquipDetail(itemData);
        // Request type 1 is sent only when the item has material slots. Its answer arrives in
        // OnEvolveAnswer and fills the preview views.
        if (itemData.m_i32MaterialNum > 0)
        {
            Game.NetworkRequest.RequestEvolveEquip(1, mBagType, mEquipIndex);
        }
        // The popups are parented outside this panel, so they are shown and hidden with it by
        // hand.
        GameUITool.SetActive(mStarLevelUpPopup, true);
        GameUITool.SetActive(mEvolveMaterialPopup, true);
    }

    protected override void OnHidePanel()
    {
        GameUITool.SetActive(mStarLevelUpPopup, false);
        GameUITool.SetActive(mEvolveMaterialPopup, false);
    }

    void OnOpenPanel(ZM_PACKAGE_TYPE bagType, int index)
    {
        mBagType = bagType;
        mEquipIndex = index;
    }

    void OnEquipEvolveUpdate()
    {
        cs_operate_answer answer = Game.PlayerData.m_OperateAnswer;
        // Only operate answers with CID 51 concern this panel. On success the evolve effect plays;
        // on failure the evolve button that ConfirmEquipEvolve disabled is re-enabled.
        if (answer.m_i32ErrorCode == 0 && answer.m_u32CID == 51u)
        {
            cs_item_data itemData = mBagType == ZM_PACKAGE_TYPE.CHAR_EQUIP
                ? Game.PlayerData.m_MainChar.m_pEquip[mEquipIndex] : Game.PlayerData.m_pItem[mEquipIndex];
            EvolveSuccess(itemData);
        }
        else if (answer.m_u32CID == 51u)
        {
            GameUITool.EnableButton(BtnEvolve, EvolveBtnName, true);
        }
        // The material popup is refreshed for any operate answer, whatever its CID.
        MaterialGuideUpdate();
    }

    void OnEvolveAnswer()
    {
        cs_get_evolution_answer answer = Game.PlayerData.m_GetEvolutionAnswer;
        // On error, the raise-star button is re-enabled, since RaiseStarClick disabled it before
        // sending.
        if (answer.m_i32ErrorCode != 0)
        {
            GameUITool.EnableButton(BtnRaiseStar, RaiseStarBtnName, true);
            Debuger.LogWarning("OnEvolveAnswer, error code = " + Game.PlayerData.m_GetEvolutionAnswer.m_i32ErrorCode);
            return;
        }

        cs_item_data itemData = mBagType == ZM_PACKAGE_TYPE.CHAR_EQUIP
            ? Game.PlayerData.m_MainChar.m_pEquip[mEquipIndex] : Game.PlayerData.m_pItem[mEquipIndex];
        // Type 0 shows the preview only, and type 4 also emits the attribute differences against
        // mPreAttrInfo. Type 5 is the star-raise result. Any other type only refreshes the
        // material popup.
        switch (answer.m_i32Type)
        {
            case 0:
                NextAdvanceDetail.ShowEquipPreview(itemData);
                EquipDetail.ShowEvolveEquipDetail(itemData);
                break;
            case 4:
                NextAdvanceDetail.ShowEquipPreview(itemData);
                EquipDetail.ShowEvolveEquipDetail(itemData);
                EquipDetail.ShowEquipAttrEmission(mPreAttrInfo, itemData.m_pBattleAttr);
                break;
            case 5:
                CheckStarLevelUp();
                break;
        }
        MaterialGuideUpdate();
    }

    void OnCharacterDataUpdate()
    {
        // The suit activation prompt and sound fire only when the set level rises.
        if (mEquipSuitLevel < Game.PlayerData.m_MainChar.m_i32EquipSetLevel)
        {
            mEquipSuitLevel = Game.PlayerData.m_MainChar.m_i32EquipSetLevel;
            string name = GameUITool.GetEquipSuitName(mEquipSuitLevel);
            UI.PromptUI.ShowGodsealUpgradePanel(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_activate_suit, name));
            UI.PlaySound("UpTips");
        }
		
        // Assigned again outside the if, so a drop in set level is also recorded, and a later rise
        // back is announced again.
        mEquipSuitLevel = Game.PlayerData.m_MainChar.m_i32EquipSetLevel;
    }
	
	///新增物品后，更新材料格子
    void OnMaterialUpdate()
    {
        cs_item_data itemData = mBagType == ZM_PACKAGE_TYPE.CHAR_EQUIP
            ? Game.PlayerData.m_MainChar.m_pEquip[mEquipIndex] : Game.PlayerData.m_pItem[mEquipIndex];
        MaterialUpdate(itemData);
        MaterialGuideUpdate();
    }

    /// <summary>
    /// With no material slots, the icons are cleared and the label is moved and given the other
    /// text. The preview is hidden and evolving is disabled.
    /// </summary>
    void MaterialUpdate(cs_item_data itemData)
    {
        if (itemData.m_i32MaterialNum < 1)
        {
            GameUITool.DestroyChildren(ListRoot1);
            mMaterials = null;
            NextAdvance.transform.localPosition = new Vector3(108, 0);
            NextAdvance.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EquipEvolveDetail_1);
            NextAdvanceDetail.transform.parent.gameObject.SetActive(false);
            GameUITool.EnableButton(BtnEvolve, EvolveBtnName, false);
        }
        else
        {
            NextAdvance.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EquipEvolveDetail_2);
            CreateMaterialIcons(itemData);
        }
    }

    /// <summary>
    /// Does nothing while the material popup is closed.
    /// </summary>
    void MaterialGuideUpdate()
    {
        if (null != mEvolveMaterialPopup)
        {
            mEvolveMaterialPopup.GetComponent<EquipEvolveMaterialPopup>().Refresh();
        }
    }

    //装备上所有材料图标
    void CreateMaterialIcons(cs_item_data itemData)
    {
		cs_table table = dbc.m_Table;
        // Icons are rebuilt only when there are none yet or the slot count changed. Otherwise the
        // existing icons are reused and only their states are refreshed below.
        if (mMaterials == null || itemData.m_i32MaterialNum != mMaterials.Length)
        {
            GameUITool.DestroyChildren(ListRoot1);
            mMaterials = new ItemIcons[itemData.m_i32MaterialNum];
            Object res = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
            for (int i = 0; i < itemData.m_i32MaterialNum; ++i)
            {
                GameObject obj = Instantiate(res) as GameObject;
                obj.transform.parent = ListRoot1;
                // Centres the row at 100 units apart. For 3 slots: -100*2*0.5 + 100*i gives -100,
                // 0 and 100.
                obj.transform.localPosition = new Vector3(-100 * (itemData.m_i32MaterialNum - 1) * 0.5f + 100 * i, 0);
                obj.transform.localScale = Vector3.one;
                mMaterials[i] = obj.GetComponent<ItemIcons>();
                // Only the first material icon gets the equip_evolve_detail_material mount target.
                if (i == 0)
                {
                     NewbieMountGameObject mount = obj.GetComponent<NewbieMountGameObject>();
                     mount = obj.AddComponent<NewbieMountGameObject>();
                     mount.mMountTarget = NewbieMountTargets.equip_evolve_detail_material;
                }
            }
        }
        // Stays true only if every slot is already placed, so the evolve button is enabled only
        // when all materials are in.
        bool enableButton = true;
        for (int i = 0; i < itemData.m_i32MaterialNum; ++i)
        {
            ButtonCallBack call = mMaterials[i].GetComponent<ButtonCallBack>();
            // Bit i of EvolvePlacedFlag marks slot i as placed. For example, a flag of 5 (binary
            // 101) marks slots 0 and 2. Placed slots show mode 0 and get no click handler.
            if (((1 << i) & itemData.EvolvePlacedFlag) != 0)
            {
                //已经放置的
                mMaterials[i].EvolveMaterialInit(itemData.m_pu32MaterialId[i], 0, true);
                call.callBackFunction = null;
            }
            else
            {
                enableButton = false;
                EvolveState state = Game.PlayerData.CheckMaterial(itemData.m_pu32MaterialId[i], null, null);
                //直接使用
                if (state == EvolveState.MaterialExsit ||
                    state == EvolveState.CanEvolve ||
                    state == EvolveState.CanCompose)
                {
					// A usable material shows mode 3 while the item's level is below the level the
					// table requires to place it, and mode 2 once it is reached.
					if (itemData.m_i32Level < table.GetEquipMaterialPlaceNeedLevel(itemData.m_pu32MaterialId[i]))
                    {
                        mMaterials[i].EvolveMaterialInit(itemData.m_pu32MaterialId[i], 3, true);
                    }
                    else
                    {
                        mMaterials[i].EvolveMaterialInit(itemData.m_pu32MaterialId[i], 2, true);
                    }
                }
                //未放置
                else
                {
                    // Any other check state shows mode 1.
                    mMaterials[i].EvolveMaterialInit(itemData.m_pu32MaterialId[i], 1, true);
                }

                // The parameter is packed as "state_slot", for example "0_2". MaterialClick splits
                // it back apart, so both sides must keep this format.
                call.parameter = (int)state + "_" + i;
                call.callBackFunction = MaterialClick;
            }
        }
        GameUITool.EnableButton(BtnEvolve, EvolveBtnName, enableButton);
    }

    void ShowMaterials(cs_item_data itemData)
    {
        // The go-to-upgrade button is shown only while the item is below its max level.
        GameUITool.SetActive(BtnGotoUpgrade, itemData.m_i32Level < itemData.m_i32EquipMaxLevel);
        MaterialUpdate(itemData);
    }

    /// <summary>
    /// Creates the star material icon once, at a fixed position and a scale of 0.82. StarLevelInit
    /// sets its contents later.
    /// </summary>
    void CreateItemIcons()
    {
        GameObject obj = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons")) as GameObject;
        obj.transform.parent = transform;
        obj.transform.localPosition = new Vector3(-136, 222);
        obj.transform.localScale = new Vector3(0.82f, 0.82f);
        mStarMaterial = obj.GetComponent<ItemIcons>();
    }

    /// <summary>
    /// Handles a type 5 answer. The number of lit star sprites still on screen is the old star
    /// level. If the item's star level is now higher, the level-up animation plays; if not, the
    /// raise button is re-enabled right away.
    /// </summary>
    void CheckStarLevelUp()
    {
        cs_item_data itemData = mBagType == ZM_PACKAGE_TYPE.CHAR_EQUIP
            ? Game.PlayerData.m_MainChar.m_pEquip[mEquipIndex] : Game.PlayerData.m_pItem[mEquipIndex];
        int preStarLevel = GetPreStarLevel();
        if (preStarLevel < itemData.m_iStartLevel)
        {
            PlayStarLevelUpAnim(itemData);
            EquipDetail.ShowEquipAttrEmission(mPreAttrInfo, itemData.m_pBattleAttr);
        }
        else
        {
            GameUITool.EnableButton(BtnRaiseStar, RaiseStarBtnName, true);
        }

        // Shows the preview views when the answer reports the item can evolve, and the plain
        // detail view otherwise.
        if (Game.PlayerData.m_GetEvolutionAnswer.CanEvolve)
        {
            NextAdvanceDetail.ShowEquipPreview(itemData);
            EquipDetail.ShowEvolveEquipDetail(itemData);
        }
        else
        {
            EquipDetail.ShowEquipDetail(itemData);
        }
    }

    /// <summary>
    /// Counts the lit star sprites among ListRoot's children, wherever they sit. The result
    /// reflects the old level only until PlayStarLevelUpAnim relights the stars.
    /// </summary>
    int GetPreStarLevel()
    {
        int preStarLevel = 0;
        for (int i = 0; i < ListRoot.childCount; ++i)
        {
            if (ListRoot.GetChild(i).GetComponent<UISprite>().spriteName == "image91")
            {
                preStarLevel++;
            }
        }
        return preStarLevel;
    }

    /// <summary>
    /// Refreshes the slider and detail first, but leaves the star sprites unchanged. Because of
    /// that, GetPreStarLevel below still returns the old level.
    /// </summary>
    void PlayStarLevelUpAnim(cs_item_data itemData)
    {
        GameUITool.Destroy(mStarLevelUpPopup);
        mStarLevelUpPopup = null;
        StarSliderUpdate(itemData);
        NextAdvanceDetail.ShowEquipPreview(itemData);
        EquipDetail.ShowEvolveEquipDetail(itemData);

        int preStarLevel = GetPreStarLevel();
        int childCount = ListRoot.childCount;
        // Runs from the old level to the max. Missing star sprites are created, and stars between
        // the old and new level are lit, scaled up and tweened back. Example: old 2, new 4, max 5
        // animates stars 2 and 3.
        for (int i = preStarLevel; i < itemData.m_u16MaxStarLevel; ++i)
        {
            // Star sprites are added only when ListRoot has fewer children than this index.
            if (i >= childCount)
            {
                GameObject obj = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "SpriteIcon")) as GameObject;
                obj.transform.parent = ListRoot;
                obj.transform.localPosition = new Vector3((float)(40 * i), 0);
                obj.transform.localScale = Vector3.one;
                UISprite spr = obj.GetComponent<UISprite>();
                spr.spriteName = i < itemData.m_iStartLevel ? "image91" : "image90";
                spr.SetDimensions(40, 40);
            }
            if (i >= preStarLevel && i < itemData.m_iStartLevel)
            {
                GameObject obj = ListRoot.GetChild(i).gameObject;
                obj.GetComponent<UISprite>().spriteName = "image91";
                obj.transform.localScale = new Vector3(25, 25);
                UI.PlaySound("GetReward");
                TweenScale.Begin(obj, 0.2f, Vector3.one);
                // Each newly lit star restarts the coroutine, so only one popup appears. It opens
                // 0.3 s after the last star begins its tween.
                StopAllCoroutines();
                StartCoroutine(CreateStarLevelUpPopup(preStarLevel, 0.3f));
            }
        }
    }

    /// <summary>
    /// After the delay, re-reads the item and replaces any existing popup. The popup is handed the
    /// attribute snapshot and old star level, with a close callback.
    /// </summary>
    IEnumerator CreateStarLevelUpPopup(int preStarLevel, float delay)
    {
        yield return new WaitForSeconds(delay);
        cs_item_data itemData = mBagType == ZM_PACKAGE_TYPE.CHAR_EQUIP
            ? Game.PlayerData.m_MainChar.m_pEquip[mEquipIndex] : Game.PlayerData.m_pItem[mEquipIndex];
        GameUITool.Destroy(mStarLevelUpPopup);
        mStarLevelUpPopup = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "EquipStarLevelUpPopup")) as GameObject;
        mStarLevelUpPopup.transform.parent = UI.PromptUI.transform;
        mStarLevelUpPopup.transform.localPosition = Vector3.one;
        mStarLevelUpPopup.transform.localScale = Vector3.one;
        mStarLevelUpPopup.GetComponent<EquipStarLevelUpPopup>().Init(mPreAttrInfo, itemData, preStarLevel, CloseStarLevelUpPopup);
    }

    /// <summary>
    /// Closing the popup is what re-enables the raise button after a successful star raise.
    /// </summary>
    void CloseStarLevelUpPopup()
    {
        GameUITool.EnableButton(BtnRaiseStar, RaiseStarBtnName, true);
        GameUITool.Destroy(mStarLevelUpPopup);
        mStarLevelUpPopup = null;
    }

    /// <summary>
    /// Rebuilds all max-star sprites from scratch, 40 units apart and lit below the current star
    /// level. It then points the star material icon at the material the next level needs.
    /// </summary>
    void StarLevelInit(cs_item_data itemData)
    {
        StarSliderUpdate(itemData);
        GameUITool.DestroyChildren(ListRoot);
        Object res = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "SpriteIcon");
        for (int i = 0; i < itemData.m_u16MaxStarLevel; ++i)
        {
            GameObject obj = Instantiate(res) as GameObject;
            obj.transform.parent = ListRoot;
            obj.transform.localPosition = new Vector3((float)(40 * i), 0);
            obj.transform.localScale = Vector3.one;
            UISprite spr = obj.GetComponent<UISprite>();
            spr.spriteName = i < itemData.m_iStartLevel ? "image91" : "image90";
            spr.SetDimensions(40, 40);
        }

        cs_table table = dbc.m_Table;
        uint materialID = table.GetEquipStarNeedMaterialID(itemData.m_u32EquipType, itemData.m_iStartLevel);
        uint hash = table.GetEquipMaterialHashID();
        // Table IDs below the hash are offset by it. For example, with a hash of 100000, ID 5
        // becomes 100005, while IDs at or above the hash are kept. StarSliderUpdate and
        // RaiseStarClick apply the same rule, so all three agree on the ID.
        if (materialID < hash)
        {
            materialID += hash;
        }
        mStarMaterial.EquipMaterialInit(materialID, false, false);
        ButtonCallBack call = mStarMaterial.GetComponent<ButtonCallBack>();
        call.parameter = materialID.ToString();
        call.callBackFunction = StarMaterialClick;
    }

    void StarSliderUpdate(cs_item_data itemData)
    {
        cs_table table = dbc.m_Table;
        uint materialID = table.GetEquipStarNeedMaterialID(itemData.m_u32EquipType, itemData.m_iStartLevel);
        uint hash = table.GetEquipMaterialHashID();
        if (materialID < hash)
        {
            materialID += hash;
        }
        int count = table.GetEquipMaterialCount(materialID);
        int need;
        // At max star, the cost of the last step (max minus 1) is shown instead, and the raise
        // button is hidden.
        if (itemData.m_iStartLevel >= itemData.m_u16MaxStarLevel)
        {
            need = table.GetEquipStarNeedMaterialCount(itemData.m_u32EquipType, itemData.m_u16MaxStarLevel - 1);
            BtnRaiseStar.gameObject.SetActive(false);
        }
        else
        {
            need = table.GetEquipStarNeedMaterialCount(itemData.m_u32EquipType, itemData.m_iStartLevel);
            BtnRaiseStar.gameObject.SetActive(true);
        }
        // A need of 0 shows a full bar rather than dividing by zero. For example, 3 held out of 6
        // needed gives 0.5.
        StarSlider.fillAmount = need > 0 ? (float)count / need : 1;
        StarProgress.text = "[00ff00]" + count + "/" + need;
    }

    /// <summary>
    /// Reports one consume event for the equipment, plus one per material whose colour is above 1.
    /// It then starts the evolve effect and redraws after 1.2 s.
    /// </summary>
    void EvolveSuccess(cs_item_data itemData)
    {
        cs_table table = dbc.m_Table;
        DataEyeSDK.itemConsume(table.GetEquipName(itemData.m_u32ID),
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.dataeye_8), 
            1, 
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.equipment_to_evolution));
        for (int i = 0; i < itemData.m_i32MaterialNum; ++i)
        {
            if (table.GetEquipColor(itemData.m_pu32MaterialId[i]) > 1u)
            {
                DataEyeSDK.itemConsume(table.GetEquipName(itemData.m_pu32MaterialId[i]),
                    Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.dataeye_8),
                    1,
                    Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.dataeye_53));
            }
        }
        EquipDetail.CreateEffect("evolution", "EquipEvolution");
        // Invoke looks the method up by name, so this string must match FinishEvolution.
        Invoke("FinishEvolution", 1.2f);
    }

    /// <summary>
    /// Redraws everything for the evolved item. The emission compares against the snapshot
    /// ConfirmEquipEvolve took, and a new preview is requested when the item still has material
    /// slots.
    /// </summary>
    public void FinishEvolution()
    {
        EquipDetail.DestroyEffect();
        cs_item_data itemData = mBagType == ZM_PACKAGE_TYPE.CHAR_EQUIP
            ? Game.PlayerData.m_MainChar.m_pEquip[mEquipIndex] : Game.PlayerData.m_pItem[mEquipIndex];
        ShowMaterials(itemData);
        EquipDetail.ShowEquipDetail(itemData);
        StarLevelInit(itemData);
        EquipDetail.ShowEquipAttrEmission(mPreAttrInfo, itemData.m_pBattleAttr);
        if (itemData.m_i32MaterialNum > 0)
        {
            Game.NetworkRequest.RequestEvolveEquip(1, mBagType, mEquipIndex);
        }
        DataEyeSDK.itemGet(dbc.m_Table.GetEquipName(itemData.m_u32ID),
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.dataeye_8),
            1,
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.equipment_to_evolution));
    }

    /// <summary>
    /// Copies only mPreAttrInfo.Length (23) entries, so m_pBattleAttr must hold at least that many.
    /// </summary>
    void CopyItemAttr(cs_item_data itemData)
    {
        for (int i = 0; i < mPreAttrInfo.Length; ++i)
        {
            mPreAttrInfo[i] = itemData.m_pBattleAttr[i];
        }
    }

    /// <summary>
    /// Only one material popup exists at a time. It is tied to this equipment and slot, and closes
    /// itself through CloseMaterialPopup.
    /// </summary>
    void CreateMaterialPopup(int materialSlot)
    {
        GameUITool.Destroy(mEvolveMaterialPopup);
        mEvolveMaterialPopup = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "EquipEvolveMaterialPopup")) as GameObject;
        mEvolveMaterialPopup.transform.parent = UI.PromptUI.transform;
        mEvolveMaterialPopup.transform.localPosition = Vector3.one;
        mEvolveMaterialPopup.transform.localScale = Vector3.one;
        mEvolveMaterialPopup.GetComponent<EquipEvolveMaterialPopup>().Init(mBagType, mEquipIndex, materialSlot, CloseMaterialPopup);
    }

    void CloseMaterialPopup()
    {
        GameUITool.Destroy(mEvolveMaterialPopup);
        mEvolveMaterialPopup = null;
    }

    /// <summary>
    /// Takes the attribute baseline and disables the button before sending evolve request type 0.
    /// The OPERATE_ANSWER with CID 51 then finishes or re-enables the flow.
    /// </summary>
    void ConfirmEquipEvolve()
    {
        cs_item_data itemData = mBagType == ZM_PACKAGE_TYPE.CHAR_EQUIP
            ? Game.PlayerData.m_MainChar.m_pEquip[mEquipIndex] : Game.PlayerData.m_pItem[mEquipIndex];
        CopyItemAttr(itemData);
        GameUITool.EnableButton(BtnEvolve, EvolveBtnName, false);
        Game.NetworkRequest.RequestEvolveEquip(0, mBagType, mEquipIndex);
    }

    /// <summary>
    /// Builds an item record from the material ID, with index -1 and no bag. It opens the
    /// equip_detail panel with it, passing END and -1 for the bag and indexes.
    /// </summary>
    void StarMaterialClick(string param)
    {
        cs_item_data itemData = new cs_item_data();
        itemData.m_i32Index = -1;
        itemData.m_u32ID = uint.Parse(param);
        itemData.m_u32EquipType = dbc.m_Table.GetEquipMaterialType(itemData.m_u32ID);
        itemData.m_i32blGodSeal = 0;
        itemData.m_u32Color = dbc.m_Table.GetEquipMaterialColor(itemData.m_u32ID);
        GameUI.OpenPanel<cs_item_data, ZM_PACKAGE_TYPE, int, int>("equip_detail",
            itemData, ZM_PACKAGE_TYPE.END, -1, -1);
    }
	
    /// <summary>
    /// Check state 0 opens the placement popup for the slot. Any other state opens the evolve guide
    /// panel, filtered to that slot's material ID.
    /// </summary>
    void MaterialClick(string param)
    {
        string[] sp = param.Split('_');
        int state = int.Parse(sp[0]);
        int slot = int.Parse(sp[1]);
        switch (state)
        {
            case 0:
                CreateMaterialPopup(slot);
                break;
            default:
				{
					cs_item_data itemData = mBagType == ZM_PACKAGE_TYPE.CHAR_EQUIP ? Game.PlayerData.m_MainChar.m_pEquip[mEquipIndex] : Game.PlayerData.m_pItem[mEquipIndex];
					uint queryID = itemData.m_pu32MaterialId[slot];

					GameUI.OpenPanel<ZM_PACKAGE_TYPE, int, int, System.Collections.Generic.List<uint>>("equip_evolve_guide",
						mBagType,
						mEquipIndex,
						slot,
						new System.Collections.Generic.List<uint>{ queryID });
				}
                break;
        }
    }

    /// <summary>
    /// Compares the held count with the count the current star level needs. If too few are held, it
    /// shows the shortage popup with count and need. If enough, it snapshots attributes, disables
    /// the button and sends the raise request, which is answered as type 5.
    /// </summary>
    public void RaiseStarClick()
    {
        cs_item_data itemData = mBagType == ZM_PACKAGE_TYPE.CHAR_EQUIP
            ? Game.PlayerData.m_MainChar.m_pEquip[mEquipIndex] : Game.PlayerData.m_pItem[mEquipIndex];
        cs_table table = dbc.m_Table;
        uint materialID = table.GetEquipStarNeedMaterialID(itemData.m_u32EquipType, itemData.m_iStartLevel);
        uint hash = table.GetEquipMaterialHashID();
        if (materialID < hash)
        {
            materialID += hash;
        }
        int count = table.GetEquipMaterialCount(materialID);
        int need = table.GetEquipStarNeedMaterialCount(itemData.m_u32EquipType, itemData.m_iStartLevel);
        if (count < need)
        {
            itemData = new cs_item_data();
            itemData.m_i32Index = -1;
            itemData.m_u32ID = materialID;
            itemData.m_i32Count = count;
            itemData.m_i32MaxCount = need;
            itemData.m_u32EquipType = dbc.m_Table.GetEquipMaterialType(itemData.m_u32ID);
            itemData.m_i32blGodSeal = 0;
            itemData.m_u32Color = dbc.m_Table.GetEquipMaterialColor(itemData.m_u32ID);
            UI.PromptUI.ShowPopup(RewardPopupType.StarMaterialLack, itemData);
        }
        else
        {
            CopyItemAttr(itemData);
            GameUITool.EnableButton(BtnRaiseStar, RaiseStarBtnName, false);
            Game.NetworkRequest.RequestRaiseItemStar(mBagType, mEquipIndex);
        }
    }

    /// <summary>
    /// Blocked, with a warning, until the main task progress reaches the tab's open value. The
    /// tab's own message is used, or the default text when it is empty. This panel closes before
    /// the upgrade panel opens for the same item.
    /// </summary>
    public void GotoUpgadeClick()
    {
        CitySheetFormTab tab = dbc.m_uiTable.GetSheetFormTab("equip", "equip_upgrade");
        if (tab != null && Game.PlayerData.m_i32MainTaskProgress < tab.OpenTaskProgress)
        {
            UI.PromptUI.ShowWarning(string.IsNullOrEmpty(tab.MessageWhenNotOpen) ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.no_open_1) : tab.MessageWhenNotOpen);
            return;
        }

        cs_item_data itemData = mBagType == ZM_PACKAGE_TYPE.CHAR_EQUIP
            ? Game.PlayerData.m_MainChar.m_pEquip[mEquipIndex] : Game.PlayerData.m_pItem[mEquipIndex];
        if (itemData.m_i32Level < itemData.m_i32EquipMaxLevel)
        {
            CloseClick();
            GameUI.OpenPanel<ZM_PACKAGE_TYPE, int>("equip_upgrade_detail", mBagType, mEquipIndex);
        }
        else
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.equip_full_level));
        }
    }

    public void EvolveClick()
    {
        cs_item_data itemData = mBagType == ZM_PACKAGE_TYPE.CHAR_EQUIP
            ? Game.PlayerData.m_MainChar.m_pEquip[mEquipIndex] : Game.PlayerData.m_pItem[mEquipIndex];
        ConfirmEquipEvolve();
    }

    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
}
