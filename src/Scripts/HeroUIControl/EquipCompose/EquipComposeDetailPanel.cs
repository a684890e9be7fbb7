/*
 * Shows the detail view for one equipment fragment and lets the player add universal fragments
 * (the EQUIP_FLAG slot) to cover a shortfall before composing. OnOpenPanel stores the fragment
 * index. OnShowPanel fills the icons, text and 3D model from it, using player fragment counts and
 * dbc.m_Table lookups. Universal fragments are added by tapping the icon, by holding on it (Update
 * and GestureHandle), or by the priority toggle. Each path updates selectedUniversalFrag, the
 * consume labels and the compose button through CanCompose. A swipe resets the selection.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 装备详情面板
/// </summary>
public class EquipComposeDetailPanel : GamePanel
{
    /// <summary>
    /// 紫卡碎片数量
    /// </summary>
    public UILabel universalFragNum;

    /// <summary>
    /// 装备描述
    /// </summary>
    public UILabel equipDesc;

    /// <summary>
    /// 装备等级
    /// </summary>
    public UILabel equipLevel;

    /// <summary>
    /// 战力
    /// </summary>
    public UILabel equipPower;

    /// <summary>
    /// 属性列表
    /// </summary>
    public UILabel otherAttr;

    /// <summary>
    /// 模型viewPort
    /// </summary>
    public UIViewport viewPort;

    /// <summary>
    /// 模型根节点
    /// </summary>
    public Transform modelRoot;

    /// <summary>
    /// 碎片数量
    /// </summary>
    public UILabel fragNum;

    /// <summary>
    /// 合成后增加性格碎片数量
    /// </summary>
    public UILabel AddUniversalFragCount;

    /// <summary>
    /// 消耗性格碎片数量
    /// </summary>
    public UILabel universalFragConsume;

    /// <summary>
    /// 优先使用性格碎片
    /// </summary>
    public UIToggle useUniversalFrag;

    /// <summary>
    /// 优先使用性格碎片Label
    /// </summary>
    public UILabel toggleName;

    /// <summary>
    /// 合成按钮
    /// </summary>
    public UIButton btnCompose;

    /// <summary>
    /// 合成按钮名称
    /// </summary>
    public UILabel composeName;

    /// <summary>
    /// 选中标志
    /// </summary>
    public GameObject SelectedMark;

    /// <summary>
    /// 提示
    /// </summary>
    public UILabel BottomDesc;

    /// <summary>
    /// 装备图标
    /// </summary>
    private ItemIcons equipIcons;

    /// <summary>
    /// 碎片图标
    /// </summary>
    private ItemIcons fragIcons;

    /// <summary>
    /// 性格碎片图标
    /// </summary>
    private ItemIcons mUniversalFragIcon;

    /// <summary>
    /// 模型
    /// </summary>
    private GameObject model;

    /// <summary>
    /// 紫碎片特效
    /// </summary>
    private GameObject effect;

    /// <summary>
    /// 紫碎片长按检测按下
    /// </summary>
    private bool isHolded;

    /// <summary>
    /// 手势
    /// </summary>
    private cs_gestures gestures = new cs_gestures();

    /// <summary>
    /// 长按持续时间
    /// </summary>
    private int holdTime;

    /// <summary>
    /// 提升碎片数量
    /// </summary>
    private int selectedUniversalFrag;

    /// <summary>
    /// 碎片下标
    /// </summary>
    private int fragIndex;

    /// <summary>
    /// 手势处理
    /// </summary>
    private void Update()
    {
        // On press, a hold is armed only if the ray hits the universal-fragment icon and the
        // player owns at least one. The counter restarts so the timing below counts from this
        // press.
        if (Input.GetMouseButtonDown(0))
        {
            gestures.Began();

            isHolded = CheckMousePoint();
            holdTime = 0;
        }
        else if (Input.GetMouseButton(0))
        {
            gestures.Moved();

            // The hold survives only while the pointer stays on the icon. Sliding off cancels it
            // for the rest of the press, because isHolded is never set true again until the next
            // press.
            if (isHolded && CheckMousePoint())
            {
                GestureHandle();
            }
            else
            {
                isHolded = false;
                holdTime = 0;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            gestures.Ended();

            isHolded = false;
            holdTime = 0;

            // GestureHandle runs once more on release so a gesture that ends as a swipe clears the
            // selection even when no hold was active.
            GestureHandle();
        }
    }

    protected override void OnCreatePanel()
    {
        RegisterEvent<int>(GameEvent.OpenPanel, OnOpenPanel);

        RegisterEvent(GameEvent.ROLE_ATTR, OnPlayerAttrUpdate);

        // The viewport renders through the UI camera, which shows the model created under
        // modelRoot inside the panel.
        viewPort.sourceCamera = GameUI.UICamera;

        viewPort.enabled = true;

        composeName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipDetail_composite);

        // The icons are built once per panel lifetime. OnShowPanel only re-initialises them, and
        // OnDestroyPanel destroys them.
        CreateItemIcons();
    }

    protected override void OnDestroyPanel()
    {
        GameUITool.DestroyImmediate(model);

        model = null;

        GameUITool.DestroyImmediate(effect);

        effect = null;

        GameUITool.Destroy(equipIcons.gameObject);

        equipIcons = null;

        GameUITool.Destroy(fragIcons.gameObject);

        fragIcons = null;

        GameUITool.Destroy(mUniversalFragIcon.gameObject);

        mUniversalFragIcon = null;
    }

    protected override void OnShowPanel()
    {
        cs_equip_fragment_data fragInfo = Game.PlayerData.m_csEquipFragment;

        // The universal icon always shows the current owned count of the EQUIP_FLAG slot. The
        // other two icons are passed 0.
        mUniversalFragIcon.MaterialFragInit((uint)equip_fragment_index.EQUIP_FLAG, true, true, (uint)fragInfo.m_pi32FragmentNum[(uint)equip_fragment_index.EQUIP_FLAG]);

        // fragIndex must already be set by OnOpenPanel. Every lookup below, including the compose
        // result ID, is keyed on it.
        uint uiItemID = dbc.m_Table.GetEquipFragmentComposeID((uint)fragIndex);

        equipIcons.EquipMaterialInit(uiItemID, true, false, 0);

        fragIcons.MaterialFragInit((uint)fragIndex, true, false, 0);

        int[] attr = new int[(uint)cs_player_data.BATTLE_ATTR_NUM];

        for (int i = 0; i < (uint)cs_player_data.BATTLE_ATTR_NUM; i++)
        {
            attr[i] = fragInfo.m_pBattleAttr[fragIndex, i];
        }

        equipDesc.text = dbc.m_Table.GetEquipMaterialDesc(uiItemID);

        // Shows owned/required. For example, 7 owned with 10 needed displays "7/10".
        fragNum.text = fragInfo.m_pi32FragmentNum[fragIndex] + "/" + dbc.m_Table.GetEquipFragmentNum((uint)fragIndex);

        OnPlayerAttrUpdate();

        GameUITool.EnableButton(btnCompose, composeName, CanCompose(fragInfo));

        CreateModel(uiItemID);
    }

    private void OnOpenPanel(int index)
    {
        fragIndex = index;
    }

    private void OnPlayerAttrUpdate()
    {
        // The priority toggle is shown only when the VIP table entry for the player's current VIP
        // level is above -1. The method is also registered for ROLE_ATTR, so the toggle follows
        // VIP changes while the panel is open.
        bool isOpen = Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.AutoFillUniversalFragOpenLevel] > -1;

        useUniversalFrag.gameObject.SetActive(isOpen);
    }

    /// <summary>
    /// 创建装备碎片
    /// </summary>
    private void CreateItemIcons()
    {
        // One prefab is instantiated three times: equipment result, fragment, and universal
        // fragment.
        UnityEngine.Object obj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");

        GameObject icon = Instantiate(obj) as GameObject;

        icon.transform.parent = transform;

        icon.transform.localPosition = new Vector3(-393, 184);

        icon.transform.localScale = Vector3.one;

        // The first two icons lose their BoxCollider. Only the universal icon can then be hit by
        // the raycast in CheckMousePoint or receive its click callback.
        GameUITool.Destroy(icon.GetComponent<BoxCollider>());

        equipIcons = icon.GetComponent<ItemIcons>();

        equipIcons.Name.fontSize = 24;

        equipIcons.Name.pivot = UIWidget.Pivot.TopLeft;

        equipIcons.Name.transform.localPosition = new Vector3(50, 50);

        icon = Instantiate(obj) as GameObject;

        icon.transform.parent = transform;

        icon.transform.localPosition = new Vector3(-393, -6);

        icon.transform.localScale = Vector3.one;

        GameUITool.Destroy(icon.GetComponent<BoxCollider>());

        fragIcons = icon.GetComponent<ItemIcons>();

        fragIcons.Name.pivot = UIWidget.Pivot.Left;

        fragIcons.Name.overflowMethod = UILabel.Overflow.ClampContent;

        fragIcons.Name.SetDimensions(135, 66);

        fragIcons.Name.transform.localPosition = new Vector3(52, 23);

        icon = Instantiate(obj) as GameObject;

        // CheckMousePoint identifies this icon by comparing the hit collider's name with this
        // object's name. Renaming it here keeps that comparison specific to this icon.
        icon.name = "UniversalFrag";

        icon.transform.parent = transform;

        icon.transform.localPosition = new Vector3(266, 0);

        icon.transform.localScale = Vector3.one;

        BoxCollider bc = icon.GetComponent<BoxCollider>();

        // The collider is enlarged and offset so the touch area also covers the name label placed
        // to the left of the icon.
        bc.size = new Vector3(240, 98);

        bc.center = new Vector3(-68, 0, -1);

        mUniversalFragIcon = icon.GetComponent<ItemIcons>();

        mUniversalFragIcon.Name.fontSize = 22;

        mUniversalFragIcon.Name.pivot = UIWidget.Pivot.TopRight;

        mUniversalFragIcon.Name.transform.localPosition = new Vector3(-50, 40);

        icon.GetComponent<ButtonCallBack>().callBackFunction = UniversalFlagClick;
    }

    /// <summary>
    /// 检测碎片点击
    /// </summary>
    /// <returns></returns>
    private bool CheckMousePoint()
    {
        // No hold can start without at least one universal fragment in stock.
        if (Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum[(int)equip_fragment_index.EQUIP_FLAG] < 1)
        { return false; }

        if (null == GameUI.UICamera)
        { return false; }

        Ray ray = GameUI.UICamera.ScreenPointToRay(Input.mousePosition);

        RaycastHit hit;

        if (!Physics.Raycast(ray, out hit))
        { return false; }

        // Physics.Raycast reports only the nearest collider. If another collider sits in front of
        // the icon, the hold is not detected.
        if (hit.collider.name != mUniversalFragIcon.name)
        { return false; }

        return true;
    }

    /// <summary>
    /// 手势事处理
    /// </summary>
    private void GestureHandle()
    {
        switch (gestures.m_Event)
        {
            //滑动松开
            case GESTURES_TYPE.SWIPE:
                // A swipe discards the whole selection: the count, both labels, the mark and the
                // toggle. The button is then re-evaluated with zero selected.
                selectedUniversalFrag = 0;
                universalFragConsume.text = string.Empty;
                AddUniversalFragCount.text = string.Empty;
                SelectedMark.SetActive(false);
                useUniversalFrag.value = false;
                GameUITool.EnableButton(btnCompose, composeName, CanCompose(Game.PlayerData.m_csEquipFragment));
                break;
            //移动
            case GESTURES_TYPE.MOVED:
                {
                    // holdTime counts the frames in which GestureHandle sees MOVED while the hold
                    // is valid. The first fragment is added when the count reaches CONST_VALUE_5,
                    // and one more at each later multiple of it. Holding longer therefore keeps
                    // adding fragments at a steady frame rate.
                    if (holdTime == ConstValue.CONST_VALUE_5)
                    {
                       UniversalFlagSelect( Game.PlayerData.m_csEquipFragment);
                    }
                    else if (holdTime > ConstValue.CONST_VALUE_5 && holdTime % ConstValue.CONST_VALUE_5 == 0)
                    {
                        UniversalFlagSelect(Game.PlayerData.m_csEquipFragment);
                    }

                    holdTime++;
                }
                break;
        }
    }

    /// <summary>
    /// 检测是否可以进行合成
    /// </summary>
    /// <returns></returns>
    private bool CanCompose(cs_equip_fragment_data fragInfo)
    {
        // Composing is allowed when the shortfall (required minus owned, floored at 0) is covered
        // both by the selected universal fragments and by the universal stock. Example: need 10,
        // own 7, so shortfall 3. With 2 selected the result is false; with 3 selected and 5 in
        // stock it is true. Owning 10 or more gives shortfall 0, which always passes.
        int needCount = dbc.m_Table.GetEquipFragmentNum((uint)fragIndex);

        int moreCount = fragInfo.m_pi32FragmentNum[fragIndex];

        int flagSelect = selectedUniversalFrag;

        int flagCount = fragInfo.m_pi32FragmentNum[(int)equip_fragment_index.EQUIP_FLAG];

        int lackCount = needCount - moreCount;

        if (lackCount < 0) { lackCount = 0; }

        if (lackCount > flagSelect || lackCount > flagCount) { return false; }

        if (useUniversalFrag.value)
        {
            lackCount = flagCount < flagSelect ? flagCount : flagSelect;
        }       

        return true;
    }

    /// <summary>
    /// 创建模型
    /// </summary>
    private void CreateModel(uint uiItemID)
    {
        // The previous model and effect are destroyed first, so showing another fragment does not
        // stack models under modelRoot.
        GameUITool.DestroyImmediate(model);

        model = GameUITool.CreateItemModel(modelRoot, dbc.m_Table.GetEquipMaterialPrefabName(uiItemID), dbc.m_Table.GetEquipMaterialPrefabSubName(uiItemID), (int)item_model_type.NONE_TYPE);

        GameUITool.DestroyImmediate(effect);

        effect = GameUITool.CreateItemEffect(modelRoot,  dbc.m_Table.GetEquipMaterialShineType(uiItemID), (int)item_model_type.NONE_TYPE);
    }

    /// <summary>
    /// 执行奇迹Toggle驱动
    /// </summary>
    public void PriorUseUniversalFlagChange()
    {
        cs_equip_fragment_data fragInfo = Game.PlayerData.m_csEquipFragment;

        if (useUniversalFrag.value)
        {
            // Turning the toggle on selects exactly the shortfall, capped by the universal stock
            // and floored at 0. Example: need 10, own 7, stock 2 selects 2 and shows "2/2" and
            // "+2". The button stays disabled because the shortfall of 3 is not covered. Nothing
            // happens while the toggle is off.
            selectedUniversalFrag = dbc.m_Table.GetEquipFragmentNum((uint)fragIndex) - fragInfo.m_pi32FragmentNum[fragIndex];

            if (selectedUniversalFrag > fragInfo.m_pi32FragmentNum[(int)equip_fragment_index.EQUIP_FLAG])
            {
                selectedUniversalFrag = fragInfo.m_pi32FragmentNum[(int)equip_fragment_index.EQUIP_FLAG];
            }

            if (selectedUniversalFrag < 0)
            {
                selectedUniversalFrag = 0;
            }
            if (selectedUniversalFrag > 0)
            {
                universalFragConsume.text = selectedUniversalFrag + "/" + fragInfo.m_pi32FragmentNum[(int)equip_fragment_index.EQUIP_FLAG];
                AddUniversalFragCount.text = "+" + selectedUniversalFrag;
                SelectedMark.SetActive(true);
                GameUITool.EnableButton(btnCompose, composeName, CanCompose(fragInfo));
            }
        }
    }

    /// <summary>
    /// Adds one universal fragment to the selection and returns a status. 0 means added. 1 means
    /// none are owned. 2 means the count hit the stock and was clamped to it. 3 means it passed the
    /// shortfall and was clamped to it. The stock cap is checked before the shortfall cap. Example:
    /// need 10, own 7, stock 5 gives selections 1, 2 and 3 with status 0; the next call clamps back
    /// to 3 and returns 3.
    /// </summary>
    private int UniversalFlagSelect(cs_equip_fragment_data fragInfo)
    {
        if (fragInfo.m_pi32FragmentNum[(int)equip_fragment_index.EQUIP_FLAG] < 1)
        {
            return 1;
        }

        selectedUniversalFrag++;
 
        if (selectedUniversalFrag > fragInfo.m_pi32FragmentNum[(int)equip_fragment_index.EQUIP_FLAG])
        {
            selectedUniversalFrag = fragInfo.m_pi32FragmentNum[(int)equip_fragment_index.EQUIP_FLAG];
            return 2;
        }

        int flagSelect = dbc.m_Table.GetEquipFragmentNum((uint)fragIndex) - fragInfo.m_pi32FragmentNum[fragIndex];

        if (selectedUniversalFrag > flagSelect)
        {
            selectedUniversalFrag = flagSelect;
            return 3;
        }

        // Sound and label updates happen only on a successful step. Clamped steps leave the
        // display as it was.
        UI.PlaySound("NewMessage");

        universalFragConsume.text = selectedUniversalFrag + "/" + fragInfo.m_pi32FragmentNum[(int)equip_fragment_index.EQUIP_FLAG];

        AddUniversalFragCount.text = "+" + selectedUniversalFrag;

        SelectedMark.SetActive(true);

        GameUITool.EnableButton(btnCompose, composeName, CanCompose(fragInfo));

        return 0;
    }

    /// <summary>
    /// 性格点击
    /// </summary>
    private void UniversalFlagClick(string param)
    {
        // A tap adds one fragment, as one step of a hold does. Status 0 shows no message, and each
        // failure status maps to its own warning.
        int ret = UniversalFlagSelect(Game.PlayerData.m_csEquipFragment);

        switch (ret)
        {
            case 1:
                {
                    UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.StartFightPanel_loot_universal_frag));
                }
                break;
            case 2:
                {
                    UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.EquipComposeDetailPanel_2));
                }
                break;
            case 3:
                {
                    UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.EquipComposeDetailPanel_3));
                }
                break;
        }
    }

    /// <summary>
    /// 合成点击
    /// </summary>
    public void ComposeClick()
    {
        // The backpack check comes first. When item count has reached grid capacity, the
        // backpack-full panel opens and nothing is sent.
        if (Game.PlayerData.m_i32ItemNum >= Game.PlayerData.m_i32ItemGridNum)
        {
            UI.PromptUI.ShowBackpackFullPanel("FromEquip");
            return;
        }

        // The button is disabled before the request goes out, so a second press cannot send it
        // again.
        GameUITool.EnableButton(btnCompose, composeName, false);

        DataEyeSDK.EquipFragmentInfoUpdate((uint)fragIndex, useUniversalFrag.value);

        CloseClick();

        // The panel is closed before sending. The request carries fragIndex and the ITEM package
        // type.
        Game.NetworkRequest.RequestSythCrash(fragIndex, (int)ZM_PACKAGE_TYPE.ITEM);
    }

    /// <summary>
    /// 关闭点击
    /// </summary>
    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
}
