/*
 * Draws one row of the arena score redeem list for the reward at a given index of the first
 * enabled arena_score_redeem event. Init stores the index. ItemUpdate reads the event's bit flags
 * to choose between the claimed mark, the claim button or the unmet-condition text, then rebuilds
 * the reward icons and the VIP multiplier hint. ReceiveClick sends the claim request for the
 * stored index. The row redraws only when its owner calls Init again.
 */
using UnityEngine;
using System;

public class ArenaScoreRedeemItem : MonoBehaviour
{
    public UILabel ReceiveCondition;
    public UILabel VIPRewardTimes;
    public GameObject BtnReceive;
    public GameObject ReceivedMark;
    public Transform ListRoot;

    /// <summary>
    /// Position of this reward in the event's pReward array, and also its bit in ReceivedFlag and
    /// CanReceiveFlag.
    /// </summary>
    int mRewardIndex;

    public void Init(int index)
    {
        mRewardIndex = index;
        ItemUpdate();
    }

    void ItemUpdate()
    {
        cs_osa_info_base_panel osaData = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.arena_score_redeem);
        // With no enabled event the row is left as it was.
        if (osaData == null)
            return;

        // Shift binds tighter than &, so this tests bit mRewardIndex. For example, index 2 gives
        // mask 4, and a ReceivedFlag of 5 (binary 101) marks the reward as claimed. Claimed wins
        // over claimable when both bits are set.
        if ((1 << mRewardIndex & osaData.OsaInfoBase.ReceivedFlag) != 0)
        {
            GameUITool.SetActive(BtnReceive, false);
            GameUITool.SetActive(ReceivedMark, true);
        }
        else if ((1 << mRewardIndex & osaData.OsaInfoBase.CanReceiveFlag) != 0)
        {
            GameUITool.SetActive(BtnReceive, true);
            GameUITool.SetActive(ReceivedMark, false);
        }
        else
        {
            GameUITool.SetActive(BtnReceive, false);
            GameUITool.SetActive(ReceivedMark, false);
            GameUITool.SetLabel(ReceiveCondition, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ArenaScoreRedeemItem_1 , osaData.OsaInfoBase.pReward[mRewardIndex].m_i32Param1.ToString()));
        }

        CreateItems(osaData.OsaInfoBase.pReward[mRewardIndex]);
        UpdateRewardTimes(osaData.OsaInfoBase.pReward);
    }

    void UpdateRewardTimes(cs_osa_reward_base[] rewardBases)
    {
        // && binds tighter than ||. The hint shows when this reward has a VIP multiplier above 1
        // whose VIP level the player already meets. It also shows when this is the first reward
        // whose VIP level is still out of reach.
        if (rewardBases[mRewardIndex].NeedVIPLevel > 0 && rewardBases[mRewardIndex].VIPRewardTimes > 1 &&
            rewardBases[mRewardIndex].NeedVIPLevel <= Game.PlayerData.m_i32VipLevel ||
            mRewardIndex == GetNextRewardTimesIndex(rewardBases))
        {
            VIPRewardTimes.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ArenaScoreRedeemItem_2 , rewardBases[mRewardIndex].NeedVIPLevel.ToString() , rewardBases[mRewardIndex].VIPRewardTimes.ToString());
        }
        else
        {
            VIPRewardTimes.text = string.Empty;
        }
    }

    /// <summary>
    /// Returns the first index with a VIP multiplier above 1 whose required VIP level is above the
    /// player's. Returns -1 if there is none or the array is null.
    /// </summary>
    int GetNextRewardTimesIndex(cs_osa_reward_base[] rewardBases)
    {
        if (rewardBases == null)
            return -1;

        for (int i = 0; i < rewardBases.Length; i++)
        {
            if (rewardBases[i].NeedVIPLevel > 0 && rewardBases[i].VIPRewardTimes > 1 &&
                rewardBases[i].NeedVIPLevel > Game.PlayerData.m_i32VipLevel)
            {
                return i;
            }
        }

        return -1;
    }

    void CreateItems(cs_osa_reward_base rewardBase)
    {
        // Old icons are cleared first so that repeated Init calls do not stack them.
        GameUITool.DestroyChildren(ListRoot);

        if (rewardBase.m_u16ItemNum <= 0)
            return;

        UnityEngine.Object itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");

        // The loop runs backwards, but each icon is placed at i * 100, so icons still read left to
        // right in array order.
        for (int i = rewardBase.m_u16ItemNum - 1; i > -1; i--)
        {
            GameObject waveItem = UnityEngine.Object.Instantiate(itemPrefab) as GameObject;
            waveItem.transform.parent = ListRoot;
            waveItem.transform.localPosition = new Vector3(i * 100, 0);
            waveItem.transform.localScale = new Vector3(0.88f, 0.88f, 1f);
            ItemIconUpdate(waveItem.GetComponent<ItemIcons>(), rewardBase.m_puiItemID[i], rewardBase.m_puiItemCount[i]);
        }
    }

    void ItemIconUpdate(ItemIcons itemIcon, uint itemID, uint count)
    {
        ZM_ITEM_TYPE eType = Game.PlayerData.GetItemType(itemID);
        // Picks the ItemIcons initializer that matches the item's type; an unknown type is only
        // logged.
        switch (eType)
        {
            case ZM_ITEM_TYPE.EQUIP:
                itemIcon.BaseItemInit(itemID, false, count, 0, null, null, true);
                break;

            case ZM_ITEM_TYPE.MaterialFrag:
                itemIcon.MaterialFragInit(itemID, false, true, count, null, true);
                break;

            case ZM_ITEM_TYPE.FASHION_ESSENCE:
                itemIcon.FashionEssenceInit(itemID, false, true, count, true);
                break;

            case ZM_ITEM_TYPE.ITEM:
                itemIcon.MountAdvancePillInit(itemID, false, true, count, true);
                break;

            case ZM_ITEM_TYPE.RUNESTONE:
                itemIcon.BaseRunestoneInit(itemID, false, count, true);
                break;

            case ZM_ITEM_TYPE.EquipMaterial:
                itemIcon.EquipMaterialInit(itemID, false, true, count, null, true);
                break;

            case ZM_ITEM_TYPE.IconInfo:
                itemIcon.IconInfoInit(itemID, false, true, count, true);
                break;

            default:
                Debuger.Log("ItemIconUpdate, itemID = " + itemID);
                break;
        }
    }

    void Remove()
    {
        GameUITool.DestroyChildren(ListRoot);
    }

    public void ReceiveClick()
    {
        Game.NetworkRequest.RequestServerActivity((uint)BigOsaID.arena_score_redeem, mRewardIndex);
    }

}
