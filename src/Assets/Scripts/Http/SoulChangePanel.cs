/*
 * Lets the player pick a bag soul to place in one star slot. The slot index arrives through the
 * OpenPanel event and is stored in starPos. OnShowPanel filters and sorts the bag into soulList,
 * builds one icon per entry, preselects the top entry and shows the placed and selected souls side
 * by side. selected holds a bag slot index, not a list index, and is sent with starPos in the move
 * request. A SoulItemUpdate event closes the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoulChangePanel : GamePanel
{
    public Transform ListRoot;
    public EquipDetail SoulPlacedDetail;
    public EquipDetail SoulSelectedDetail;
    public UIButton BtnGotoUpgrade;
    public UILabel BtnGotoUpgradeName;
    public UIButton BtnPlaceSoul;
    public UILabel BtnPlaceSoulName;

    /// <summary>
    /// Global star position: divided by 6 it gives the horoscope, and the remainder gives the star
    /// within it.
    /// </summary>
    private int starPos;

    private List<ListSortObject> soulList = new List<ListSortObject>();

    private UnityEngine.Object itemPrefab;

    /// <summary>
    /// Bag slot of the chosen soul, or -1 when the filtered list is empty.
    /// </summary>
    private int selected = -1;

    protected override void OnCreatePanel()
    {
        this.RegisterEvent<int>(GameEvent.OpenPanel, OnOpenPanel);
        this.RegisterEvent(GameEvent.SoulItemUpdate, OnSoulItemUpdate);

        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "DragItemIcons");
    }

    protected override void OnDestroyPanel()
    {
        SoulPlacedDetail.Clear();
        SoulSelectedDetail.Clear();

        itemPrefab = null;
        GameUITool.DestroyChildren(ListRoot,"Remove");
    }

    protected override void OnShowPanel()
    {
        // The list must load before CreateItems, which reads soulList. CreateItems must run before
        // the selected-detail check so that check sees the fresh selection.
        LoadSoulList();

        GameUITool.DestroyChildren(ListRoot, "Remove");
        CreateItems();

        cs_fabao_data placedSoulItem = Game.PlayerData.m_MainChar.m_pFabao[starPos];
        if (placedSoulItem != null)
        {
            SoulPlacedDetail.gameObject.SetActive(true);
            SoulPlacedDetail.ShowSoulDetail(placedSoulItem, -1);
        }
        else
        {
            SoulPlacedDetail.gameObject.SetActive(false);
        }

        if (selected > -1)
        {
            SoulSelectedDetail.gameObject.SetActive(true);
            SoulSelectedDetail.ShowSoulDetail(Game.PlayerData.m_pFabao[selected],1);
        }
        else
        {
            SoulSelectedDetail.gameObject.SetActive(false);
        }

        EnableButton();
    }
    
    private void OnOpenPanel(int index)
    {
        this.starPos = index;
    }

    private void OnSoulItemUpdate()
    {
        GameUI.CloseCurrent();
    }

    private GameObject CreateItem(int index)
    {
        GameObject obj = UnityEngine.Object.Instantiate(itemPrefab) as GameObject;
        obj.transform.parent = ListRoot;
        obj.transform.localPosition = new Vector3(index * ConstValue.SimpleCellHigh, 0);
        obj.transform.localScale = Vector3.one;

        ButtonCallBack btn = obj.GetComponent<ButtonCallBack>();
        btn.callBackFunction = SelectItemClick;
        // The button carries the bag slot, so a click selects by bag position rather than by list
        // order.
        btn.parameter = this.soulList[index].positionIndex.ToString();

        // Only the first icon starts toggled, which matches the entry CreateItems preselects.
        obj.GetComponent<UIToggle>().value = (0 == index);

        obj.GetComponent<UIDragScrollView>().scrollView = ListRoot.parent.GetComponent<UIScrollView>();

        cs_fabao_data soulItem = Game.PlayerData.m_pFabao[soulList[index].positionIndex];
        DragItemIcons icon = obj.GetComponent<DragItemIcons>();
        icon.ShowSoulItem(soulItem, this.starPos);

        return obj;
    }

    private void LoadSoulList()
    {
        soulList.Clear();

        cs_table table = dbc.m_Table;
        uint[] starPosIDs = table.GetHoroscopeStarPosIDs(starPos / 6);
        int index = starPos % 6;

        uint starPosType = table.GetStarPosRequireSoulType(starPosIDs[index]);
        uint starPosColor = table.GetStarPosRequireSoulColor(starPosIDs[index]);

        for (int i = 0; i < Game.PlayerData.m_pFabao.Length; i++)
        {
            cs_fabao_data item = Game.PlayerData.m_pFabao[i];

            // Skips empty bag slots, souls of another type and souls below the slot's required
            // color; equal or higher colors pass.
            if(item == null || starPosType != item.m_u32FabaoType || item.m_u32Color < starPosColor)
            {
                continue;
            }

            ListSortObject obj = new ListSortObject();
            // Negating the keys turns higher color, then higher combat power, into smaller sort
            // values.
            obj.sortFirst = -(int)item.m_u32Color;
            obj.sortSecond = -item.m_i32CombatPower;
            obj.positionIndex = i;

            soulList.Add(obj);
        }

        soulList = ListSortObject.Sort(soulList);
    }

    private void CreateItems()
    {
        // The reset matters because SelectSoul ignores a repeat of the current value; without it
        // the first entry might not be applied.
        selected = -1;

        if (soulList.Count > 0)
        {
            for (int i = 0; i < soulList.Count; i++)
            {
                CreateItem(i);
            }

            SelectSoul(soulList[0].positionIndex);
        }
    }

    private void EnableButton()
    {
        cs_fabao_data placedSoulItem = Game.PlayerData.m_MainChar.m_pFabao[this.starPos];
        // Upgrade is offered only when a soul is placed and is still below its max level.
        GameUITool.EnableButton(this.BtnGotoUpgrade, this.BtnGotoUpgradeName, (placedSoulItem != null) && (placedSoulItem.m_i32Level < placedSoulItem.m_i32MaxLevel));

        // Placing needs a selection, which exists only when at least one bag soul passed the
        // filter.
        GameUITool.EnableButton(this.BtnPlaceSoul, this.BtnPlaceSoulName, selected > -1);
    }

    private void SelectSoul(int index)
    {
        // Reselecting the current soul changes nothing, so the detail view is not refreshed again.
        if (this.selected != index)
        {
            this.selected = index;
            
            SoulSelectedDetail.ShowSoulDetail(Game.PlayerData.m_pFabao[selected],1);
            SoulSelectedDetail.gameObject.SetActive(true);
        }
    }

    private void SelectItemClick(string param)
    {
        int index = int.Parse(param);
        this.SelectSoul(index);

        this.EnableButton();
    }

    public void PlaceSoulClick()
    {
        // Moves the selected bag soul from the FABAO package into the character's star slot at
        // starPos.
        Game.NetworkRequest.RequestMoveBagSlot(ZM_PACKAGE_TYPE.FABAO, this.selected, ZM_PACKAGE_TYPE.CHAR_FABAO, this.starPos);
    }

    public void GotoUpgradeClick()
    {
        GameUI.CloseCurrent();
        // The upgrade panel receives the same global star position.
        GameUI.OpenPanel<int>("soul_upgrade_detail", this.starPos);
    }

    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
}
