/*
 * Builds one lottery card around an ItemIcons child and points its click handler at the current
 * item. Init creates the icon, so it must run before ItemUpdate. ItemUpdate fills the icon
 * according to the item's type and stores the item ID as the click parameter. Equipment and
 * fragment cards route clicks to EquipItemClick, and other types get no click handler.
 */
using UnityEngine;

public class EquipLotteryCard : MonoBehaviour
{
	public GameObject AcquiredMark;
	ItemIcons itemIcon;
		
	public void Init()
	{
		GameObject switchButton = (Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons"))) as GameObject;
		switchButton.transform.parent = transform;
		switchButton.transform.localPosition = new Vector3(0,-12);
		switchButton.transform.localScale = Vector3.one;
		itemIcon = switchButton.GetComponent<ItemIcons>();
		itemIcon.Name.fontSize = 22;
		itemIcon.Name.transform.localPosition = new Vector3(0, 82);
	}

	public void ItemUpdate(uint itemID, bool received)
	{
		AcquiredMark.SetActive(received);
		ButtonCallBack clickSign = itemIcon.GetComponent<ButtonCallBack>();
		// The ID is stored as a string, and EquipItemClick parses it back.
		clickSign.parameter = itemID.ToString();

		ZM_ITEM_TYPE type = Game.PlayerData.GetItemType(itemID);
		switch(type)
		{
			case ZM_ITEM_TYPE.EQUIP:
				itemIcon.BaseItemInit(itemID);
				clickSign.callBackFunction = EquipItemClick;
				break;
			case ZM_ITEM_TYPE.MaterialFrag:
				itemIcon.MaterialFragInit(itemID);
				clickSign.callBackFunction = EquipItemClick;
				break;
			case ZM_ITEM_TYPE.EquipMaterial:
				itemIcon.EquipMaterialInit(itemID);
				clickSign.callBackFunction = null;
				break;
			default:
				clickSign.callBackFunction = null;
				break;
		}
	}

	public void SetAcquiredMarkActive(bool active)
	{
		AcquiredMark.SetActive(active);
	}

	void EquipItemClick(string param)
	{
		uint itemID = uint.Parse(param);
		ZM_ITEM_TYPE type = Game.PlayerData.GetItemType(itemID);
		
		// Fragments reach this method too, but only equipment sends an item-data request.
		switch(type)
		{
			case ZM_ITEM_TYPE.EQUIP:
				Game.NetworkRequest.RequestGetItemData(0, itemID, 0);
				break;
		}
	}
}
