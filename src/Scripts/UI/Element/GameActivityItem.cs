/*
 * Shows one reward row of an online activity panel. OsaItemInit wires the claim button once, then
 * fills the row through OsaItemUpdate, which later refreshes can call again with the activity
 * record and a reward index. The reward's items are split into IconInfo items and other items, and
 * a title is chosen from the activity ID. The row then shows either a strip of ItemIcons prefabs
 * or a column of small sprites, after which its height and a suggested description x are computed.
 * ResetItemPos takes an x, such as one read from DescCoordX, and lays the description, name width
 * and lists out from it. Received and claimable bitmasks decide between the claim button and the
 * received mark, and a click checks bag space before sending the claim request.
 */
using UnityEngine;

public class GameActivityItem : MonoBehaviour
{
    /// <summary>
    /// 背景
    /// </summary>
    public UISprite Background;

    /// <summary>
    /// 物品名称
    /// </summary>
    public UILabel ItemName;

    /// <summary>
    /// 物品描述
    /// </summary>
    public UILabel ItemDesc;

    /// <summary>
    /// 物品数量
    /// </summary>
    public UILabel ItemNum;

    /// <summary>
    /// 已领取
    /// </summary>
    public UISprite ReceivedMark;

    /// <summary>
    /// 按钮名称
    /// </summary>
    public UILabel BtnName;

    /// <summary>
    /// 领取点击按钮
    /// </summary>
    public UIButton BtnItem;

    /// <summary>
    /// 点击碰撞
    /// </summary>
    public BoxCollider ItemCollider;

    /// <summary>
    /// 前图标列表
    /// </summary>
    public Transform ListRoot1;

    /// <summary>
    /// 后图标列表
    /// </summary>
    public Transform ListRoot2;

    /// <summary>
    /// 描述标签的坐标
    /// </summary>
    private float mDescCoordX;

    /// <summary>
    /// 奖励索引
    /// </summary>
    private int mIndex;

    /// <summary>
    /// ID
    /// </summary>
    private uint mOsaID;

    /// <summary>
    /// 奖励图标物品
    /// </summary>
    private System.Collections.Generic.List<RewardItemInfo> mIconItems = new System.Collections.Generic.List<RewardItemInfo>();

    /// <summary>
    /// 其他奖励物品
    /// </summary>
    private System.Collections.Generic.List<RewardItemInfo> mOtherItems = new System.Collections.Generic.List<RewardItemInfo>();

    /// <summary>
    /// 描述标签的x坐标
    /// </summary>
    public float DescCoordX { get { return mDescCoordX; } }

    /// <summary>
    /// 销毁
    /// </summary>
    private void Remove()
    {
        // Clears both icon containers, whereas the update path clears ListRoot1 itself and reuses
        // or rebuilds the ListRoot2 children.
        GameUITool.DestroyChildren(ListRoot1);
        GameUITool.DestroyChildren(ListRoot2);
    }

    /// <summary>
    /// 在线活动条目-信息初始化
    /// </summary>
    public void OsaItemInit(cs_osa_info_base osaBase, int index, UIScrollView scrollView)
    {
        // The button label is set only here, not on each update.
        GameUITool.SetLabel(BtnName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.receive));
        // Clearing first leaves one click handler from this code even if the row is initialised
        // again.
        BtnItem.onClick.Clear();
        BtnItem.onClick.Add(new EventDelegate(OsaReceiveClick));
        // Lets drags that start on the button scroll the parent list; skipped when no scroll view
        // is given.
        if (null != scrollView) BtnItem.gameObject.AddComponent<UIDragScrollView>().scrollView = scrollView;
        OsaItemUpdate(osaBase, index, scrollView);
    }

    /// <summary>
    /// 在线活动条目-信息更新
    /// </summary>
    public void OsaItemUpdate(cs_osa_info_base osaBase, int index, UIScrollView scrollView)
    {
        // Guards the reward array read below; an index equal to or past the length only logs, and
        // the row keeps its previous content.
        if (index >= osaBase.pReward.Length)
        {
            Debuger.LogError("index out of range, index = " + index + ", Reward.Length = " +
                osaBase.pReward.Length + ", osaBase ID = " + osaBase.m_u32OsaID);
            return;
        }
        // mIndex and mOsaID must be stored before the name, items and flags are updated, because
        // those methods read these fields instead of taking them as parameters.
        mIndex = index;
        mOsaID = osaBase.m_u32OsaID;
        cs_osa_reward_base rewardBase = osaBase.pReward[index];
        OsaItemNameUpdate(rewardBase);
        OsaItemUpdate(rewardBase, scrollView);
        // The flags are activity-wide bitmasks; this row tests only its own bit.
        OsaFlagUpdate(osaBase.ReceivedFlag, osaBase.CanReceiveFlag);
    }

    /// <summary>
    /// 获得图标和其他物品
    /// </summary>
    private void GetItemInfos(cs_osa_reward_base rewardBase)
    {
        // Both lists are rebuilt from scratch on each call; the display methods and the claim
        // click read them afterwards.
        mIconItems.Clear(); mOtherItems.Clear();
        // Walks m_u16ItemNum entries of the parallel ID, count and star arrays, all indexed by the
        // same i.
        for (int i = 0; i < rewardBase.m_u16ItemNum; i++)
        {
            ZM_ITEM_TYPE type = Game.PlayerData.GetItemType(rewardBase.m_puiItemID[i]);
            switch (type)
            {
                // IconInfoExp entries are dropped, as are any types not named in this switch.
                case ZM_ITEM_TYPE.IconInfoExp:
                    break;
                // IconInfo rewards get their own list so they can be shown as small sprites beside
                // a count column.
                case ZM_ITEM_TYPE.IconInfo:
                    mIconItems.Add(new RewardItemInfo
                    {
                        ItemType = type,
                        ItemID = rewardBase.m_puiItemID[i],
                        ItemCount = rewardBase.m_puiItemCount[i],
                    });
                    break;
                case ZM_ITEM_TYPE.EQUIP:
                    // Only equipment keeps a star value; every other kind leaves ItemStar at 0.
                    mOtherItems.Add(new RewardItemInfo
                    {
                        ItemType = type,
                        ItemID = rewardBase.m_puiItemID[i],
                        ItemCount = rewardBase.m_puiItemCount[i],
                        ItemStar = (byte)rewardBase.m_pu16ItemStar[i],
                    });
                    break;
                case ZM_ITEM_TYPE.MaterialFrag:
                case ZM_ITEM_TYPE.ITEM:
                case ZM_ITEM_TYPE.RUNESTONE:
                case ZM_ITEM_TYPE.EquipMaterial:
                case ZM_ITEM_TYPE.FASHION_ESSENCE:
                case ZM_ITEM_TYPE.SoulItem:
                    mOtherItems.Add(new RewardItemInfo
                    {
                        ItemType = type,
                        ItemID = rewardBase.m_puiItemID[i],
                        ItemCount = rewardBase.m_puiItemCount[i],
                    });
                    break;
            }
        }
    }

    /// <summary>
    /// 在线活动条目名称
    /// </summary>
    private void OsaItemNameUpdate(cs_osa_reward_base rewardBase)
    {
        // A handled activity ID gets its title either from this switch or from the range chain
        // below; none of the switch IDs fall inside any range, so the label is set once. An ID
        // matched by neither keeps whatever text the label already had.
        switch (mOsaID)
        {
            case 57:
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_2, rewardBase.m_i32Param1.ToString()));
                break;
            case 10:
            case 11:
                {
                    var gameRecharges = Game.PlayerData.m_kGameRecharges;
                    // Uses the recharge entry one past this row's index when it exists; otherwise
                    // it shows a tenth of Param1, floored, e.g. 65 gives FloorToInt(6.5) = 6.
                    if (null == gameRecharges || mIndex + 1 >= gameRecharges.Length)
                        GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_3, Mathf.FloorToInt(rewardBase.m_i32Param1 * 0.1f).ToString()));
                    else
                        GameUITool.SetLabel(ItemName, gameRecharges[mIndex + 1].m_szName);
                }
                break;
            case 82:
                // Param2 picks the equipment type name and Param1 the quality, which supplies both
                // the colour and the quality name.
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_4, GameUITool.GetEquipTypeName(rewardBase.m_i32Param2),
                    StringColor.GetEquipColor((int)dbc.m_Table.GetEquipQualityColor((uint)rewardBase.m_i32Param1)), dbc.m_Table.GetEquipQualityName((uint)rewardBase.m_i32Param1)));
                break;
            case 12:
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_5, dbc.m_Table.GetHorseName((uint)rewardBase.m_i32Param1)));
                break;
            case 20:
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_6, rewardBase.m_i32Param1.ToString()));
                break;
            case 13:
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_7));
                break;
            case 14:
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_8));
                break;
            case 18:
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_9));
                break;
            case 15:
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_10));
                break;
            case 16:
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_11));
                break;
            case 17:
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_12));
                break;
            case 19:
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_13));
                break;
        }
        // The ranges are tested in the written order, but they do not overlap, so at most one
        // branch applies.
        if (mOsaID >= 1 && mOsaID <= 7)
        {
            // A Param1 equal to 24*60*60 gets its own text; any other value is shown as Param1/60
            // with integer division, e.g. 1800 gives "30" and 90 gives "1".
            if (rewardBase.m_i32Param1 == 24 * 60 * 60)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_14));
            else GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(rewardBase.m_i32Param1 / 60 > 1 ?
                DynamicTextType.DragCameraItem_15 : DynamicTextType.DragCameraItem_15, (rewardBase.m_i32Param1 / 60).ToString()));
        }
        else if (mOsaID == 24 || mOsaID >= 21 && mOsaID <= 23)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_16, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 123 && mOsaID <= 126)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_37, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 127 && mOsaID <= 130)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_38, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 131 && mOsaID <= 134)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_39, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 25 && mOsaID <= 30)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_17, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID == 34 || mOsaID >= 31 && mOsaID <= 33)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_18, StringColor.GetEquipColor((int)dbc.m_Table.GetEquipMaterialColor(2u)),
                        dbc.m_Table.GetEquipMaterialName(2u), rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 35 && mOsaID <= 40)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_19, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 58 && mOsaID <= 69)
        {
            // Param2 is looked up in the player's fashion data, and the returned fashion's ID
            // supplies the name.
            var fashion = Game.PlayerData.m_FashionData.GetFashion((uint)rewardBase.m_i32Param2);
            // star is Param1 minus the low maximum level for its quality, minus one, e.g. Param1 7
            // with a low maximum of 5 gives 1; below 1 the title leaves the star count out.
            int star = rewardBase.m_i32Param1 - ConvertString.GetFashionQualityLowMaxLevel(rewardBase.m_i32Param1) - 1;
            if (star < 1)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_21, dbc.m_Table.GetFashionName(fashion.m_u32ID),
                    ConvertString.GetFashionQualityName(rewardBase.m_i32Param1))); 
            else
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_20, dbc.m_Table.GetFashionName(fashion.m_u32ID),
                    ConvertString.GetFashionQualityName(rewardBase.m_i32Param1), star.ToString()));
        }
        else if (mOsaID >= 70 && mOsaID <= 81)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_21, GameUITool.GetEquipTypeName(rewardBase.m_i32Param2),
                StringColor.GetEquipColor((int)dbc.m_Table.GetEquipQualityColor((uint)rewardBase.m_i32Param1)) + dbc.m_Table.GetEquipQualityName((uint)rewardBase.m_i32Param1)));
        else if (mOsaID >= 83 && mOsaID <= 94)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_22, "[ffff00]" + rewardBase.m_i32Param1 + "[-]", 
                StringColor.GetEquipColorDesc(rewardBase.m_i32Param2) + "[-]"));
        else if (mOsaID >= 53 && mOsaID <= 56)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_23));
        else if (mOsaID >= 41 && mOsaID <= 46)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_24));
        else if (mOsaID >= 47 && mOsaID <= 52)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_25));
        else if (mOsaID >= 135 && mOsaID <= 138)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_40, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 139 && mOsaID <= 142)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_41, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 143 && mOsaID <= 146)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_42, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 147 && mOsaID <= 150)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_43, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 151 && mOsaID <= 154)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_44, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 155 && mOsaID <= 158)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_45, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 159 && mOsaID <= 162)
        {
            // Same fashion lookup as the earlier fashion range, but the title carries only the
            // name.
            var fashion = Game.PlayerData.m_FashionData.GetFashion((uint)rewardBase.m_i32Param2);
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_46, dbc.m_Table.GetFashionName(fashion.m_u32ID)));
        }
        else if (mOsaID >= 163 && mOsaID <= 166)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_47, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 167 && mOsaID <= 170)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_48, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 171 && mOsaID <= 174)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_49, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 175 && mOsaID <= 178)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_50, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 179 && mOsaID <= 182)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_51, rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 186 && mOsaID <= 197)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_52, 
                StringColor.GetEquipColor((int)dbc.m_Table.GetRunestoneAttrColor((uint)rewardBase.m_i32Param2)) + dbc.m_Table.GetRunestoneAttrQualityDesc((uint)rewardBase.m_i32Param2),
                rewardBase.m_i32Param1.ToString()));
        else if (mOsaID >= 198 && mOsaID <= 200)
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_55, rewardBase.m_i32Param1.ToString()));
    }

    /// <summary>
    /// 在线活动条目
    /// </summary>
    private void OsaItemUpdate(cs_osa_reward_base rewardBase, UIScrollView scrollView)
    {
        // Splits the rewards first, because the branches below depend on the two lists it fills.
        GetItemInfos(rewardBase);
        string prefixDesc;
        // IDs 10 and 11 use a different prefix text for the description label.
        if (mOsaID == 10 || mOsaID == 11)
            prefixDesc = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_26);
        else
            prefixDesc = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_27);
        // Fixed row height; the collider is made 23 shorter, e.g. 80 for 103.
        int height = 103;
        // The sprites in ListRoot1 are always rebuilt, while icons in ListRoot2 are reused where
        // possible.
        GameUITool.DestroyChildren(ListRoot1);
        // Any other item makes the row use the icon strip, which then also takes the IconInfo
        // items. IconInfo-only rewards get the sprite column. When both lists are empty, the strip
        // and both labels are cleared.
        if (mOtherItems.Count > 0) OtherItemUpdate(prefixDesc, scrollView);
        else if (mIconItems.Count > 0) IconInfoItemUpdate(prefixDesc);
        else { GameUITool.DestroyChildren(ListRoot2); GameUITool.SetLabel(ItemDesc, string.Empty); GameUITool.SetLabel(ItemNum, string.Empty); }
        Background.height = height; ItemCollider.size = new Vector3(ItemCollider.size.x, height - 23);
        // Suggested description x, measured left from the received mark. With n strip icons the
        // offset is 86n - 43 + 48, e.g. 263 for 3; without icons it is ItemNum.width + 40, e.g. 90
        // for a width of 50.
        mDescCoordX = ReceivedMark.transform.localPosition.x - (ListRoot2.childCount > 0 ? 86 * ListRoot2.childCount - 43f + 48f : ItemNum.width + 20 + 20);
    }

    /// <summary>
    /// 重置描述和按钮坐标
    /// </summary>
    public void ResetItemPos(float descCoordX)
    {
        // Only x changes; the label keeps its y and z.
        Vector3 pos = ItemDesc.transform.localPosition; pos.x = descCoordX; ItemDesc.transform.localPosition = pos;
        // The name gets the room left of the description less a 12 gap, e.g. x 300, description
        // width 80 and name x -200 give a width of 408.
        ItemName.width = (int)(descCoordX - ItemDesc.width - 12f - ItemName.transform.localPosition.x);
        // With strip icons the strip starts 48 right of the description, e.g. 348 for 300.
        // Otherwise the sprite column sits 20 right and the count label 40 right, e.g. 320 and
        // 340.
        if (ListRoot2.childCount > 0)
        {
            descCoordX += 48f; pos = ListRoot2.localPosition; pos.x = descCoordX; ListRoot2.localPosition = pos;
        }
        else
        {
            descCoordX += 20; pos = ListRoot1.localPosition; pos.x = descCoordX; ListRoot1.localPosition = pos;
            descCoordX += 20; pos = ItemNum.transform.localPosition; pos.x = descCoordX; ItemNum.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// 物品图标更新
    /// </summary>
    private void ItemIconUpdate(ItemIcons itemIcon, RewardItemInfo itemInfo)
    {
        // Picks the ItemIcons initialiser by reward type; any type not listed leaves the icon
        // unchanged.
        switch (itemInfo.ItemType)
        {
            case ZM_ITEM_TYPE.EQUIP:
                itemIcon.BaseItemInit(itemInfo.ItemID, false, itemInfo.ItemCount, itemInfo.ItemStar, null, null, true);
                break;
            case ZM_ITEM_TYPE.MaterialFrag:
                itemIcon.MaterialFragInit(itemInfo.ItemID, false, true, itemInfo.ItemCount, null, true);
                break;
            case ZM_ITEM_TYPE.FASHION_ESSENCE:
                itemIcon.FashionEssenceInit(itemInfo.ItemID, false, true, itemInfo.ItemCount, true);
                break;
            case ZM_ITEM_TYPE.ITEM:
                itemIcon.MountAdvancePillInit(itemInfo.ItemID, false, true, itemInfo.ItemCount, true);
                break;
            case ZM_ITEM_TYPE.RUNESTONE:
                itemIcon.BaseRunestoneInit(itemInfo.ItemID, false, itemInfo.ItemCount, true);
                break;
            case ZM_ITEM_TYPE.EquipMaterial:
                itemIcon.EquipMaterialInit(itemInfo.ItemID, false, true, itemInfo.ItemCount, null, true);
                break;
            case ZM_ITEM_TYPE.SoulItem:
                itemIcon.BaseSoulItemInit(itemInfo.ItemID, false, itemInfo.ItemCount, true);
                break;
            case ZM_ITEM_TYPE.IconInfo:
                itemIcon.IconInfoInit(itemInfo.ItemID, false, true, itemInfo.ItemCount, true);
                break;
        }
    }

    /// <summary>
    /// 其他物品呈现
    /// </summary>
    private void OtherItemUpdate(string prefixDesc, UIScrollView scrollView)
    {
        // IconInfo rewards are appended so they appear as icons in the same strip; mOtherItems
        // then holds both kinds, and the claim click iterates that combined list.
        mOtherItems.AddRange(mIconItems);
        // The description is placed 48 left of the strip's current x. Counts are drawn on the
        // icons, so ItemNum is blanked.
        Vector3 pos = ListRoot2.localPosition; pos.x -= 48; ItemDesc.transform.localPosition = pos;
        GameUITool.SetLabel(ItemDesc, "[00ff00]" + prefixDesc); GameUITool.SetLabel(ItemNum, string.Empty);
        int reqNum = mOtherItems.Count;
        // Existing children are reused in order: equal counts update in place, children beyond
        // reqNum are destroyed, and missing ones are instantiated.
        if (reqNum == ListRoot2.childCount)
        {
            for (int i = 0; i < reqNum; i++) ItemIconUpdate(ListRoot2.GetChild(i).GetComponent<ItemIcons>(), mOtherItems[i]);
        }
        else if (reqNum < ListRoot2.childCount)
        {
            for (int i = 0, iMax = ListRoot2.childCount; i < iMax; i++)
            {
                if (i < reqNum) ItemIconUpdate(ListRoot2.GetChild(i).GetComponent<ItemIcons>(), mOtherItems[i]);
                else GameUITool.Destroy(ListRoot2.GetChild(i).gameObject);
            }
        }
        else
        {
            // The prefab is loaded only in the branch that may need new icons.
            Object origin = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
            GameObject gameObject; int childNum = ListRoot2.childCount;
            for (int i = 0; i < reqNum; i++)
            {
                if (i < childNum) ItemIconUpdate(ListRoot2.GetChild(i).GetComponent<ItemIcons>(), mOtherItems[i]);
                else
                {
                    gameObject = Instantiate(origin) as GameObject;
                    // New icons are spaced 86 apart from the strip origin and scaled to 0.86, e.g.
                    // the fourth one at x 258.
                    gameObject.transform.parent = ListRoot2; gameObject.transform.localPosition = new Vector3(86 * i, 0);
                    gameObject.transform.localScale = new Vector3(0.86f, 0.86f, 1f);
                    // New icons forward drags to the scroll view, just as the button does.
                    if (null != scrollView) gameObject.AddComponent<UIDragScrollView>().scrollView = scrollView;
                    ItemIconUpdate(gameObject.GetComponent<ItemIcons>(), mOtherItems[i]);
                }
            }
        }
    }

    /// <summary>
    /// 奖励图标物品呈现
    /// </summary>
    private void IconInfoItemUpdate(string prefixDesc)
    {
        // Every call instantiates fresh sprites; the caller has already cleared ListRoot1.
        Object origin = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "SpriteIcon");
        GameObject gameObject; UISprite spriteIcon; string itemDesc = null, itemNum = null;
        for (int i = 0, iMax = mIconItems.Count; i < iMax; i++)
        {
            if (i == 0)
            {
                itemDesc = "[00ff00]" + prefixDesc;
                // ItemNum gets one line per item after the colour tag, e.g. two items give "x A\nx
                // B", with each count shortened by FormatValueShort.
                itemNum = "[00ff00]x " + ConvertString.FormatValueShort(mIconItems[i].ItemCount);
            }
            else
            {
                itemDesc = "\n" + prefixDesc;
                itemNum += "\nx " + ConvertString.FormatValueShort(mIconItems[i].ItemCount);
            }
            gameObject = Instantiate(origin) as GameObject;
            // Sprites are stacked 30 apart and centred on zero, e.g. three items land at y -30, 0
            // and 30.
            gameObject.transform.parent = ListRoot1; gameObject.transform.localPosition = new Vector3(0, -30 * (iMax - 1) * 0.5f + 30 * i);
            gameObject.transform.localScale = Vector3.one;
            spriteIcon = gameObject.GetComponent<UISprite>();
            // Uses the small icon from the table, sized to 30 by 30.
            spriteIcon.spriteName = dbc.m_Table.GetIconInfoLittleIcon(mIconItems[i].ItemID); spriteIcon.SetDimensions(30, 30);
        }
        GameUITool.SetLabel(ItemDesc, itemDesc); GameUITool.SetLabel(ItemNum, itemNum);
    }

    /// <summary>
    /// 已经领取/可领取
    /// </summary>
    private void OsaFlagUpdate(int receivedFlag, int canReceiveFlag)
    {
        // The shift binds tighter than &, so this tests bit mIndex of the mask, e.g. index 2 tests
        // the value 4.
        if ((1 << mIndex & receivedFlag) != 0)
        {
            // A received reward hides the button and shows the mark, whatever its claimable bit
            // says.
            GameUITool.SetActive(BtnItem, false);
            GameUITool.SetActive(ReceivedMark, true);
        }
        else
        {
            GameUITool.SetActive(ReceivedMark, false);
            // An unreceived row shows the button only when its claimable bit is set; otherwise
            // neither the button nor the mark is shown.
            if ((1 << mIndex & canReceiveFlag) != 0) GameUITool.SetActive(BtnItem, true);
            else GameUITool.SetActive(BtnItem, false);
        }
    }

    /// <summary>
    /// 领取在线活动-奖励点击
    /// </summary>
    private void OsaReceiveClick()
    {
        // Checks bag space for each reward item before asking the server. The first full bag shows
        // a prompt and returns without sending a request.
        for (int i = 0, iMax = mOtherItems.Count; i < iMax; i++)
        {
            switch (mOtherItems[i].ItemType)
            {
                case ZM_ITEM_TYPE.EQUIP:
                    // Equipment needs the item count to be below the backpack grid count.
                    if (Game.PlayerData.m_i32ItemNum >= Game.PlayerData.m_i32ItemGridNum)
                    {
                        UI.PromptUI.ShowBackpackFullPanel(string.Empty);
                        return;
                    }
                    break;
                case ZM_ITEM_TYPE.RUNESTONE:
                    // Runestones are refused once the count reaches the array length minus 10,
                    // e.g. 90 for an array of 100.
                    if (Game.PlayerData.m_kRunestoneItemData.m_iItemNum >= Game.PlayerData.m_kRunestoneItemData.m_kItem.Length - 10)
                    {
                        UI.PromptUI.ShowPopupPanel(PopupType.RUNESTONE_BAG_FULL);
                        return;
                    }
                    break;
            }
        }
        // Sends the activity ID and this row's reward index, the same pair stored by
        // OsaItemUpdate.
        Game.NetworkRequest.RequestServerActivity(mOsaID, mIndex);
    }

    /// <summary>
    /// 奖励物品信息
    /// </summary>
    private class RewardItemInfo
    {
        /// <summary>
        /// Plain record filled by GetItemInfos; ItemStar is set only for equipment.
        /// </summary>
        public ZM_ITEM_TYPE ItemType;
        public uint ItemID;
        public uint ItemCount;
        public byte ItemStar;
    }
}
