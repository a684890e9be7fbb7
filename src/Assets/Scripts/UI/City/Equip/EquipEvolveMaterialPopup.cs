/*
 * Shows a popup for one material slot of an equipment item: it lists the material's attribute
 * bonuses, shows the material's icon, and offers either a jump to equipment upgrade or a request
 * to place the material. Init stores the bag type, item index, slot and close callback, then sizes
 * and centers the container and calls the private Refresh. The public Refresh re-reads the same
 * item later, so Init must run first. Closing destroys the icon and calls the callback.
 */
using UnityEngine;

public class EquipEvolveMaterialPopup : MonoBehaviour
{
    public UISprite Background;
    public UILabel TopNote;
    public UILabel TopDesc;
    public UILabel BottomDesc;
    public UILabel BottomNote;
    public UILabel MaterialAttr;
    public UILabel AddBtnName;
    public UIButton BtnAdd;
    public UIButton BtnClose;
    public UIWidget CenterContainer;

    /// <summary>
    /// Icon created by CreateItemIcon under CenterContainer; Remove destroys it and clears the
    /// reference.
    /// </summary>
    private GameObject mItemIcon;

    private ZM_PACKAGE_TYPE mBagType;
    private int mIndex;
    private int mMaterialSlot;
    private Callback mCallback;

    public void Init(ZM_PACKAGE_TYPE bagType, int index, int materialSlot, Callback callback)
    {
        mBagType = bagType;
        mIndex = index;
        mMaterialSlot = materialSlot;
        mCallback = callback;

        // Character equipment is read from the main character's equip array and anything else from
        // the item bag, both by mIndex.
        cs_item_data itemData = mBagType == ZM_PACKAGE_TYPE.CHAR_EQUIP ? Game.PlayerData.m_MainChar.m_pEquip[mIndex] : Game.PlayerData.m_pItem[mIndex];
        uint uiMatID = itemData.m_pu32MaterialId[mMaterialSlot];

        string key = string.Empty;

        // Each index of the attribute array is a battle attribute id, and zero entries are
        // skipped, so the text has one line per non-zero bonus, with "%" added when the attribute
        // table flags it as a probability.
        int[] AttrArray = dbc.m_Table.GetEquipMaterialAttr(uiMatID);
        if (null != AttrArray)
        {
            for (int i = 0; i < AttrArray.Length; ++i )
            {
                if (0 == AttrArray[i]) continue;
                key = key + "\n" + dbc.m_Table.GetNameBattleAttrAreaName((uint)i) + "+" + AttrArray[i]
                    + (dbc.m_Table.GetNameBattleAttrIsProb((uint)i) == 1 ? "%" : string.Empty);
            }
        }

        if (string.IsNullOrEmpty(key))
        {
            // With no bonus text the container only needs room for the icon.
            CenterContainer.width = 100;
        }
        else
        {
            MaterialAttr.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Material_Place_Attr_Desc, "[00ff00]" + key);
            // The width runs to the label's right edge, for example label x 120 and width 200 give
            // 320.
            CenterContainer.width = (int)MaterialAttr.transform.localPosition.x + MaterialAttr.width;
        }

        // Shifting left by half the width centers the container on its parent: a width of 320 puts
        // it at x -160.
        CenterContainer.transform.localPosition = new Vector3(- CenterContainer.width * 0.5f,
                CenterContainer.transform.localPosition.y, CenterContainer.transform.localPosition.z);

        CreateItemIcon(uiMatID);
        Refresh(itemData.m_i32Level, itemData.m_u32EquipType, uiMatID);
    }

    private void CreateItemIcon(uint itemID)
    {
        mItemIcon = Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons")) as GameObject;
        mItemIcon.transform.parent = CenterContainer.transform;
        mItemIcon.transform.localPosition = new Vector3(50, -50, 0);
        mItemIcon.transform.localScale = Vector3.one;
        // Stripping the collider keeps the icon from taking clicks meant for the popup.
        GameUITool.Destroy(mItemIcon.GetComponent<BoxCollider>());
        mItemIcon.GetComponent<ItemIcons>().EquipMaterialInit(itemID, true,false);
    }

    private void Adapt()
    {
        Vector3 localPostion = TopDesc.transform.localPosition;
        // A one-line label, or text narrower than the widget, is centered on the background;
        // wrapped text is left-aligned so that its lines start at the widget's left edge.
        if (TopDesc.height <= TopDesc.fontSize + TopDesc.spacingY || TopDesc.printedSize.x < TopDesc.width)
        {
            TopDesc.pivot = UIWidget.Pivot.Top;
            localPostion.x = Background.transform.localPosition.x;
        }
        else
        {
            TopDesc.pivot = UIWidget.Pivot.TopLeft;
            localPostion.x = Background.transform.localPosition.x - TopDesc.width * 0.5f;
        }
        TopDesc.transform.localPosition = localPostion;

        localPostion = BottomDesc.transform.localPosition;
        if (BottomDesc.height <= BottomDesc.fontSize + BottomDesc.spacingY || BottomDesc.printedSize.x < BottomDesc.width)
        {
            BottomDesc.pivot = UIWidget.Pivot.Top;
            localPostion.x = Background.transform.localPosition.x;
        }
        else
        {
            BottomDesc.pivot = UIWidget.Pivot.TopLeft;
            localPostion.x = Background.transform.localPosition.x - TopDesc.width * 0.5f;
        }
        BottomDesc.transform.localPosition = localPostion;
    }

    public void Refresh()
    {
        // Re-reads the item so the level and material id reflect any change since Init.
        cs_item_data itemData = mBagType == ZM_PACKAGE_TYPE.CHAR_EQUIP ? Game.PlayerData.m_MainChar.m_pEquip[mIndex] : Game.PlayerData.m_pItem[mIndex];
        Refresh(itemData.m_i32Level, itemData.m_u32EquipType, itemData.m_pu32MaterialId[mMaterialSlot]);
    }

    private void Refresh(int itemLevel, uint itemType, uint materialID)
    {
        int NeedLevel = dbc.m_Table.GetEquipMaterialPlaceNeedLevel(materialID);
        int MatCount = dbc.m_Table.GetEquipMaterialCount(materialID);

        // The owned count is green when at least one is held and red when none are.
        TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Material_Place_Bottom_Desc,
                (MatCount > 0 ? "[00ff00]" : "[ff0000]") + MatCount + "[-]");
        // Red when the item's level is below the level the material needs, green otherwise.
        BottomDesc.text = (itemLevel < NeedLevel ? "[ff0000]" : "[00ff00]") 
            + Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Material_Place_Top_Desc,
            GameUITool.GetEquipTypeName((int)itemType), NeedLevel.ToString());

        // Clearing first stops handlers from piling up across repeated Refresh calls.
        BtnAdd.onClick.Clear();
        // Below the required level the button leads to the upgrade panel, otherwise it places the
        // material.
        if (itemLevel < NeedLevel)
        {
            AddBtnName.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Btn1_Name1);
            BtnAdd.onClick.Add(new EventDelegate(OnGotoUpgradeClick));
        }
        else
        {
            AddBtnName.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Btn1_Name2);
            BtnAdd.onClick.Add(new EventDelegate(OnAddMaterialClick));
        }

        Adapt();
    }

    private void Remove()
    {
        GameUITool.Destroy(mItemIcon);
        mItemIcon = null;
    }

    private void OnGotoUpgradeClick()
    {
        GameUI.OpenPanel<ZM_PACKAGE_TYPE, int>("equip_upgrade_detail", mBagType, mIndex);
    }

    private void OnAddMaterialClick()
    {
        // The popup closes before the placement request is sent; the stored bag type, index and
        // slot are still readable after closing.
        OnCloseClick();
        Game.NetworkRequest.RequestEvolvePlaceSlot(mBagType, mIndex, mMaterialSlot);
    }

    public void OnCloseClick()
    {
        Remove();
        if (null != mCallback) { mCallback(); }
    }
}
