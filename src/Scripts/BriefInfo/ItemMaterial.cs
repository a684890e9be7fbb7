/*
 * Displays one material or equipment icon as a node in a chain or tree of materials. The icon is
 * created once and reused. ShowMaterial picks an init method by item type from player data, then
 * DisplayTypeUpdate sets the icon's scale, whether the connecting Arrow shows and, for chain
 * types, clears the name.
 */
using UnityEngine;

public class ItemMaterial : MonoBehaviour
{
    public enum MaterialType
    {
        Normal,
        First,
        BetweenItem,
        LastItem,
        TreeSmall,
        TreeBig,
    }

    public GameObject Arrow;

    /// <summary>
    /// Created by CreateItemIcons. DisplayTypeUpdate reads it, so a show call must come first.
    /// </summary>
    ItemIcons itemIcon;

    public void CreateItemIcons()
    {
       if(null != itemIcon)
        {
            return;
        }
       GameObject obj = GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons")) as GameObject;
       obj.transform.parent = this.transform;
       obj.transform.localPosition = Vector3.zero;
       obj.transform.localScale = Vector3.one;
       // The collider is removed so the icon doesn't take clicks.
       GameUITool.Destroy(obj.GetComponent<BoxCollider>());
       itemIcon = obj.GetComponent<ItemIcons>();
    }

    public void ShowMaterial(uint itemID, MaterialType displayType, string valid = null, string stackCount = null)
    {
        CreateItemIcons();

        ZM_ITEM_TYPE itemType = Game.PlayerData.GetItemType(itemID);
        // Item types other than the three listed leave the icon as it was.
        switch(itemType)
        {
            case ZM_ITEM_TYPE.EQUIP:
                itemIcon.BaseItemInit(itemID, true, 0, 0, valid, null, false);
                break;
            case ZM_ITEM_TYPE.MaterialFrag:
                itemIcon.MaterialFragInit(itemID, true, false, 0, valid, false);
                break;
            case ZM_ITEM_TYPE.EquipMaterial:
                itemIcon.EquipMaterialInit(itemID, true, false, 0, valid, false);
                break;
        }

        // The stack count label is always written; with the default null argument it receives
        // null.
        GameUITool.SetLabel(itemIcon.StackCount, stackCount);

        DisplayTypeUpdate(displayType);
    }

    /// <summary>
    /// First and BetweenItem shrink the icon to 0.6; Normal, LastItem and TreeBig keep full size;
    /// TreeSmall uses 0.9. The arrow shows only for BetweenItem and LastItem. The tree types keep
    /// the icon's name, while the other four clear it.
    /// </summary>
    public void DisplayTypeUpdate(MaterialType displayType)
    {
        switch (displayType)
        {
            case MaterialType.Normal:
                GameUITool.SetLabel(itemIcon.Name, string.Empty);
                itemIcon.transform.localScale = Vector3.one;
                Arrow.SetActive(false);
                break;
            case MaterialType.First:
                GameUITool.SetLabel(itemIcon.Name, string.Empty);
                itemIcon.transform.localScale = new Vector3(0.6f, 0.6f);
                Arrow.SetActive(false);
                break;
            case MaterialType.BetweenItem:
                GameUITool.SetLabel(itemIcon.Name, string.Empty);
                itemIcon.transform.localScale = new Vector3(0.6f, 0.6f);
                Arrow.SetActive(true);
                break;
            case MaterialType.LastItem:
                GameUITool.SetLabel(itemIcon.Name, string.Empty);
                itemIcon.transform.localScale = Vector3.one;
                Arrow.SetActive(true);
                break;
            case MaterialType.TreeSmall:
                itemIcon.transform.localScale = new Vector3(0.9f, 0.9f);
                Arrow.SetActive(false);
                break;
            case MaterialType.TreeBig:
                itemIcon.transform.localScale = Vector3.one;
                Arrow.SetActive(false);
                break;
            default:
                break;
        }
    }
}
