/*
 * Inlays or removes a runestone on one piece of equipment. The piece is either worn (CHAR_EQUIP,
 * indexed by slot) or in the bag, and the OpenPanel event stores which, along with its index. On
 * show, and after every successful runestone operation answer, the panel redraws the equipment
 * detail and the inlaid stone. It then rebuilds a horizontal list of free runestones that fit the
 * equipment's type and auto-selects the first. Inlaying is checked locally against the stone's
 * required star level before any request is sent. The equipment stores its inlaid stone as a
 * 1-based index into m_kItem, where 0 means none.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelChangeRunestone : GamePanel
{
    /// <summary>
    /// Shows the stone currently in the equipment, while m_kRunestoneSelected shows the stone
    /// picked from the list.
    /// </summary>
    public EquipDetail m_kRunestoneInlayed;
    public EquipDetail m_kRunestoneSelected;
    public GameObject m_kEquipDetail;
    public Transform m_kListRoot;
    public UIButton m_kBtnRemove;
    public UIButton m_kBtnInlay;
    public UILabel m_kBtnRemoveName;
    public UILabel m_kBtnInlayName;
    public UILabel m_kNeedQualityName;

    private ItemIcons itemIcon;
    private Object itemPrefab;

    /// <summary>
    /// Decides whether equipIndex indexes m_MainChar.m_pEquip or m_pItem. The same lookup is
    /// repeated in OnShowPanel, EnableButton, InlayRunestone and RunestoneOperateUpdate.
    /// </summary>
    private ZM_PACKAGE_TYPE bagType;
    private int equipIndex;
    /// <summary>
    /// 0-based index into m_kItem of the picked stone, or -1 when none is picked.
    /// </summary>
    private int runestoneIndex = -1;
    protected override void OnCreatePanel()
    {
		RegisterEvent<ZM_PACKAGE_TYPE, int>(GameEvent.OpenPanel, OnOpenPanel);
        RegisterEvent(GameEvent.RUNESTONE_OPERATE_ANSWER, RunestoneOperateUpdate);

        m_kBtnRemoveName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelChangeRunestone_2);
        m_kBtnInlayName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelChangeRunestone_3);

        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "DragItemIcons");

        CreateItemIcons();
    }
    protected override void OnDestroyPanel()
    {
        m_kRunestoneInlayed.Clear();
        m_kRunestoneSelected.Clear();
        itemPrefab = null;
        GameUITool.DestroyChildren(m_kListRoot, "Remove");
		// Also clears any floating attribute display left by ShowFlyingAttributeWarning.
		UI.PromptUI.DestoryAttributeWarning();

        GameUITool.Destroy(itemIcon.gameObject);
        itemIcon = null;
    }
    protected override void OnShowPanel()
    {
        cs_item_data stItemData = null;

        if (bagType == ZM_PACKAGE_TYPE.CHAR_EQUIP)
            stItemData = Game.PlayerData.m_MainChar.m_pEquip[equipIndex];
        else
            stItemData = Game.PlayerData.m_pItem[equipIndex];

        m_kEquipDetail.GetComponent<EquipDetail>().ShowEquipRunestoneDetail(stItemData, TYPE.NONE);

        // m_u16RunestoneIndex is 1-based: a value of 3 means m_kItem[2], and 0 means nothing is
        // inlaid.
        if (stItemData.m_u16RunestoneIndex > 0)
        {
            cs_runestone_item stRunestoneItem = Game.PlayerData.m_kRunestoneItemData.m_kItem[stItemData.m_u16RunestoneIndex - 1];
            m_kRunestoneInlayed.ShowChangeRunestoneDetail(stRunestoneItem, sortUI.INLAYED);
            m_kRunestoneInlayed.gameObject.SetActive(true);
        }
        else
        {
            m_kRunestoneInlayed.gameObject.SetActive(false);
        }

        GameUITool.DestroyChildren(m_kListRoot, "Remove");
        CreateRunestoneList(stItemData);
    }
    private void OnOpenPanel(ZM_PACKAGE_TYPE type, int index)
    {
        bagType = type;
        equipIndex = index;
    }

    private void CreateItemIcons()
    {
        Object source = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
        GameObject obj = Object.Instantiate(source) as GameObject;
        // Parented under the selected-stone detail, so the icon is hidden whenever that detail is
        // deactivated.
        obj.transform.parent = m_kRunestoneSelected.transform;
        obj.transform.localPosition = new Vector3(-150, 111);
        obj.transform.localScale = Vector3.one;
        GameUITool.Destroy(obj.GetComponent<BoxCollider>());

        itemIcon = obj.GetComponent<ItemIcons>();
        itemIcon.Name.fontSize = 24;
        itemIcon.Name.pivot = UIWidget.Pivot.TopLeft;
        itemIcon.Name.transform.localPosition = new Vector3(50, 50);
    }
    private void CreateRunestoneList(cs_item_data itemData)
    {
        // Reset so the auto-selection below always applies and the inlay button is disabled when
        // no stone qualifies.
        runestoneIndex = -1;

        List<ListSortObject> sortList = new List<ListSortObject>();
        for (int i = 0; i < Game.PlayerData.m_kRunestoneItemData.m_kItem.Length; i++)
        {
            // Empty slots, stones already inlaid somewhere, and stones whose inlay type differs
            // from the equipment's type are all left out.
            if (Game.PlayerData.m_kRunestoneItemData.m_kItem[i] == null)
                continue;
            if (Game.PlayerData.m_kRunestoneItemData.m_kItem[i].m_bInlayed == true)
                continue;
            if ((int)itemData.m_u32EquipType != Game.PlayerData.m_kRunestoneItemData.m_kItem[i].m_i16InlayType)
                continue;

            {
                ListSortObject sort = new ListSortObject();
                // Both keys are negated so that, under an ascending sort, a higher colour value
                // comes first, and within one colour higher combat power comes first.
                sort.sortFirst = -(int)dbc.m_Table.GetRunestoneColor(Game.PlayerData.m_kRunestoneItemData.m_kItem[i].m_uiID);
                sort.sortSecond = -(int)Game.PlayerData.m_kRunestoneItemData.m_kItem[i].m_uiCombatPower;
                sort.positionIndex = i;
                sortList.Add(sort);
            }
        }

        sortList = ListSortObject.Sort(sortList);
        if (sortList.Count > 0)
        {
            for (int i = 0; i < sortList.Count; i++)
            {
                // Every row also receives the equipment's current inlaid index.
                CreateItem(Game.PlayerData.m_kRunestoneItemData.m_kItem[sortList[i].positionIndex], sortList[i].positionIndex, i, itemData.m_u16RunestoneIndex);
            }
            // Selects the first sorted stone, which SelectItemClick accepts because runestoneIndex
            // was just reset to -1.
            SelectItemClick(sortList[0].positionIndex.ToString());
        }
        else
        {
            // With no eligible stones, the selected-stone detail and its icon are hidden.
            m_kRunestoneSelected.gameObject.SetActive(false);
        }
        // Called here as well because SelectItemClick only refreshes the buttons when the
        // selection changes, and an empty list never selects.
        EnableButton();
        sortList = null;
    }
    private GameObject CreateItem(cs_runestone_item runestoneData, int iIndex, int iPos, ushort u16InlayedRunestoneIndex)
    {
        GameObject goItem = Object.Instantiate(itemPrefab) as GameObject;
        goItem.name = iIndex.ToString();
        goItem.transform.parent = m_kListRoot;
        // Rows are laid out along x in sorted order, SimpleCellHigh apart.
        goItem.transform.localPosition = new Vector3(iPos * ConstValue.SimpleCellHigh, 0);
        goItem.transform.localScale = Vector3.one;

        ButtonCallBack btn = goItem.GetComponent<ButtonCallBack>();
        btn.callBackFunction = SelectItemClick;
        btn.parameter = iIndex.ToString();

        // Only the first row starts toggled on, matching the auto-selection.
        goItem.GetComponent<UIToggle>().value = (0 == iPos) ? true : false;
        goItem.GetComponent<UIDragScrollView>().scrollView = m_kListRoot.parent.GetComponent<UIScrollView>();

        goItem.GetComponent<DragItemIcons>().ShowRunestoneItem(runestoneData, u16InlayedRunestoneIndex);
        return goItem;
    }

    private void SelectItemClick(string param)
    {
        int index = int.Parse(param);
        // Re-clicking the stone that is already selected leaves everything as it is.
        if (runestoneIndex != index)
        {
            runestoneIndex = index;
            cs_runestone_item stRunestoneItem = Game.PlayerData.m_kRunestoneItemData.m_kItem[runestoneIndex];
            m_kRunestoneSelected.ShowChangeRunestoneDetail(stRunestoneItem, sortUI.SELECTED);
            itemIcon.RunestoneItemInit(stRunestoneItem, true, null, false);
            // The requirement text shows the stone's equipment type name and its required star
            // count, with the count wrapped in NGUI colour markup.
            m_kNeedQualityName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelChangeRunestone_1, GameUITool.GetEquipTypeName(stRunestoneItem.m_i16InlayType), "[ffff00]" + stRunestoneItem.m_i16NeedEquipStar + "[-]");
            m_kRunestoneSelected.gameObject.SetActive(true);

            EnableButton();
        }
    }

    private void EnableButton()
    {
        // Inlay needs a picked stone; remove needs the equipment to hold one.
        GameUITool.EnableButton(m_kBtnInlay, m_kBtnInlayName, (runestoneIndex >= 0));

        cs_item_data itemData = null;
        if (bagType == ZM_PACKAGE_TYPE.CHAR_EQUIP)
            itemData = Game.PlayerData.m_MainChar.m_pEquip[equipIndex];
        else
            itemData = Game.PlayerData.m_pItem[equipIndex];

        GameUITool.EnableButton(m_kBtnRemove, m_kBtnRemoveName, (itemData.m_u16RunestoneIndex > 0 ? true : false));
    }

    public void RemoveRunestone()
    {
        // The outcome comes back through RUNESTONE_OPERATE_ANSWER, handled by
        // RunestoneOperateUpdate.
        Game.NetworkRequest.RequestRemoveRunestone(bagType, equipIndex);
    }
    public void InlayRunestone()
    {
        cs_item_data stItemData = null;
        if (bagType == ZM_PACKAGE_TYPE.CHAR_EQUIP)
            stItemData = Game.PlayerData.m_MainChar.m_pEquip[equipIndex];
        else
            stItemData = Game.PlayerData.m_pItem[equipIndex];

        cs_runestone_item stRunestoneItem = Game.PlayerData.m_kRunestoneItemData.m_kItem[runestoneIndex];

        // Equipment at star level 2 with a stone needing 3 gets the shortage popup instead of a
        // request; at level 3 the request is sent.
        if (stItemData.m_iStartLevel < stRunestoneItem.m_i16NeedEquipStar)
        {
            //装备星级不足
            UI.PromptUI.ShowPopup(RewardPopupType.StarLevelLack, new System.Collections.ArrayList { equipIndex, (int)stRunestoneItem.m_i16NeedEquipStar });
        }
        else
        {
            Game.NetworkRequest.RequestInlayRunestone(bagType, equipIndex, runestoneIndex);
        }
    }

    private void RunestoneOperateUpdate()
    {
        // Only an OK answer refreshes the panel; any other code shows its error tip and leaves the
        // display unchanged.
        if (Game.PlayerData.m_kRunestoneOperateAnswer.m_u16ErrorCode == (int)RunestoneErrorCode.ZM_ERROR_OK)
        {
            cs_item_data stItemData = null;
            if (bagType == ZM_PACKAGE_TYPE.CHAR_EQUIP)
                stItemData = Game.PlayerData.m_MainChar.m_pEquip[equipIndex];
            else
                stItemData = Game.PlayerData.m_pItem[equipIndex];
            m_kEquipDetail.GetComponent<EquipDetail>().ShowEquipRunestoneDetail(stItemData, TYPE.NONE);

            if (Game.PlayerData.m_kRunestoneOperateAnswer.m_u16OperateType == (int)RunestoneOperateType.RUNESTONE_INLAY)
            {
                PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.inlay_success));

                //显示飘属性
                if (bagType == ZM_PACKAGE_TYPE.CHAR_EQUIP)
                {
                    // After an inlay, the equipment's 1-based index points at the new stone, hence
                    // the -1.
                    ShowFlyingAttributeWarning(Game.PlayerData.m_kRunestoneItemData.m_kItem[stItemData.m_u16RunestoneIndex - 1]);
                }
            }
            else if (Game.PlayerData.m_kRunestoneOperateAnswer.m_u16OperateType == (int)RunestoneOperateType.INLAY_REMOVE)
            {
                PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.disassemble_success));
            }

            if (stItemData.m_u16RunestoneIndex > 0)
            {
                cs_runestone_item stRunestoneItem = Game.PlayerData.m_kRunestoneItemData.m_kItem[stItemData.m_u16RunestoneIndex - 1];
                m_kRunestoneInlayed.ShowChangeRunestoneDetail(stRunestoneItem, sortUI.INLAYED);
                m_kRunestoneInlayed.gameObject.SetActive(true);
            }
            else
            {
                m_kRunestoneInlayed.gameObject.SetActive(false);
            }

            // The list is rebuilt from the player data as it stands after the answer, because its
            // filter depends on each stone's m_bInlayed flag.
            GameUITool.DestroyChildren(m_kListRoot, "Remove");
            CreateRunestoneList(stItemData);
        }
        else
        {
            PublicTipPanel.RunestoneErrorCodeTip(Game.PlayerData.m_kRunestoneOperateAnswer.m_u16ErrorCode);
        }
    }

    private void ShowFlyingAttributeWarning(cs_runestone_item kItemData)
    {
        // The first line is always the stone's combat power, followed by one line for each listed
        // attribute.
        List<string> attrWarning = new List<string>();

        //添加战斗力
        attrWarning.Add("[00ff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, kItemData.m_uiCombatPower.ToString()));

        //添加属性
        if (kItemData.m_aAttrIndexs != null && kItemData.m_aAttrIndexs.Length > 0)
        {
            for (int i = 0; i < kItemData.m_aAttrIndexs.Length; ++i)
            {
                // Attributes with zero or negative values are skipped. The loop reads
                // m_aAttrValues at each index position, so it relies on that array having an entry
                // for every one.
                if (kItemData.m_aAttrValues[i] <= 0)
                {
                    continue;
                }

                // Only attribute indexes from 0 up to, but not including, em_cd_flex produce a
                // line.
                if ((kItemData.m_aAttrIndexs[i] >= 0) && (kItemData.m_aAttrIndexs[i] < (int)EM_ATTR_AREA.em_cd_flex))
                {
                    if (kItemData.m_aAttrIndexs[i] <= (int)EM_ATTR_AREA.em_level)
                    {
                        attrWarning.Add("[00ff00]" + dbc.m_Table.GetNameBattleAttrAreaName(kItemData.m_aAttrIndexs[i]) + ":" + kItemData.m_aAttrValues[i]);
                    }
                    else
                    {
                        attrWarning.Add("[00ff00]" + dbc.m_Table.GetNameBattleAttrAreaName(kItemData.m_aAttrIndexs[i]) + ":" + kItemData.m_aAttrValues[i]);
                    }
                }
            }
        }

        // The text floats from a point 50 units right of and 50 above the inlaid-stone detail.
        Vector3 vPos = new Vector3(m_kRunestoneInlayed.transform.localPosition.x + 50, m_kRunestoneInlayed.transform.localPosition.y + 50, m_kRunestoneInlayed.transform.localPosition.z);
        UI.PromptUI.ShowAsyncAttributeWarning(attrWarning.ToArray(), vPos);
    }

    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
}
