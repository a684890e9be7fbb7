/*
 * Shows one guild level gift entry in a scrolling list. Init stores the zero-based gift index, and
 * ItemUpdate sets the condition text and either the claim button or the claimed mark, then
 * rebuilds the reward icons. Rewards come from the gift table for this index and the main
 * character's career, and each becomes an ItemIcons instance under ListRoot. ReceiveClick hides
 * the button at once and sends the reward request; the button comes back only when ItemUpdate runs
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildLevelGiftItem : MonoBehaviour
{
    public UILabel ReceiveCondition;
    public UILabel ReceiveState;
    public GameObject BtnReceive;
    public GameObject ReceiveMark;
    public Transform ListRoot;

    /// <summary>
    /// Zero-based: the level shown is mGiftIndex + 1, and the claimed state is bit 1 &lt;&lt;
    /// mGiftIndex of the received flag.
    /// </summary>
    private int mGiftIndex;

    public void Init(int index, UIScrollView scrollView)
    {
        mGiftIndex = index;
        ItemUpdate(scrollView);
    }

    public void ItemUpdate(UIScrollView scrollView)
    {
        ReceiveCondition.text = "[ffff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildLevelGiftItem_1, (mGiftIndex + 1).ToString());
        // Only the entry matching the guild's current level can be claimed. For example, index 2
        // is active at guild level 3 and shows as claimed when bit 2 (value 4) of the flag is set.
        if (Game.PlayerData.m_UnionInfo.i32Level == mGiftIndex + 1)
        {
            ReceiveState.text = string.Empty;
            if ((Game.PlayerData.m_i32GuildGiftReceivedFlag & (1 << mGiftIndex)) == 0)
            {
                ReceiveMark.SetActive(false);
                BtnReceive.SetActive(true);
            }
            else
            {
                BtnReceive.SetActive(false);
                ReceiveMark.SetActive(true);
            }
        }
        else
        {
            ReceiveState.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DailyGiftFashionItem_unfinish);
            ReceiveMark.SetActive(false);
            BtnReceive.SetActive(false);
        }
        CreateItems(scrollView);
    }

    private void CreateItems(UIScrollView scrollView)
    {
        List<uint> kItemIdList = new List<uint>();
        List<int> kItemCountList = new List<int>();
        dbc.m_Table.GetGuildGiftRewardItems((uint)mGiftIndex, Game.PlayerData.m_MainChar.m_i32Career, kItemIdList, kItemCountList);
        GameUITool.DestroyChildren(ListRoot);
        // Old icons are removed before this check, so an empty reward list, or id and count lists
        // of different lengths, leaves ListRoot empty.
        if (kItemIdList.Count < 1 || kItemIdList.Count != kItemCountList.Count) return;

        UnityEngine.Object _obj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
        GameObject _instance;
        // Each icon's x position is 100 times its index, so the reverse loop does not change the
        // layout. The added UIDragScrollView lets a drag on an icon scroll the outer list.
        for (int _i = kItemIdList.Count - 1; _i > -1; --_i)
        {
            _instance = Instantiate(_obj) as GameObject;
            _instance.transform.parent = ListRoot;
            _instance.transform.localPosition = new Vector3(_i * 100, 0);
            _instance.transform.localScale = new Vector3(0.88f, 0.88f, 1f);
            _instance.AddComponent<UIDragScrollView>().scrollView = scrollView;
            ItemIconUpdate(_instance.GetComponent<ItemIcons>(), kItemIdList[_i], (uint)kItemCountList[_i]);
        }
    }

    private void ItemIconUpdate(ItemIcons itemIcon, uint itemID, uint count)
    {
        ZM_ITEM_TYPE _curType = Game.PlayerData.GetItemType(itemID);
        switch (_curType)
        {
            case ZM_ITEM_TYPE.EQUIP:
                itemIcon.BaseItemInit(itemID, false, count, 0, null, null);
                break;
            case ZM_ITEM_TYPE.MaterialFrag:
                itemIcon.MaterialFragInit(itemID, false, true, count);
                break;
            case ZM_ITEM_TYPE.FASHION_ESSENCE:
                itemIcon.FashionEssenceInit(itemID, false, true, count);
                break;
            case ZM_ITEM_TYPE.ITEM:
                itemIcon.MountAdvancePillInit(itemID, false, true, count);
                break;
            case ZM_ITEM_TYPE.RUNESTONE:
                itemIcon.BaseRunestoneInit(itemID, false, count);
                break;
            case ZM_ITEM_TYPE.EquipMaterial:
                itemIcon.EquipMaterialInit(itemID, false, true, count);
                break;
            case ZM_ITEM_TYPE.IconInfo:
                itemIcon.IconInfoInit(itemID, false, true, count);
                break;
            // Item types outside these cases are only logged, and the icon keeps its prefab state.
            default:
                Debuger.Log("ItemIconUpdate, itemID = " + itemID);
                return;
        }
    }

    public void ReceiveClick()
    {
        BtnReceive.SetActive(false);
        Game.NetworkRequest.RequestGetReward(ZM_GET_REWARD_COMMAND.DAILY_GUILD_PACKAGE);
    }
}
