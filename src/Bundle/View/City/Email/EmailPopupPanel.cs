/*
 * Fills a mail popup from the player's mail lists: a system notice shows only its message, while a
 * reward mail shows its message, a caption and rows of item icons. InitPopupInfo picks the list
 * and the panel to show, and ShowRewardItems places the icons below the message, then sizes the
 * container's sprite and collider down to the lowest row. InitItemsIcon sends each icon to the
 * setup call for its item type. ItemAnimation reveals entries of rewardItems one at a time, 0.2
 * seconds apart, then enables the OK button.
 */
using UnityEngine;

public class EmailPopupPanel : MonoBehaviour
{
    public GameObject IconContainer;
    public GameObject RewardListRoot;
    public GameObject SystemListRoot;
    public Transform RewardItemsContainer;
    public GameObject SystemItemsContainer;
    public UILabel Title;
    public UILabel OnlyMsg;
    public UILabel RewardMsg;
    public UILabel GetLabel;
    public UILabel BtnName;
    public UIButton BtnOk;

    /// <summary>
    /// Icon prefab loaded in InitPopupInfo and cloned once per reward item.
    /// </summary>
    private Object itemPrefab;
    private GameObject[] rewardItems;
    /// <summary>
    /// Index of the next reward item that ItemAnimation will reveal.
    /// </summary>
    private int playNumber;
    /// <summary>
    /// Scratch vector reused for label positions, icon positions, and the collider's size and
    /// center.
    /// </summary>
    private Vector3 tempVector3;

    public void InitPopupInfo(uint mailId, bool isSystemNotify)
    {
        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
        BtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.comfirm);
        cs_packet_email email = null;
        if (isSystemNotify)
        {
            email = Game.PlayerData.mEmailListSystem.GetEmailById(mailId);
            OnlyMsg.text = email.mMessage;
            // Runs after the text is set, so the background is 600 wide and as tall as the
            // laid-out message.
            SystemItemsContainer.GetComponent<UISprite>().GetComponent<UIWidget>().SetDimensions(600, OnlyMsg.height);
            SystemListRoot.SetActive(true);
        }
        else
        {
            email = Game.PlayerData.mEmailListReward.GetEmailById(mailId);
            RewardMsg.text = email.mMessage;
            GetLabel.text = "[ffff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_27) + ":";
            ShowRewardItems(email);
            RewardListRoot.SetActive(true);
        }
        // Both branches assign email, so the title is set the same way for either kind.
        Title.text = email.mTitle;
    }

    private void ShowRewardItems(cs_packet_email email)
    {
        // 奖励说明的偏移
        int tempRewardMsgHeight = RewardMsg.height;
        // A message no taller than one line (font size plus line spacing) is centered instead.
        if (tempRewardMsgHeight <= RewardMsg.fontSize + RewardMsg.spacingY)
        {
            RewardMsg.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
        }
        // 物品标签的偏移
        tempVector3.x = GetLabel.gameObject.transform.localPosition.x;
        // Puts the caption 20 below the message's end; a message at y 100 with height 40 gives y
        // -160.
        tempVector3.y = -(RewardMsg.gameObject.transform.localPosition.y + tempRewardMsgHeight + 20);
        tempVector3.z = GetLabel.gameObject.transform.localPosition.z;
        GetLabel.gameObject.transform.localPosition = tempVector3;
        // 物品数据
        int tempMinY = 0;
        // Icons start 80 below the caption.
        float itemY = tempVector3.y - 80;
        // Five or more items form a grid of five columns, 125 apart from x -250, with rows 110
        // apart; item 7 lands in column 2, row 1, at x 0 and itemY - 110.
        if (email.m_pi32ItemNum.Length >= 5)
        {
            for (int i = 0; i < email.m_pi32ItemNum.Length; i++)
            {
                GameObject item = Instantiate(itemPrefab) as GameObject;
                item.transform.parent = RewardItemsContainer;
                tempVector3.x = -250 + (i % 5) * 125;
                tempVector3.y = itemY - (i / 5) * 110;
                tempVector3.z = 0;
                item.transform.localPosition = tempVector3;
                item.transform.localScale = Vector3.one;
                ItemIcons tempItemIcons = item.GetComponent<ItemIcons>();
                // The star array is optional; without it every icon gets level 0.
                InitItemsIcon(tempItemIcons, email.m_pu32ItemId[i], email.m_pi32ItemNum[i], email.m_pi32ItemStar == null ? 0 : email.m_pi32ItemStar[i]);
                // Turning off the collider keeps icons from taking clicks.
                item.GetComponent<BoxCollider>().enabled = false;

                // tempMinY starts at 0 and keeps the lowest icon y, which sets the container
                // height below.
                tempMinY = Mathf.Min(tempMinY, (int)tempVector3.y);
            }
        }
        else
        {
            // A single short row is shifted right by 50 per missing slot: 3 items give 100, so x
            // is -150, -25 and 100. No items gives 0 and no icons.
            int tempOffsetValue = ((5 - email.m_pi32ItemNum.Length) % 5) * 50;
            for (int i = 0; i < email.m_pi32ItemNum.Length; i++)
            {
                GameObject item = Instantiate(itemPrefab) as GameObject;
                item.transform.parent = RewardItemsContainer;
                tempVector3.x = -250 + (i % 5) * 125 + tempOffsetValue;
                tempVector3.y = itemY;
                tempVector3.z = 0;
                item.transform.localPosition = tempVector3;
                item.transform.localScale = Vector3.one;
                ItemIcons tempItemIcons = item.GetComponent<ItemIcons>();
                InitItemsIcon(tempItemIcons, email.m_pu32ItemId[i], email.m_pi32ItemNum[i], email.m_pi32ItemStar == null ? 0 : email.m_pi32ItemStar[i]);
                item.GetComponent<BoxCollider>().enabled = false;

                tempMinY = Mathf.Min(tempMinY, (int)tempVector3.y);
            }
        }

        // Keeps the collider's current width and changes only its height.
        tempVector3.x = RewardItemsContainer.GetComponent<BoxCollider>().size.x;
        // With the lowest row at -300, the container becomes 370 tall.
        tempVector3.y = 70 - tempMinY;
        tempVector3.z = 0;
        RewardItemsContainer.GetComponent<UISprite>().GetComponent<UIWidget>().SetDimensions(600, (int)tempVector3.y);
        RewardItemsContainer.GetComponent<BoxCollider>().size = tempVector3;
        tempVector3.x = 0;
        // Integer division halves the height, so 370 puts the collider center at -185 and the box
        // extends down from the container's origin.
        tempVector3.y = -(70 - tempMinY) / 2;
        tempVector3.z = 0;
        RewardItemsContainer.GetComponent<BoxCollider>().center = tempVector3;
    }

    private void InitItemsIcon(ItemIcons kItemIcons, uint itemId, int itemNum, int itemLevel)
    {
        // Item types not listed here leave the icon without setup.
        ZM_ITEM_TYPE kItemType = Game.PlayerData.GetItemType(itemId);
        switch (kItemType)
        {
            case ZM_ITEM_TYPE.EQUIP:
                kItemIcons.BaseItemInit(itemId, false, (uint)itemNum, itemLevel, null, null, true);
                break;
            case ZM_ITEM_TYPE.MaterialFrag:
                kItemIcons.MaterialFragInit(itemId, false, true, (uint)itemNum, null, true);
                break;
            case ZM_ITEM_TYPE.FASHION_ESSENCE:
                kItemIcons.FashionEssenceInit(itemId, false, true, (uint)itemNum, true);
                break;
            case ZM_ITEM_TYPE.ITEM:
                kItemIcons.MountAdvancePillInit(itemId, false, true, (uint)itemNum, true);
                break;
            case ZM_ITEM_TYPE.RUNESTONE:
                kItemIcons.BaseRunestoneInit(itemId, false, (uint)itemNum, true);
                break;
            case ZM_ITEM_TYPE.EquipMaterial:
                kItemIcons.EquipMaterialInit(itemId, false, true, (uint)itemNum, null, true);
                break;
            case ZM_ITEM_TYPE.IconInfo:
                kItemIcons.IconInfoInit(itemId, false, true, (uint)itemNum, true);
                break;
            case ZM_ITEM_TYPE.SoulItem:
                kItemIcons.BaseSoulItemInit(itemId, false, (uint)itemNum, true);
                break;
        }
    }

    private void ItemAnimation()
    {
        if (playNumber < rewardItems.Length)
        {
            UI.PlaySound("UpTips");
            rewardItems[playNumber].SetActive(true);
            TweenScale.Begin(rewardItems[playNumber], 0.2f, Vector3.one);
            playNumber++;
            // Invoke calls this method again by name, so the reveal steps forward until every item
            // is shown.
            Invoke("ItemAnimation", 0.2f);
        }
        else
        {
            // The OK button is enabled only once the last item has appeared.
            GameUITool.EnableButton(BtnOk, BtnName, true);
        }
    }

    public void CloseClick()
    {
        // Destroys the whole popup object rather than only hiding it.
        Destroy(this.gameObject);
    }
}
