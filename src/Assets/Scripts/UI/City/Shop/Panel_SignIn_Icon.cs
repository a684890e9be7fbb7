/*
 * Shows one reward slot of a server activity sign-in list and lets the player claim it. Init
 * creates an ItemIcons child that can drag the given scroll view, then ItemUpdate reads this
 * slot's bit in the activity's received and claimable flags. The slot is then marked received,
 * claimable, or not yet available, and the click handler is wired only when the slot is claimable.
 * ItemIconUpdate draws the first item of the slot's reward according to its item type. ItemClick
 * uses that stored type to check the matching bag before sending the claim request with the
 * activity ID and slot index.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class SignInIconItem : MonoBehaviour
{
    public UILabel Count;
    public GameObject Effect;
    public GameObject ReceivedMark;
    public GameObject UnreceivedMark;

    private ItemIcons mItemIcon;
    private cs_osa_info_base_panel osaData;
    private int itemIndex;
    /// <summary>
    /// Stays END until ItemIconUpdate reads the reward. ItemClick branches on it to choose the bag
    /// check.
    /// </summary>
    private ZM_ITEM_TYPE itemType = ZM_ITEM_TYPE.END;
    /// <summary>
    /// Creates the icon before ItemUpdate, which reads components from mItemIcon.
    /// </summary>
    public void Init(cs_osa_info_base_panel osaBase,int index,  UIScrollView scrollView)
    {
        itemIndex = index;
        CreateItemIcon(scrollView);
        ItemUpdate(osaBase);
    }

    /// <summary>
    /// Can be called again with fresh activity data to restate the marks. Shift binds tighter than
    /// &amp;, so for index 3 each test is 8 &amp; flag. The received flag is checked before the
    /// claimable one.
    /// </summary>
    public void ItemUpdate(cs_osa_info_base_panel osaBase)
    {
        osaData = osaBase;
        ButtonCallBack itemIconCallBack = mItemIcon.GetComponent<ButtonCallBack>();
        ButtonSoundEffect soundEffect = mItemIcon.GetComponent<ButtonSoundEffect>();

        if ((1 << itemIndex & osaData.OsaInfoBase.ReceivedFlag) != 0)
        {
            Effect.SetActive(false);
            GameUITool.SetActive(ReceivedMark, true);
            GameUITool.SetActive(UnreceivedMark, false);
            itemIconCallBack.callBackFunction = null;
            soundEffect.soundEffectName = string.Empty;
        }
        else
        {
            GameUITool.SetActive(ReceivedMark, false);
            if ((1 << itemIndex & osaData.OsaInfoBase.CanReceiveFlag) != 0)
            {
                Effect.SetActive(true);
                GameUITool.SetActive(UnreceivedMark, false);
                // The click handler and claim sound are only set in this branch. The received and
                // locked branches clear both, so ItemClick is never wired for them.
                itemIconCallBack.callBackFunction = ItemClick;
                soundEffect.soundEffectName = "GetCoin";//签到领取奖励音效
            }
            else
            {
                GameUITool.SetActive(UnreceivedMark, true);
                Effect.SetActive(false);
                itemIconCallBack.callBackFunction = null;
                soundEffect.soundEffectName = string.Empty;
            }
        }
        ItemIconUpdate();
    }

    private void ItemIconUpdate()
    {
        // Only the first item of this slot's reward is shown and used for the type, even if the
        // reward lists more.
        cs_osa_reward_base p_ItemInfo = osaData.OsaInfoBase.pReward[itemIndex];
        cs_table tableData = dbc.m_Table;
        itemType = p_ItemInfo.GetRewardType(0);
        uint itemID = p_ItemInfo.m_puiItemID[0];
        uint itemNum = p_ItemInfo.m_puiItemCount[0];
        // The count is shown only above one, wrapped in NGUI color markup, so single items have no
        // count label.
        Count.text = itemNum > 1 ? "[00ff00]x" + itemNum : string.Empty;
        switch (itemType)
        {
            case ZM_ITEM_TYPE.IconInfo:
                mItemIcon.IconInfoInit(itemID, false, false, 0, true);
                break;
            case ZM_ITEM_TYPE.EQUIP:
                mItemIcon.BaseItemInit(itemID, false, 0, 0, null, null, true);
                break;
            case ZM_ITEM_TYPE.MaterialFrag:
                mItemIcon.MaterialFragInit(itemID, false, false, 0 , null, true);
                break;
            case ZM_ITEM_TYPE.FASHION_ESSENCE:
                mItemIcon.FashionEssenceInit(itemID, false, false, 0, true);
                break;
            case ZM_ITEM_TYPE.ITEM:
                mItemIcon.MountAdvancePillInit(itemID, false, false, 0, true);
                break;
            case ZM_ITEM_TYPE.RUNESTONE:
                mItemIcon.BaseRunestoneInit(itemID, false, 0, true);
                break;
            case ZM_ITEM_TYPE.EquipMaterial:
                mItemIcon.EquipMaterialInit(itemID, false, false, 0, null, true);
                break;
            // An unknown reward type only logs a warning and leaves the icon as created. ItemClick
            // still falls through to a plain request for that type.
            default:
                Debuger.LogWarning("SignInIconItem error  itemID = " + itemID);
                break;
        }
    }

    private void CreateItemIcon(UIScrollView scrollView)
    {
        GameObject itemIcon =
            Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons")) as GameObject;
        itemIcon.transform.parent = transform;
        itemIcon.transform.localPosition = Vector3.zero;
        itemIcon.transform.localScale = Vector3.one;
        mItemIcon = itemIcon.GetComponent<ItemIcons>();
        // Moves the icon's name label up, sets a 125 by 125 collider, and adds a UIDragScrollView
        // so that a drag starting on the icon scrolls the list.
        mItemIcon.Name.transform.localPosition = new Vector3(0, 60);
        itemIcon.GetComponent<BoxCollider>().size = new Vector3(125, 125);
        UIDragScrollView drag = itemIcon.AddComponent<UIDragScrollView>();
        drag.scrollView = scrollView;
    }

    private void ItemClick(string param)
    {
        switch (itemType)
        {
            case ZM_ITEM_TYPE.EQUIP:
                // Equipment needs a free slot in the general item bag, judged by the item count
                // against the grid count.
                if (Game.PlayerData.m_i32ItemNum >= Game.PlayerData.m_i32ItemGridNum)
                {
                    UI.PromptUI.ShowBackpackFullPanel(string.Empty);
                }
                else
                {
                    Game.NetworkRequest.RequestServerActivity(osaData.OsaInfoBase.m_u32OsaID, itemIndex);
                }
                break;
            case ZM_ITEM_TYPE.MaterialFrag:
                Game.NetworkRequest.RequestServerActivity(osaData.OsaInfoBase.m_u32OsaID, itemIndex);
                break;
            case ZM_ITEM_TYPE.RUNESTONE:
                //检测装备背包
                if (Game.PlayerData.m_kRunestoneItemData.m_iItemNum >=
                    Game.PlayerData.m_kRunestoneItemData.m_kItem.Length - 10)
                {
                    UI.PromptUI.ShowPopupPanel(PopupType.RUNESTONE_BAG_FULL);
                }
                else
                {
                    Game.NetworkRequest.RequestServerActivity(osaData.OsaInfoBase.m_u32OsaID, itemIndex);
                }
                break;
            default:
                Game.NetworkRequest.RequestServerActivity(osaData.OsaInfoBase.m_u32OsaID, itemIndex);
                break;
        }
    }
}
