/*
 * Drives one item card whose shared layout of labels, sprites, a button, an icon row and a 3D
 * model is filled in by one of six modes: daily-limited purchases, an arena coin shop, server
 * activity rewards, recharge offers, party members and battle companions. Each mode has an Init
 * method that wires BtnItem's click to its own handler and then calls its Update method, which
 * reads Game.PlayerData and dbc.m_Table to set texts, marks, button state and the model. Init and
 * Update store the mode's key in mItemIndex, arenaShopIndex, mOsaID or mItemType, and the click
 * handlers read those keys later to choose a network request. Handlers check balance, bag space,
 * friend count or free cost first, and show a prompt instead of sending when a check fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DragCameraItem : MonoBehaviour
{
    /// <summary>
    /// Label and sprite references shared by every mode; each mode writes only the subset it needs
    /// and leaves the rest as they were.
    /// </summary>
    public UILabel ItemName;
    public UILabel TopDesc;
    public UILabel BottomDesc;
    public UILabel AttrDesc;
    public UILabel Consume;
    public UILabel IconName;
    public UILabel Level;
    /// <summary>
    /// Frame is resized together with the BoxCollider by AdaptHeight, so the clickable area follows
    /// the visible height.
    /// </summary>
    public UISprite Frame;
    public UISprite EffectBack;
    public UISprite Icon;
    public UISprite ReceivedMark;
    public UISprite RecommendMark;
    public UISprite DiscountMark;

    public UILabel BtnName;
    public UIButton BtnItem;
    /// <summary>
    /// Parent of the small reward icons that CreateItemIcons builds; Remove and CreateItemIcons
    /// destroy its children.
    /// </summary>
    public Transform ListRoot;
    /// <summary>
    /// 3D preview; every mode replaces its content through a Create call, and Remove clears it.
    /// </summary>
    public GameModel Model;

    // for all
    int mItemIndex;
    /// <summary>
    /// mItemIndex means something different per mode: a purchase command value in the daily shop, a
    /// reward index and bit position for activities, a recharge index and bit position for
    /// recharges, and a list index for party and fight members.
    /// </summary>
    public int Index {get{return mItemIndex;}}

    // for OSA
    ZM_ITEM_TYPE mItemType = ZM_ITEM_TYPE.END;

    /// <summary>
    /// One-shot latch for AdaptHeight, so calling an Init twice does not shift the layout twice.
    /// </summary>
    bool isAdapt;

    // for arena shop
    int arenaShopIndex;

    // for osa
    uint mOsaID;

    // for all
    public void Remove()
    {
        // Clears both kinds of content a card can hold: the icon children under ListRoot and the
        // model.
        GameUITool.DestroyChildren(ListRoot);
        Model.Remove();
    }

    /// <summary>
    /// Grows the card by offset pixels (negative shrinks it) and keeps the content centred by
    /// moving the upper widgets by half the offset and the lower widgets by minus half.
    /// </summary>
    void AdaptHeight(int offset)
    {
        // Once applied, later calls return at once whatever offset they pass, so the first mode to
        // call this fixes the card's height.
        if(isAdapt)
            return;

        isAdapt = true;

        // Frame and collider change by the full offset; the widgets below move by only half of it,
        // because the card grows on both edges around its centre.
        Frame.height += offset;
        BoxCollider box = GetComponent<BoxCollider>();
        Vector3 size = box.size;
        size.y += offset;
        box.size = size;

        // Integer division truncates toward zero: OsaItemInit's -56 gives -28 and
        // FightComradeInit's 28 gives 14; an odd value such as 27 would give 13.
        offset /= 2;

        // Model, name, level, recommend and discount marks, and TopDesc move with the top edge
        // (plus offset); the widgets from BottomDesc onward move with the bottom edge (minus
        // offset).
        Vector3 pos = Model.transform.localPosition;
        pos.y += offset;
        Model.transform.localPosition = pos;

        pos = ItemName.transform.parent.localPosition;
        pos.y += offset;
        ItemName.transform.parent.localPosition = pos;

        pos = Level.transform.parent.localPosition;
        pos.y += offset;
        Level.transform.parent.localPosition = pos;

        pos = RecommendMark.transform.localPosition;
        pos.y += offset;
        RecommendMark.transform.localPosition = pos;

        pos = DiscountMark.transform.localPosition;
        pos.y += offset;
        DiscountMark.transform.localPosition = pos;

        pos = TopDesc.transform.localPosition;
        pos.y += offset;
        TopDesc.transform.localPosition = pos;

        // With offset -56 the frame shrinks by 56, the top group moves down by 28 and this bottom
        // group moves up by 28.
        pos = BottomDesc.transform.localPosition;
        pos.y -= offset;
        BottomDesc.transform.localPosition = pos;

        pos = AttrDesc.transform.localPosition;
        pos.y -= offset;
        AttrDesc.transform.localPosition = pos;

        pos = Consume.transform.localPosition;
        pos.y -= offset;
        Consume.transform.localPosition = pos;

        pos = IconName.transform.localPosition;
        pos.y -= offset;
        IconName.transform.localPosition = pos;

        pos = Icon.transform.localPosition;
        pos.y -= offset;
        Icon.transform.localPosition = pos;

        pos = ReceivedMark.transform.localPosition;
        pos.y -= offset;
        ReceivedMark.transform.localPosition = pos;

        pos = BtnItem.transform.localPosition;
        pos.y -= offset;
        BtnItem.transform.localPosition = pos;

        pos = ListRoot.localPosition;
        pos.y -= offset;
        ListRoot.localPosition = pos;
    }

    #region Emall
    /// <summary>
    /// Daily shop mode: index is a ZM_PURCHASE_COMMAND value, stored in mItemIndex and later read
    /// by EmallItemUpdate and EmallPurchaseClick.
    /// </summary>
    public void EmallItemInit(int index)
    {
        mItemIndex = index;
        GameUITool.SetActive(EffectBack, true);
        GameUITool.SetLabel(BtnName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.buy));
        GameUITool.SetActive(BtnItem, true);
        // Clearing first keeps a repeated Init from stacking a second handler on the button.
        BtnItem.onClick.Clear();
        BtnItem.onClick.Add(new EventDelegate(EmallPurchaseClick));
        // Labels are filled before the model is built; the model is taken from the table row named
        // by the command value cast to uint.
        EmallItemUpdate();
        Model.CreateItemModel(dbc.m_Table.GetEmallItemPrefabName((uint)mItemIndex),dbc.m_Table.GetEmallItemPrefabSubName((uint)mItemIndex), 0);
    }

    public void EmallItemUpdate()
    {
        // itemName is reused as the trailing word of BottomDesc in most cases below.
        string itemName = dbc.m_Table.GetEmallItemName((uint)mItemIndex);
        GameUITool.SetLabel(ItemName,"[ffbb00]"+itemName);
        // The purchase panel holds each good's remaining daily count, gained amount and ingot
        // cost; every case reads its own fields from it.
        cs_packet_purchase_info packetPurchase = Game.PlayerData.GetPurchasePanel();
        // Only the potion and essence branches replace End, since they pick the VIP prerogative by
        // which variant this card shows.
        VIPPrerogativeDesc openLevelReq = VIPPrerogativeDesc.End;

        // Every case follows one pattern: TopDesc shows today's remaining count, BottomDesc shows
        // the amount gained, then Consume and the button depend first on the VIP prerogative and
        // then on the count left.
        switch(mItemIndex)
        {
        case (int)ZM_PURCHASE_COMMAND.VIGOR:
            GameUITool.SetLabel(TopDesc,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_today_limit_buy,packetPurchase.m_i32VigorNum.ToString()));
            GameUITool.SetLabel(BottomDesc,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_buy_gain) + packetPurchase.m_i32Vigor + itemName);
            // Prerogatives is indexed by [VIP level, prerogative]; a value of 0 or less means the
            // player's level grants no purchases, so Consume names the first level that does and
            // the button is disabled.
            if(Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.PurchaseVigorTimes] <= 0)
            {
                GameUITool.SetLabel(Consume,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_vip_can_buy,Game.PlayerData.VipPrerogative.GetTimesOpenLevel(VIPPrerogativeDesc.PurchaseVigorTimes).ToString()));
                GameUITool.EnableButton(BtnItem, BtnName, false);
            }
            else
            {
                // With purchases allowed, a positive count shows the ingot cost; at 0 the cost
                // text is blanked and the button disabled. This method only disables the button
                // and never re-enables it.
                if(packetPurchase.m_i32VigorNum > 0)
                    GameUITool.SetLabel(Consume,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cost_ingot,packetPurchase.m_i32VigorRmb.ToString()));
                else
                {
                    GameUITool.SetLabel(Consume,string.Empty);
                    GameUITool.EnableButton(BtnItem, BtnName, false);
                }
            }
            break;

        // Same pattern for MONEY, reading the m_i32Money fields and the PurchaseCoinTimes
        // prerogative.
        case (int)ZM_PURCHASE_COMMAND.MONEY:
            GameUITool.SetLabel(TopDesc,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_today_limit_buy,packetPurchase.m_i32MoneyNum.ToString()));
            GameUITool.SetLabel(BottomDesc,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_buy_gain) + packetPurchase.m_i32Money + itemName);
            if(Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.PurchaseCoinTimes] <= 0)
            {
                GameUITool.SetLabel(Consume,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_vip_can_buy,Game.PlayerData.VipPrerogative.GetTimesOpenLevel(VIPPrerogativeDesc.PurchaseCoinTimes).ToString()));
                GameUITool.EnableButton(BtnItem, BtnName, false);
            }
            else
            {
                if(packetPurchase.m_i32MoneyNum > 0)
                    GameUITool.SetLabel(Consume,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cost_ingot,packetPurchase.m_i32MoneyRmb.ToString()));
                else
                {
                    GameUITool.SetLabel(Consume,string.Empty);
                    GameUITool.EnableButton(BtnItem, BtnName, false);
                }
            }
            break;

        // Same pattern for ArenaCoupon, using the m_i32ArenaFight fields.
        case (int)ZM_PURCHASE_COMMAND.ArenaCoupon:
            GameUITool.SetLabel(TopDesc,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_today_limit_buy,packetPurchase.m_i32ArenaFightNum.ToString()));
            GameUITool.SetLabel(BottomDesc,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_buy_gain) + packetPurchase.m_i32ArenaFight + itemName);
            if(Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.PurchaseArenaCouponTimes] <= 0)
            {
                GameUITool.SetLabel(Consume,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_vip_can_buy,Game.PlayerData.VipPrerogative.GetTimesOpenLevel(VIPPrerogativeDesc.PurchaseArenaCouponTimes).ToString()));
                GameUITool.EnableButton(BtnItem, BtnName, false);
            }
            else
            {
                if(packetPurchase.m_i32ArenaFightNum > 0)
                    GameUITool.SetLabel(Consume,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cost_ingot,packetPurchase.m_i32ArenaFightRmb.ToString()));
                else
                {
                    GameUITool.SetLabel(Consume,string.Empty);
                    GameUITool.EnableButton(BtnItem, BtnName, false);
                }
            }
            break;

        // Same pattern for FRIEND_POINT; the click on this item opens a panel rather than buying
        // directly.
        case (int)ZM_PURCHASE_COMMAND.FRIEND_POINT:
            GameUITool.SetLabel(TopDesc,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_today_limit_buy,packetPurchase.m_i32FriendPointNum.ToString()));
            GameUITool.SetLabel(BottomDesc,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_buy_gain) + packetPurchase.m_i32FriendPoint + itemName);
            if(Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.PurchaseFriendPointTimes] <= 0)
            {
                GameUITool.SetLabel(Consume,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_vip_can_buy,Game.PlayerData.VipPrerogative.GetTimesOpenLevel(VIPPrerogativeDesc.PurchaseFriendPointTimes).ToString()));
                GameUITool.EnableButton(BtnItem, BtnName, false);
            }
            else
            {
                if(packetPurchase.m_i32FriendPointNum > 0)
                    GameUITool.SetLabel(Consume,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cost_ingot,packetPurchase.m_i32FriendPointRmb.ToString()));
                else
                {
                    GameUITool.SetLabel(Consume,string.Empty);
                    GameUITool.EnableButton(BtnItem, BtnName, false);
                }
            }
            break;

        case (int)ZM_PURCHASE_COMMAND.ExpPotion1:
        case (int)ZM_PURCHASE_COMMAND.ExpPotion2:
        case (int)ZM_PURCHASE_COMMAND.ExpPotion3:
        case (int)ZM_PURCHASE_COMMAND.ExpPotion4:
            // Maps each potion command to its own VIP prerogative so the level check below can be
            // shared by all four variants.
            switch(mItemIndex)
            {
            case (int)ZM_PURCHASE_COMMAND.ExpPotion1:
                openLevelReq = VIPPrerogativeDesc.PurchaseExpPotion1Times;
                break;

            case (int)ZM_PURCHASE_COMMAND.ExpPotion2:
                openLevelReq = VIPPrerogativeDesc.PurchaseExpPotion2Times;
                break;

            case (int)ZM_PURCHASE_COMMAND.ExpPotion3:
                openLevelReq = VIPPrerogativeDesc.PurchaseExpPotion3Times;
                break;

            case (int)ZM_PURCHASE_COMMAND.ExpPotion4:
                openLevelReq = VIPPrerogativeDesc.PurchaseExpPotion4Times;
                break;
            }

            // Offset from ExpPotion1, so ExpPotion1 maps to 0; it indexes the per-potion arrays in
            // the purchase panel and the experience table.
            int expPotionIndex = mItemIndex - (int)ZM_PURCHASE_COMMAND.ExpPotion1;
            GameUITool.SetLabel(TopDesc,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_today_limit_buy,packetPurchase.ExpPotionLeftTimes[expPotionIndex].ToString()));
            // Experience per potion comes from the equip-material table, looked up by the same
            // 0-based offset.
            uint exp = dbc.m_Table.GetEquipMaterialExp((uint)expPotionIndex);
            GameUITool.SetLabel(BottomDesc,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_buy_gain_soul_water,packetPurchase.ExpPotionCounts[expPotionIndex].ToString(),exp.ToString(),itemName));
            if(Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)openLevelReq] <= 0)
            {
                GameUITool.SetLabel(Consume,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_vip_can_buy,Game.PlayerData.VipPrerogative.GetTimesOpenLevel(openLevelReq).ToString()));
                GameUITool.EnableButton(BtnItem, BtnName, false);
            }
            else
            {
                if(packetPurchase.ExpPotionLeftTimes[expPotionIndex] > 0)
                    GameUITool.SetLabel(Consume,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cost_ingot,packetPurchase.ExpPotionConsumes[expPotionIndex].ToString()));
                else
                {
                    GameUITool.SetLabel(Consume,string.Empty);
                    GameUITool.EnableButton(BtnItem, BtnName, false);
                }
            }

            break;

        case (int)ZM_PURCHASE_COMMAND.FashionEssence1:
        case (int)ZM_PURCHASE_COMMAND.FashionEssence2:
        case (int)ZM_PURCHASE_COMMAND.FashionEssence3:
        case (int)ZM_PURCHASE_COMMAND.FashionEssence4:
        case (int)ZM_PURCHASE_COMMAND.FashionEssence5:
            // Same mapping as for potions, for the five essence variants.
            switch(mItemIndex)
            {
            case (int)ZM_PURCHASE_COMMAND.FashionEssence1:
                openLevelReq = VIPPrerogativeDesc.PurchaseFashionEssence1Times;
                break;

            case (int)ZM_PURCHASE_COMMAND.FashionEssence2:
                openLevelReq = VIPPrerogativeDesc.PurchaseFashionEssence2Times;
                break;

            case (int)ZM_PURCHASE_COMMAND.FashionEssence3:
                openLevelReq = VIPPrerogativeDesc.PurchaseFashionEssence3Times;
                break;

            case (int)ZM_PURCHASE_COMMAND.FashionEssence4:
                openLevelReq = VIPPrerogativeDesc.PurchaseFashionEssence4Times;
                break;

            case (int)ZM_PURCHASE_COMMAND.FashionEssence5:
                openLevelReq = VIPPrerogativeDesc.PurchaseFashionEssence5Times;
                break;
            }

            // Offset from FashionEssence1, used as the index into the FashionEssence arrays of the
            // purchase panel.
            int equipEssenceIndex = mItemIndex - (int)ZM_PURCHASE_COMMAND.FashionEssence1;
            GameUITool.SetLabel(TopDesc,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_buy_gain_star_essence,packetPurchase.FashionEssenceLeftTimes[equipEssenceIndex].ToString()));
            GameUITool.SetLabel(BottomDesc,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_buy_gain_star_essence,packetPurchase.FashionEssenceCounts[equipEssenceIndex].ToString(),itemName));
            if(Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)openLevelReq] <= 0)
            {
                GameUITool.SetLabel(Consume,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_vip_can_buy,Game.PlayerData.VipPrerogative.GetTimesOpenLevel(openLevelReq).ToString()));
                GameUITool.EnableButton(BtnItem, BtnName, false);
            }
            else
            {
                if(packetPurchase.FashionEssenceLeftTimes[equipEssenceIndex] > 0)
                    GameUITool.SetLabel(Consume,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cost_ingot,packetPurchase.FashionEssenceConsumes[equipEssenceIndex].ToString()));
                else
                {
                    GameUITool.SetLabel(Consume,string.Empty);
                    GameUITool.EnableButton(BtnItem, BtnName, false);
                }
            }

            break; 
            
        // Search and escort tokens keep the shared pattern but read RestNum/Count fields and a
        // uint cost field.
        case (int)ZM_PURCHASE_COMMAND.SEARCH_TOKEN:
            GameUITool.SetLabel(TopDesc,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_today_limit_buy, packetPurchase.m_i32SearchTokenRestNum.ToString()));
            GameUITool.SetLabel(BottomDesc,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_buy_gain) + packetPurchase.m_i32SearchTokenCount + itemName);
            if(Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.PurchaseSearchTokenTimes] <= 0)
            {
                GameUITool.SetLabel(Consume,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_vip_can_buy,Game.PlayerData.VipPrerogative.GetTimesOpenLevel(VIPPrerogativeDesc.PurchaseSearchTokenTimes).ToString()));
                GameUITool.EnableButton(BtnItem, BtnName, false);
            }
            else
            {
                if(packetPurchase.m_i32SearchTokenRestNum > 0)
                    GameUITool.SetLabel(Consume,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cost_ingot,packetPurchase.m_u32RmbSearchToken.ToString()));
                else
                {
                    GameUITool.SetLabel(Consume,string.Empty);
                    GameUITool.EnableButton(BtnItem, BtnName, false);
                }
            }
            break;

        case (int)ZM_PURCHASE_COMMAND.ESCORT_TOKEN:
            GameUITool.SetLabel(TopDesc,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_today_limit_buy, packetPurchase.m_i32EscortTokenRestNum.ToString()));
            GameUITool.SetLabel(BottomDesc,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_buy_gain) + packetPurchase.m_i32EscortTokenCount + itemName);
            if(Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.PurchaseEscortTokenTimes] <= 0)
            {
                GameUITool.SetLabel(Consume,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EMallItem_vip_can_buy,Game.PlayerData.VipPrerogative.GetTimesOpenLevel(VIPPrerogativeDesc.PurchaseEscortTokenTimes).ToString()));
                GameUITool.EnableButton(BtnItem, BtnName, false);
            }
            else
            {
                if(packetPurchase.m_i32EscortTokenRestNum > 0)
                    GameUITool.SetLabel(Consume,Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cost_ingot,packetPurchase.m_u32RmbEscortToken.ToString()));
                else
                {
                    GameUITool.SetLabel(Consume,string.Empty);
                    GameUITool.EnableButton(BtnItem, BtnName, false);
                }
            }
            break;
        }
    }

    /// <summary>
    /// Buy flow for vigor: refuse when already at maximum, send at once when the cost is below 1,
    /// otherwise require enough ingots.
    /// </summary>
    void PurchaseVigor()
    {
        // 满赢疲劳
        if(Game.PlayerData.m_i32Vigor >= Game.PlayerData.m_i32VigorMaxNum)
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.vigor_full));
            return;
        }
        
        // 免费购买
        if(Game.PlayerData.GetPurchasePanel().m_i32VigorRmb < 1)
        {
            Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.VIGOR);
            return;
        }
        
        // 余额不足
        if(Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_i32VigorRmb)
            UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
        else
        {
            // 满赢疲劳
            if(Game.PlayerData.m_i32Vigor >= Game.PlayerData.m_i32VigorMaxNum)
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.vigor_full));
            else
                Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.VIGOR);   
        }
    }

    /// <summary>
    /// Same free-then-balance flow as vigor, without the maximum check.
    /// </summary>
    void PurchaseCoin()
    {
        // 免费购买
        if(Game.PlayerData.GetPurchasePanel().m_i32MoneyRmb < 1)
        {
            Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.MONEY);
            return;
        }
        
        // 余额不足
        if(Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_i32MoneyRmb)
            UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
        else
            Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.MONEY);
    }

    /// <summary>
    /// Same flow for the arena coupon, using m_i32ArenaFightRmb as the cost.
    /// </summary>
    void PurchaseArenaCoupon()
    {
        // 免费购买
        if(Game.PlayerData.GetPurchasePanel().m_i32ArenaFightRmb < 1)
        {
            Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.ArenaCoupon);
            return;
        }
        
        // 余额不足
        if(Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_i32ArenaFightRmb)
            UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
        else
            Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.ArenaCoupon);
    }

    /// <summary>
    /// Friend points are not bought here: with zero friends a warning shows, otherwise the
    /// invite_friend_drink panel opens and no request is sent.
    /// </summary>
    void PurchaseFriendPoint()
    {
        // 没有好友
        if(Game.PlayerData.GetFriendPanel().m_i32Num == 0)
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.have_no_friend));
            return;
        }

        GameUI.OpenPanel("invite_friend_drink");
    }

    /// <summary>
    /// index is the full command value; it is turned into a 0-based array offset for the cost and
    /// cast back to the command for the request.
    /// </summary>
    void PurchaseExpPotion(int index)
    {
        cs_packet_purchase_info packetPurchase = Game.PlayerData.GetPurchasePanel();
        // 免费购买
        if(packetPurchase.ExpPotionConsumes[index - (int)ZM_PURCHASE_COMMAND.ExpPotion1] < 1)
        {
            Game.NetworkRequest.RequestPurchase((ZM_PURCHASE_COMMAND)index);
            return;
        }
        
        // 余额不足
        if(Game.PlayerData.m_i32RMB < packetPurchase.ExpPotionConsumes[index - (int)ZM_PURCHASE_COMMAND.ExpPotion1])
            UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
        else
            Game.NetworkRequest.RequestPurchase((ZM_PURCHASE_COMMAND)index);
    }

    /// <summary>
    /// Same as PurchaseExpPotion, offset from FashionEssence1.
    /// </summary>
    void PurchaseFashionEssence(int index)
    {
        cs_packet_purchase_info packetPurchase = Game.PlayerData.GetPurchasePanel();
        // 免费购买
        if(packetPurchase.FashionEssenceConsumes[index - (int)ZM_PURCHASE_COMMAND.FashionEssence1] < 1)
        {
            Game.NetworkRequest.RequestPurchase((ZM_PURCHASE_COMMAND)index);
            return;
        }
        
        // 余额不足
        if(Game.PlayerData.m_i32RMB < packetPurchase.FashionEssenceConsumes[index - (int)ZM_PURCHASE_COMMAND.FashionEssence1])
            UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
        else
            Game.NetworkRequest.RequestPurchase((ZM_PURCHASE_COMMAND)index);
    }

    /// <summary>
    /// Reads m_PurchasePanel directly. The cost is a uint compared with the int balance, so C#
    /// widens both to long and a negative balance still counts as too little.
    /// </summary>
    void PurchaseSearchToken()
    {
        // 免费购买
        if(Game.PlayerData.m_PurchasePanel.m_u32RmbSearchToken < 1)
        {
            Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.SEARCH_TOKEN);
            return;
        }
        
        // 余额不足
        if(Game.PlayerData.m_i32RMB < Game.PlayerData.m_PurchasePanel.m_u32RmbSearchToken)
            UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
        else
            Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.SEARCH_TOKEN);
    }

    /// <summary>
    /// Same flow as PurchaseSearchToken with the escort token cost.
    /// </summary>
    void PurchaseEscortToken()
    {
        // 免费购买
        if(Game.PlayerData.m_PurchasePanel.m_u32RmbEscortToken < 1)
        {
            Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.ESCORT_TOKEN);
            return;
        }
        
        // 余额不足
        if(Game.PlayerData.m_i32RMB < Game.PlayerData.m_PurchasePanel.m_u32RmbEscortToken)
            UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
        else
            Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.ESCORT_TOKEN);
    }

    /// <summary>
    /// Dispatches on the command value stored by EmallItemInit; a value not listed does nothing.
    /// </summary>
    void EmallPurchaseClick()
    {
        switch(mItemIndex)
        {
        case (int)ZM_PURCHASE_COMMAND.VIGOR:
            PurchaseVigor();
            break;

        case (int)ZM_PURCHASE_COMMAND.MONEY:
            PurchaseCoin();
            break;

        case (int)ZM_PURCHASE_COMMAND.ArenaCoupon:
            PurchaseArenaCoupon();
            break;

        case (int)ZM_PURCHASE_COMMAND.FRIEND_POINT:
            PurchaseFriendPoint();
            break;

        case (int)ZM_PURCHASE_COMMAND.ExpPotion1:
        case (int)ZM_PURCHASE_COMMAND.ExpPotion2:
        case (int)ZM_PURCHASE_COMMAND.ExpPotion3:
        case (int)ZM_PURCHASE_COMMAND.ExpPotion4:
            PurchaseExpPotion(mItemIndex);
            break;

        case (int)ZM_PURCHASE_COMMAND.FashionEssence1:
        case (int)ZM_PURCHASE_COMMAND.FashionEssence2:
        case (int)ZM_PURCHASE_COMMAND.FashionEssence3:
        case (int)ZM_PURCHASE_COMMAND.FashionEssence4:
        case (int)ZM_PURCHASE_COMMAND.FashionEssence5:
            PurchaseFashionEssence(mItemIndex);
            break;

        case (int)ZM_PURCHASE_COMMAND.SEARCH_TOKEN:
            PurchaseSearchToken();
            break;

        case (int)ZM_PURCHASE_COMMAND.ESCORT_TOKEN:
            PurchaseEscortToken();
            break;
        }
    }
    #endregion

    #region Arena Shop
    /// <summary>
    /// Arena shop mode: unlike the daily shop, the row index goes to arenaShopIndex and mItemIndex
    /// is not set here.
    /// </summary>
    public void ArenaShopItemInit(int index)
    {
        GameUITool.SetActive(EffectBack, true);
        GameUITool.SetLabel(BtnName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.exchange));
        GameUITool.SetActive(BtnItem, true);
        BtnItem.onClick.Clear();
        BtnItem.onClick.Add(new EventDelegate(ArenaShopPurchaseClick));

        ArenaShopItemUpdate(index);
    }

    public void ArenaShopItemUpdate(int index)
    {
        // Storing the index first matters, because IsDiscount and ArenaShopPurchaseClick read
        // arenaShopIndex rather than a parameter.
        arenaShopIndex = index;
        string itemName = dbc.m_Table.GetArenaShopItemName((uint)arenaShopIndex);
        GameUITool.SetLabel(ItemName,"[ffbb00]"+itemName);
        // Purchase counts per shop row come from the level-up panel and are indexed by the same
        // row index as the table.
        uint[] shopBuyCounts = Game.PlayerData.GetLevelupPanel().ArenaShopBuyCounts;
        string desc;
        // On a discount day Consume shows the normal price line followed by the discounted price,
        // count and name; otherwise only the normal price line.
        if(IsDiscount())
        {
            GameUITool.SetActive(DiscountMark, true);
            desc = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_53, dbc.m_Table.GetArenaShopItemCost((uint)arenaShopIndex).ToString()) + "\n" +
                    Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_1, dbc.m_Table.GetArenaShopItemDiscountCost((uint)arenaShopIndex).ToString(),shopBuyCounts[arenaShopIndex].ToString(), itemName);
        }
        else
        {
            GameUITool.SetActive(DiscountMark, false);
            desc = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_1, dbc.m_Table.GetArenaShopItemCost((uint)arenaShopIndex).ToString(),shopBuyCounts[arenaShopIndex].ToString(), itemName);
        }
        GameUITool.SetLabel(Consume,desc);

        // The model is rebuilt on every update, not only in Init.
        Model.CreateItemModel(dbc.m_Table.GetArenaShopItemPrefabName((uint)arenaShopIndex), dbc.m_Table.GetArenaShopItemPrefabSubName((uint)arenaShopIndex), 0);
    }

    /// <summary>
    /// True when today's weekday, numbered 1 for Monday through 7 for Sunday, appears in the row's
    /// discount-week list.
    /// </summary>
    bool IsDiscount()
    {
        // Server UTC seconds plus the server's time zone offset, added to the epoch, give local
        // server time rather than device time.
        System.DateTime time = System.DateTime.Parse("1970-01-01 00:00:00").AddSeconds(Game.PlayerData.GetServerUtc() + Game.PlayerData.m_csServerConfig.m_iTimeZoneOff);
        // DayOfWeek numbers Sunday as 0; mapping it to 7 makes Monday 1 through Sunday 7, so a
        // Sunday entry in the table must be 7.
        int dayOfWeek = time.DayOfWeek == 0 ? 7 : (int)time.DayOfWeek;

        // An empty list never matches, so that row is never discounted.
        int[] discounts = dbc.m_Table.GetArenaShopItemDiscountWeek((uint)arenaShopIndex);
        for(int i=0; i<discounts.Length; i++)
        {
            if(dayOfWeek == discounts[i])
                return true;
        }

        return false;
    }

    void ArenaShopPurchaseClick()
    {
        // The price is recomputed at click time, so if the day changed since the last update the
        // current day's price is checked.
        uint cost = IsDiscount() ? dbc.m_Table.GetArenaShopItemDiscountCost((uint)arenaShopIndex) : dbc.m_Table.GetArenaShopItemCost((uint)arenaShopIndex);
        // cost is uint and the coin balance int, so both widen to long; a balance below cost shows
        // the arena-coin warning and sends nothing.
        if(cost > Game.PlayerData.m_i32ArenaCoin)
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.arena_coin_lack));
            return;
        }

        // Only the row index is sent; the cost check above is the only local check.
        Game.NetworkRequest.RequestArenaShopPurchase(arenaShopIndex);
    }
    #endregion

    #region Service Activity OSA
    /// <summary>
    /// Activity mode: the card is shortened by 56 pixels once, then filled by OsaItemUpdate.
    /// </summary>
    public void OsaItemInit(cs_osa_info_base osaBase, int index)
    {
        AdaptHeight(-56);

        GameUITool.SetActive(EffectBack, true);
        // BtnItem is not made active here; OsaFlagUpdate decides whether it shows.
        GameUITool.SetLabel(BtnName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.receive));
        BtnItem.onClick.Clear();
        BtnItem.onClick.Add(new EventDelegate(OsaReceiveClick));

        OsaItemUpdate(osaBase, index);
    }

    public void OsaItemUpdate(cs_osa_info_base osaBase, int index)
    {
        // An index past the reward array logs an error and leaves the card unchanged, with none of
        // the state below updated.
        if(index >= osaBase.pReward.Length)
        {
            Debuger.LogError("index out of range, index = " + index + ", Reward.Length = " + osaBase.pReward.Length + ", osaBase ID = " + osaBase.m_u32OsaID);
            return;
        }

        // mItemIndex doubles as the bit position in the received and can-receive masks and as the
        // reward index sent on claim.
        mItemIndex = index;
        mOsaID = osaBase.m_u32OsaID;
        // mOsaID and mItemType must be set before the calls below, since the name, description,
        // model and click code all switch on them.
        mItemType = osaBase.pReward[index].GetRewardType(0);//[0] for activity OSA, won't group multiple types of items together.

        // Only the first item's ID and count drive the description and model; CreateItemIcons
        // shows every item, but only for IDs 198 to 200.
        cs_osa_reward_base rewardBase = osaBase.pReward[index];
        OsaItemNameUpdate(rewardBase);
        OsaItemDescUpdate(rewardBase.m_puiItemID[0], rewardBase.m_puiItemCount[0]);
        OsaFlagUpdate(osaBase.ReceivedFlag, osaBase.CanReceiveFlag);
        CreateOsaItemModel(rewardBase.m_puiItemID[0]);
        CreateItemIcons(rewardBase);
    }

    /// <summary>
    /// Picks the title text by activity ID: explicit IDs first, then ID ranges in the default
    /// branch. IDs matched by neither, such as 8, 9, 95 to 122, 183 to 185 and above 200, leave
    /// ItemName unchanged.
    /// </summary>
    void OsaItemNameUpdate(cs_osa_reward_base rewardBase)
    {
        cs_package_fashion_base fashionBase;
        int fashionLevelLow;
        cs_package_fashion_base petFashionBase;
        switch(mOsaID)
        {
        case 57:
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_2, rewardBase.m_i32Param1.ToString()));
            break;

        // For IDs 10 and 11 Param1 is divided by 10 with integer division before display: 125
        // shows as 12.
        case 10:
        case 11:
            GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_3, (rewardBase.m_i32Param1/10).ToString()));
            break;

        // Param2 gives the equip type name; Param1 indexes the equip quality table for both its
        // colour and its name.
        case 82:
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

        default:
            // Param1 is divided by 60 for the number shown. Exactly 86400 selects
            // DragCameraItem_14 with no number; otherwise a result above 1 uses DragCameraItem_15
            // and 0 or 1 uses DragCameraItem_54. For example 600 gives 10 with _15, and 90 gives 1
            // with _54.
            if(mOsaID >= 1 && mOsaID <= 7)
            {
                int minutes = rewardBase.m_i32Param1 / 60;
                GameUITool.SetLabel(ItemName, rewardBase.m_i32Param1 == 86400 ?
                    Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_14) :
                    Singleton<LanguageWrapper>.Instance.ChangeDynamicText(minutes > 1 ? DynamicTextType.DragCameraItem_15 : DynamicTextType.DragCameraItem_54, minutes.ToString()));
            }
            else if(mOsaID >= 21 && mOsaID <= 24)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_16, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 25 && mOsaID <= 30)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_17, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 31 && mOsaID <= 34)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_18, StringColor.GetEquipColor((int)dbc.m_Table.GetEquipMaterialColor(2)), dbc.m_Table.GetEquipMaterialName(2), rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 35 && mOsaID <= 40)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_19, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 41 && mOsaID <= 46)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_24));
            else if(mOsaID >= 47 && mOsaID <= 52)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_25));
            else if(mOsaID >= 53 && mOsaID <= 56)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_23));
            else if(mOsaID >= 58 && mOsaID <= 69)
            {
                // Param2 is a fashion ID looked up in the player's fashion data; Param1 is a
                // quality value from which a level within that quality is derived.
                fashionBase = Game.PlayerData.m_FashionData.GetFashion((uint)rewardBase.m_i32Param2);
                // Level inside the quality band: Param1 minus the band's top level minus 1. If the
                // helper returned 4 for Param1 6, the result is 1 and DragCameraItem_20 shows it;
                // 0 or less uses the text without a level.
                fashionLevelLow = rewardBase.m_i32Param1 - ConvertString.GetFashionQualityLowMaxLevel(rewardBase.m_i32Param1) - 1;
                if(fashionLevelLow <= 0)
                    GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_21, 
                        dbc.m_Table.GetFashionName(fashionBase.m_u32ID), 
                        ConvertString.GetFashionQualityName(rewardBase.m_i32Param1)));
                else
                    GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_20, 
                        dbc.m_Table.GetFashionName(fashionBase.m_u32ID), 
                        ConvertString.GetFashionQualityName(rewardBase.m_i32Param1),
                        fashionLevelLow.ToString()));
            }
            else if(mOsaID >= 70 && mOsaID <= 81)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_21, GameUITool.GetEquipTypeName(rewardBase.m_i32Param2),
                    StringColor.GetEquipColor((int)dbc.m_Table.GetEquipQualityColor((uint)rewardBase.m_i32Param1)) + dbc.m_Table.GetEquipQualityName((uint)rewardBase.m_i32Param1)));
            else if(mOsaID >= 83 && mOsaID <= 94)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_22, 
                    "[ffff00]" + rewardBase.m_i32Param1 + "[-]", 
                    StringColor.GetEquipColorDesc(rewardBase.m_i32Param2) + "[-]"
                    ));
            else if(mOsaID >= 123 && mOsaID <= 126)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_37, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 127 && mOsaID <= 130)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_38, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 131 && mOsaID <= 134)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_39, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 135 && mOsaID <= 138)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_40, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 139 && mOsaID <= 142)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_41, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 143 && mOsaID <= 146)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_42, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 147 && mOsaID <= 150)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_43, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 151 && mOsaID <= 154)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_44, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 155 && mOsaID <= 158)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_45, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 159 && mOsaID <= 162)
            {
                // Same fashion lookup as above, showing only the fashion's name.
                petFashionBase = Game.PlayerData.m_FashionData.GetFashion((uint)rewardBase.m_i32Param2);
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_46, dbc.m_Table.GetFashionName(petFashionBase.m_u32ID)));
            }
            else if(mOsaID >= 163 && mOsaID <= 166)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_47, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 167 && mOsaID <= 170)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_48, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 171 && mOsaID <= 174)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_49, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 175 && mOsaID <= 178)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_50, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 179 && mOsaID <= 182)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_51, rewardBase.m_i32Param1.ToString()));
            else if(mOsaID >= 186 && mOsaID <= 197)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_52,
                    StringColor.GetEquipColor((int)dbc.m_Table.GetRunestoneAttrColor((uint)rewardBase.m_i32Param2)) + rewardBase.m_i32Param1.ToString(),
                    dbc.m_Table.GetRunestoneAttrQualityDesc((uint)rewardBase.m_i32Param2)
                    ));
            else if(mOsaID >= 198 && mOsaID <= 200)
                GameUITool.SetLabel(ItemName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_55, rewardBase.m_i32Param1.ToString()));
            break;
        }
    }

    /// <summary>
    /// Fills TopDesc with a prefix plus the first item's coloured name and, for most types, its
    /// count; some types also set the seal icon or fashion details.
    /// </summary>
    void OsaItemDescUpdate(uint itemID, uint itemCount)
    {
        // IDs 198 to 200 show their items as an icon row instead, so TopDesc is left untouched.
        if(mOsaID >= 198 && mOsaID <= 200)
            return;

        string prefix;
        // IDs 10 and 11 use a different prefix text from every other activity.
        if(mOsaID == 10 || mOsaID == 11)
        {
            prefix = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_26);
        }
        else 
        {
            prefix = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_27);
        }
        // Types not listed here, and END when no reward was read, leave TopDesc as it was.
        switch(mItemType)
        {
        case ZM_ITEM_TYPE.IconInfo:
            GameUITool.SetLabel(TopDesc, "[00ff00]" + prefix + dbc.m_Table.GetIconInfoName(itemID) + "[00ff00] x " + itemCount);
            break;

        case ZM_ITEM_TYPE.EQUIP:
            GameUITool.SetLabel(TopDesc, "[00ff00]" + prefix + StringColor.GetEquipColor((int)dbc.m_Table.GetEquipColor(itemID)) + dbc.m_Table.GetEquipName(itemID));
            // Icon shows a fixed seal sprite only when the table's god-seal value is exactly 1;
            // any other value hides it.
            GameUITool.SetSprite(Icon, "common_magicyin_01");
            GameUITool.SetActive(Icon, 1 == dbc.m_Table.GetEquipGodSeal(itemID));
            break;

        case ZM_ITEM_TYPE.MaterialFrag:
            GameUITool.SetLabel(TopDesc, "[00ff00]" + prefix + StringColor.GetEquipColor((int)dbc.m_Table.GetEquipFragmentColor(itemID)) + dbc.m_Table.GetEquipFragmentName(itemID) + "[00ff00] x " + itemCount);
            GameUITool.SetSprite(Icon, "common_magicyin_01");
            GameUITool.SetActive(Icon, 1 == dbc.m_Table.GetEquipFragmentGodSeal(itemID));
            break;

        case ZM_ITEM_TYPE.FASHION_ESSENCE:
            GameUITool.SetLabel(TopDesc, "[00ff00]" + prefix + StringColor.GetEquipColor((int)dbc.m_Table.GetFashionEssenceColor(itemID)) + dbc.m_Table.GetFashionEssenceName(itemID) + "[00ff00] x " + itemCount);
            break;

        case ZM_ITEM_TYPE.RUNESTONE:
            GameUITool.SetLabel(TopDesc, "[00ff00]" + prefix + StringColor.GetEquipColor((int)dbc.m_Table.GetRunestoneColor(itemID)) + dbc.m_Table.GetRunestoneName(itemID) + "[00ff00] x " + itemCount);
            break;

        case ZM_ITEM_TYPE.EquipMaterial:
            GameUITool.SetLabel(TopDesc, "[00ff00]" + prefix + StringColor.GetEquipColor((int)dbc.m_Table.GetEquipMaterialColor(itemID)) + dbc.m_Table.GetEquipMaterialName(itemID) + "[00ff00] x " + itemCount);
            break;

        case ZM_ITEM_TYPE.FASHION:
            // A fashion reward fills three labels: name in TopDesc, luck (only when above 0) plus
            // battle attributes in AttrDesc, and the skill name in IconName with the skill icon.
            cs_package_fashion_base fashionBase = Game.PlayerData.m_FashionData.GetFashion(itemID);
            GameUITool.SetLabel(TopDesc, "[00ff00]" + prefix + dbc.m_Table.GetFashionName(fashionBase.m_u32ID));
            GameUITool.SetLabel(AttrDesc, "[00ff00]" + (fashionBase.m_i32Lucky > 0 ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.lucky,fashionBase.m_i32Lucky.ToString()) : string.Empty) + ConvertString.GetAttrDesc(fashionBase.m_pBattleAttr, "+"));
            GameUITool.SetLabel(IconName, "[ffff00]" + dbc.m_Table.GetSkillName(fashionBase.m_u32SkillId));
            GameUITool.SetSprite(Icon, dbc.m_Table.GetSkillIcon(fashionBase.m_u32SkillId));
            GameUITool.SetActive(Icon, true);
            break;

        case ZM_ITEM_TYPE.ITEM:
            GameUITool.SetLabel(TopDesc, "[00ff00]" + prefix + dbc.m_Table.GetHorseUpgradMaterialName(itemID) + "[00ff00] x " + itemCount);
            break;
        }
    }

    /// <summary>
    /// Builds the preview model from the activity ID and mItemType; the first item's ID selects the
    /// specific model.
    /// </summary>
    void CreateOsaItemModel(uint itemID)
    {
        if(mOsaID >= 198 && mOsaID <= 200)
        {
            // IDs 198 to 200 use one fixed material model regardless of the items, with an extra
            // argument of 45 that other calls here do not pass.
            Model.CreateItemModel("zb-cailiao1", "zb_cailiao01_10", 0, 45);
            return;
        }
        switch(mItemType)
        {
        case ZM_ITEM_TYPE.IconInfo:
            // For a gold-ingot reward in IDs 10 and 11, the model comes from the recharge list
            // entry one past this reward's index.
            if(dbc.m_Table.GetIconInfoType(itemID) == ZM_ITEM_TYPE.GOLD_INGOT)//activity of top_up
            {
                if(mOsaID == 10 || mOsaID == 11)
                {
                    cs_game_recharge[] rechargeItems = Game.PlayerData.m_kGameRecharges;
                    // Falls back to the generic icon model when the recharge list is missing or
                    // too short: with 5 entries and index 4, 4 + 1 >= 5 picks the fallback.
                    if(rechargeItems == null || mItemIndex + 1 >= rechargeItems.Length)
                        Model.CreateIconInfoModel(itemID);//for a safe
                    else
                        Model.CreateItemModel(rechargeItems[mItemIndex + 1].m_szPrefab,rechargeItems[mItemIndex + 1].m_szModel,0);
                }
                else
                    Model.CreateIconInfoModel(itemID);
            }
            else
                Model.CreateIconInfoModel(itemID);
            break;

        case ZM_ITEM_TYPE.EQUIP:
            Model.CreateEquipModel(itemID);
            break;

        case ZM_ITEM_TYPE.MaterialFrag:
            Model.CreateMaterialFragModel(itemID);
            break;

        case ZM_ITEM_TYPE.FASHION_ESSENCE:
            Model.CreateFashionEssenceModel(itemID);
            break;

        case ZM_ITEM_TYPE.RUNESTONE:
            Model.CreateRunestoneModel(itemID);
            break;

        case ZM_ITEM_TYPE.EquipMaterial:
            Model.CreateMaterialModel(itemID);
            break;

        case ZM_ITEM_TYPE.FASHION:
            cs_package_fashion_base fashionItem = Game.PlayerData.m_FashionData.GetFashion(itemID);
            // The fashion is shown on the local player's career, with the fashion's own skin and
            // weapon prefabs.
            Model.CreateFashionModel((uint)Game.PlayerData.m_MainChar.m_i32Career, fashionItem.m_szPrefabSkinName, fashionItem.m_szPrefabWeaponName, true, true, "fashion-idle", false,-120);
            break;

        case ZM_ITEM_TYPE.ITEM:
            Model.CreateMountAdvancePillModel(itemID);
            break;
        }
    }

    /// <summary>
    /// Reads this reward's bit, 1 &lt;&lt; mItemIndex, in both masks. Index 2 tests value 4: set in
    /// receivedFlag shows the received mark, else set in canReceiveFlag shows the button, else both
    /// stay hidden. C# uses only the low five bits of an int shift count, so index 33 would test
    /// bit 1.
    /// </summary>
    void OsaFlagUpdate(int receivedFlag, int canReceiveFlag)
    {
        if((1 << mItemIndex & receivedFlag) != 0)//received
        {
            GameUITool.SetActive(BtnItem, false);
            GameUITool.SetActive(ReceivedMark, true);
        }
        else//not received
        {
            GameUITool.SetActive(ReceivedMark, false);
            if((1 << mItemIndex & canReceiveFlag) != 0)//able to receive
                GameUITool.SetActive(BtnItem, true);
            else// unable to receive
                GameUITool.SetActive(BtnItem, false);
        }
    }

    /// <summary>
    /// Sets up one small icon by the item's own type from player data, not by the reward's type. lf
    /// is not read here, and unknown types are only logged.
    /// </summary>
    void ItemIconUpdate(ItemIcons itemIcon, uint itemID, uint count, string lf)
    {
        ZM_ITEM_TYPE type = Game.PlayerData.GetItemType(itemID);
        switch(type)
        {
        case ZM_ITEM_TYPE.EQUIP:
            itemIcon.BaseItemInit(itemID, false, count);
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

        default:
            Debuger.Log("ItemIconUpdate, itemID = " + itemID);
            break;
        }
    }

    /// <summary>
    /// Only IDs 198 to 200 get an icon row; all others return and keep whatever children ListRoot
    /// has.
    /// </summary>
    void CreateItemIcons(cs_osa_reward_base rewardBase)
    {
        if(mOsaID < 198 || mOsaID > 200)
            return;

        // When the child count matches the item count, existing icons are updated in place;
        // otherwise all are destroyed and rebuilt.
        if(rewardBase.m_u16ItemNum != ListRoot.childCount)
        {
            GameUITool.DestroyChildren(ListRoot);
            if(rewardBase.m_u16ItemNum > 0)
            {
                // The icon prefab is loaded once and instantiated once per item.
                Object obj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
                for(int i = 0; i < rewardBase.m_u16ItemNum; i++)
                {
                    GameObject itemIcon = Object.Instantiate(obj) as GameObject;
                    itemIcon.transform.parent = ListRoot;
                    // Icons are spaced 100 apart and centred: for 3 items x is -100, 0 and 100;
                    // for 1 item it is 0.
                    itemIcon.transform.localPosition = new Vector3(-100 * (rewardBase.m_u16ItemNum - 1) * 0.5f + 100 * i, 0);
                    itemIcon.transform.localScale = new Vector3(0.88f, 0.88f, 1f);
                    // Each icon gets a UIDragCamera pointing at this card's camera, so a drag that
                    // starts on an icon moves the same camera as the card.
                    itemIcon.AddComponent<UIDragCamera>().draggableCamera = GetComponent<UIDragCamera>().draggableCamera;
                    ItemIconUpdate(itemIcon.GetComponent<ItemIcons>(),rewardBase.m_puiItemID[i], rewardBase.m_puiItemCount[i], rewardBase.m_u16ItemNum > 1 ? "\n" : string.Empty);
                }
            }
        }
        else
        {
            // Assumes the reward arrays have at least as many entries as ListRoot has children.
            for(int i = 0; i < ListRoot.childCount; i++)
            {
                ItemIconUpdate(ListRoot.GetChild(i).GetComponent<ItemIcons>(),rewardBase.m_puiItemID[i], rewardBase.m_puiItemCount[i], rewardBase.m_u16ItemNum > 1 ? "\n" : string.Empty);
            }
        }
    }
    #endregion
    
    /// <summary>
    /// Claim handler: checks bag space for equipment and runestones first; every other type,
    /// including the END default before any update, is sent directly.
    /// </summary>
    void OsaReceiveClick()
    {
        switch(mItemType)
        {
        case ZM_ITEM_TYPE.EQUIP:
            // A full equipment bag, with item count at or above grid count, shows the bag-full
            // panel and sends nothing.
            if(Game.PlayerData.m_i32ItemNum >= Game.PlayerData.m_i32ItemGridNum)
            {
                UI.PromptUI.ShowBackpackFullPanel(string.Empty);
                return;
            }
            break;
        case  ZM_ITEM_TYPE.RUNESTONE:
            // Runestones are refused ten slots before the array is full: with 100 slots, claiming
            // stops once 90 are held.
            if(Game.PlayerData.m_kRunestoneItemData.m_iItemNum >= (Game.PlayerData.m_kRunestoneItemData.m_kItem.Length - 10))
            {
                UI.PromptUI.ShowPopupPanel(PopupType.RUNESTONE_BAG_FULL);
                return;
            }
            break;
        }

        // The server receives the activity ID and the reward index, the same index used for the
        // mask bits.
        Game.NetworkRequest.RequestServerActivity(mOsaID, mItemIndex);
    }

    #region Top_Up
    /// <summary>
    /// Recharge mode: the screen passes in its own click callback, so this card holds no recharge
    /// logic beyond display.
    /// </summary>
    public void TopUpItemInit(int payIndex, EventDelegate.Callback callback)
    {
        mItemIndex = payIndex;
        GameUITool.SetActive(EffectBack, true);
        GameUITool.SetLabel(BtnName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.recharge));
        GameUITool.SetActive(BtnItem, true);
        BtnItem.onClick.Clear();
        // Clearing first keeps a repeated Init from leaving an older callback on the button.
        BtnItem.onClick.Add(new EventDelegate(callback));

        TopUpItemUpdate();

        // payIndex must be a valid index into m_kGameRecharges; it is not checked here.
        cs_game_recharge gameRecharge = Game.PlayerData.m_kGameRecharges[mItemIndex];
        Model.CreateItemModel(gameRecharge.m_szPrefab, gameRecharge.m_szModel, 0);
    }

    public void TopUpItemUpdate()
    {
        // Recharge index 0 gets a separate description and button text below, and the month-card
        // mark in case 3 also requires index 0.
        cs_game_recharge gameRecharge = Game.PlayerData.m_kGameRecharges[mItemIndex];
        GameUITool.SetLabel(ItemName,"[ffbb00]"+gameRecharge.m_szName);

        // On the zalmevia channel Consume is not written here, so it keeps its previous text.
        if(config.channel != CHANNEL_TYPES.zalmevia)
            GameUITool.SetLabel(Consume, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_36, gameRecharge.m_uiNeedRechargeRMB.ToString()));

        // Recommend 1 shows the mark only while this recharge's bit in m_iRechargeMask is clear; 2
        // always shows it; 3 shows it only for index 0 with no month-card days left; any other
        // value hides it.
        switch(gameRecharge.m_i16Recommend)
        {
        case 1://3(2-1) 首充
            if((1 << mItemIndex & Game.PlayerData.m_iRechargeMask) == 0)//为充值
            {
                GameUITool.SetSprite(RecommendMark, "recommand");
                GameUITool.SetActive(RecommendMark, true);
                // MakePixelPerfect resizes the sprite to its source size after the sprite name
                // changes.
                RecommendMark.MakePixelPerfect();
            }
            else
                GameUITool.SetActive(RecommendMark, false);
            break;
        case 2://全部推荐 抢购
            GameUITool.SetSprite(RecommendMark, "recommand");
            GameUITool.SetActive(RecommendMark, true);
            RecommendMark.MakePixelPerfect();
            break;
        case 3://月卡
            if(mItemIndex == 0 && Game.PlayerData.m_kMonthCardInfo.m_uiLeftDays < 1)
            {
                GameUITool.SetSprite(RecommendMark, "recommand");
                GameUITool.SetActive(RecommendMark, true);
                RecommendMark.MakePixelPerfect();
            }
            else
                GameUITool.SetActive(RecommendMark, false);
            break;
        default:
            GameUITool.SetActive(RecommendMark, false);
            break;
        }

        string desc = string.Empty;
        // Index 0 shows the remaining month-card days when any are left, otherwise the instant,
        // reward and total ingot figures, and its button reads as buy.
        if(mItemIndex == 0)
        {
            if(Game.PlayerData.m_kMonthCardInfo.m_uiLeftDays > 0)
                desc = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RechargeItem_month_card, Game.PlayerData.m_kMonthCardInfo.m_uiLeftDays.ToString());
            else
                desc = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RechargeItem_daily_limit_recharge, gameRecharge.m_uiInstantlyObtainRMB.ToString(),gameRecharge.m_uiRewardRMB.ToString(),gameRecharge.m_uiObtainRMB.ToString());
            GameUITool.SetLabel(BtnName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.buy));
        }
        else
        {
            uint firstChargeExtraReward = 0;
            // The first-charge bonus applies only while this index's bit in m_iRechargeMask is
            // clear and the bonus is above 0.
            if(gameRecharge.m_uiFirstChargeExtraRMB > 0 && (1 << mItemIndex & Game.PlayerData.m_iRechargeMask) == 0)
                firstChargeExtraReward = gameRecharge.m_uiFirstChargeExtraRMB;

            // Example: reward 10 and first-charge bonus 20 with the bit clear give 30; with the
            // bit set, only 10.
            uint rewardRmb = gameRecharge.m_uiRewardRMB + firstChargeExtraReward;
            // On zalmevia only a positive bonus total is described; with 0, desc stays empty and
            // BottomDesc is cleared.
            if(config.channel == CHANNEL_TYPES.zalmevia)
            {
                if(rewardRmb > 0)
                    desc = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RechargeItem_free_ingot_limit_1, rewardRmb.ToString());
            }
            else
            {
                if(rewardRmb > 0)
                    desc = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RechargeItem_gain_ingot_free_ingot, gameRecharge.m_uiObtainRMB.ToString(),rewardRmb.ToString());
                else
                    desc = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RechargeItem_gain_ingot, gameRecharge.m_uiObtainRMB.ToString());
            }
            // The extra note is appended after either channel's text whenever the first-charge
            // bonus counted.
            if(firstChargeExtraReward > 0)
                desc += Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RechargeItem_free_ingot_limit_2);

            // Overrides the button text so a card that shows index 0 after another index, or the
            // reverse, gets the right label.
            GameUITool.SetLabel(BtnName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.recharge));
        }

        GameUITool.SetLabel(BottomDesc,desc);
    }

    #endregion

    #region Party
    /// <summary>
    /// Party mode: index is a position in the team member list; Level's parent is shown only for
    /// member modes.
    /// </summary>
    public void PartyComradeInit(int index)
    {
        mItemIndex = index;
        BtnItem.onClick.Clear();
        BtnItem.onClick.Add(new EventDelegate(LeavePartyClick));
        GameUITool.SetParentActive(Level,true);

        PartyComradeUpdate();
    }

    public void PartyComradeUpdate()
    {
        // Entry 0 of the member list is treated as the leader throughout this method.
        cs_team_member_base teamMemberBase = Game.PlayerData.m_TeamMemberList.m_pMemberList[mItemIndex];
        GameUITool.SetLabel(ItemName,"[ffbb00]"+teamMemberBase.m_szName);
        GameUITool.SetLabel(TopDesc, "[ffff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, teamMemberBase.m_i32CombatPower.ToString()));
        GameUITool.SetLabel(Level, teamMemberBase.m_i32Level.ToString());
        // Leader, self and viewer roles are found by comparing names, so two members with the same
        // name would both match.
        if(teamMemberBase.m_szName == Game.PlayerData.m_TeamMemberList.m_pMemberList[0].m_szName)
        {
            RecommendMark.spriteName = "leader";
            GameUITool.SetActive(RecommendMark,true);
        }
        else
            GameUITool.SetActive(RecommendMark,false);

        // Your own card offers leaving; if you are the leader, other cards offer removing that
        // member; otherwise the button is hidden.
        if(teamMemberBase.m_szName == Game.PlayerData.m_szRoleName)
        {
            GameUITool.SetLabel(BtnName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.leave_team));
            GameUITool.SetActive(BtnItem, true);
            GameUITool.EnableButton(BtnItem, BtnName, true);
        }
        else if(Game.PlayerData.m_TeamMemberList.m_pMemberList[0].m_szName == Game.PlayerData.m_szRoleName)
        {
            GameUITool.SetLabel(BtnName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ask_her_to_leave_team));
            GameUITool.SetActive(BtnItem, true);
            GameUITool.EnableButton(BtnItem, BtnName, true);
        }
        else
            GameUITool.SetActive(BtnItem, false);

        // The model uses the member's career, dress and weapon, facing a fixed -190.
        Model.CreateRoleModel(teamMemberBase.m_uCareer, teamMemberBase.m_szDressName, teamMemberBase.m_szWeaponName, true, true, "dl-idle", false,-190);
    }

    /// <summary>
    /// The action is chosen from the button's current text, so it relies on PartyComradeUpdate
    /// having set one of the two localized strings.
    /// </summary>
    void LeavePartyClick()
    {
        // The button is disabled before anything is sent, so further clicks do nothing until an
        // update re-enables it.
        GameUITool.EnableButton(BtnItem, BtnName, false);
        if(BtnName.text.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.leave_team)))
        {
            // The command ID is written to shared team-operation data, and the request is then
            // sent with no arguments.
            Game.PlayerData.m_TeamOperate.m_i32CommandID = 3;
            Game.NetworkRequest.RequestTeamOperate();
        }
        else if(BtnName.text.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ask_her_to_leave_team)))
        {
            // Removing a member only opens a confirmation popup, passing the member index in an
            // ArrayList; no request is sent here.
            ArrayList list = new ArrayList();
            list.Add(mItemIndex);
            UI.PromptUI.ShowPopupPanel(PopupType.PARTY_KICK_OUT, list);
        }
    }
    #endregion Party

    #region Fight
    /// <summary>
    /// Fight companion mode: attaches a newbie-guide component pointing back at this card, grows
    /// the card by 28 once, and wires the invite handler.
    /// </summary>
    public void FightComradeInit(int index)
    {
        NewbieMountFightComradeInvite comp = BtnItem.gameObject.AddComponent<NewbieMountFightComradeInvite>();
        comp.mMountTarget = NewbieMountTargets.fight_comrade_item;
        comp.mOwner = this;

        AdaptHeight(28);
        BtnItem.onClick.Clear();
        BtnItem.onClick.Add(new EventDelegate(InviteFightClick));
        GameUITool.SetActive(BtnItem, true);
        GameUITool.SetParentActive(Level,true);

        GameUITool.SetLabel(BtnName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.FightComradeItem_invite_fight));

        FightComradeUpdate(index);
    }

    /// <summary>
    /// index is a position in the fight-friend list and is kept in mItemIndex for InviteFightClick.
    /// </summary>
    public void FightComradeUpdate(int index)
    {
        mItemIndex = index;
        cs_fight_friend fightFriendItem = Game.PlayerData.GetFightFriendPanel().m_pFightFriend[mItemIndex];
        GameUITool.SetLabel(ItemName, "[ffbb00]" + fightFriendItem.m_szName);
        GameUITool.SetLabel(Level, fightFriendItem.m_i32Level.ToString());
        GameUITool.SetLabel(TopDesc, "[ffff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, fightFriendItem.m_i32CombatPower.ToString()));
        
        // Friend points shown depend on the current battle: the level's base drop, multiplied by
        // the server scale when the companion is in the friend list.
        int friendPointScale = (int)Game.PlayerData.m_csServerConfig.m_i32FriendPointScale;
        int friendPoint = 0;
        switch(Game.Battle.type)
        {
        case ZM_FIGHT_DATA_TYPE.NORMAL:
            friendPoint = (int)dbc.m_Table.GetLevelNormalDropFriendPoint((uint)BattleDataInfo.bigbattleindex, 
                BattleDataInfo.smallbattleindex);
            // FriendIndex returns -1 for a non-friend. Example: base 5, scale 2, a friend gets 10,
            // a non-friend 5.
            friendPoint = Game.PlayerData.GetFriendPanel().FriendIndex(fightFriendItem.m_szName) != -1 ? 
                friendPointScale * friendPoint : friendPoint;
            break;
        case ZM_FIGHT_DATA_TYPE.ELITE:
            friendPoint = (int)dbc.m_Table.GetLevelEliteDropFriendPoint((uint)BattleDataInfo.bigbattleindex, 
                BattleDataInfo.smallbattleindex);
            friendPoint = Game.PlayerData.GetFriendPanel().FriendIndex(fightFriendItem.m_szName) != -1 ? 
                friendPointScale * friendPoint : friendPoint;
            break;
        // Battle types other than NORMAL and ELITE earn no friend points, and BottomDesc is
        // cleared.
        default:
            friendPoint = 0;
            break;
        }
        GameUITool.SetLabel(BottomDesc, friendPoint > 0 ?
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.FightComradeItem_get_friend_point, friendPoint.ToString()) : string.Empty);

        // Same model call as party members, with the companion's career, dress and weapon.
        Model.CreateRoleModel(fightFriendItem.m_u32Career, fightFriendItem.m_szDressName, fightFriendItem.m_szWeaponName, true, true, "dl-idle", false, -190);
    }

    /// <summary>
    /// Records the chosen companion's name and career in BattleDataInfo, then starts the battle
    /// matching Game.Battle.type.
    /// </summary>
    void InviteFightClick()
    {
        // Reads the m_FightFriendPanel field directly, while FightComradeUpdate used
        // GetFightFriendPanel; mItemIndex must still be a valid index.
        cs_fight_friend fightFriendItem = Game.PlayerData.m_FightFriendPanel.m_pFightFriend[mItemIndex];
        BattleDataInfo.FightComradeName = fightFriendItem.m_szName;
        BattleDataInfo.FightComradeCareer = (sbyte)fightFriendItem.m_u32Career;
        switch(Game.Battle.type)
        {
        case ZM_FIGHT_DATA_TYPE.NORMAL:
            Game.NetworkRequest.RequestBattleSmallCopy(false, BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex, (int)ZM_FIGHT_DATA_TYPE.NORMAL,BattleDataInfo.FightComradeName);
            break;

        case ZM_FIGHT_DATA_TYPE.ELITE:
            Game.NetworkRequest.RequestBattleSmallCopy(false, BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex, (int)ZM_FIGHT_DATA_TYPE.ELITE,BattleDataInfo.FightComradeName);
            break;
        case ZM_FIGHT_DATA_TYPE.GUARD:
            // GUARD battles send the companion name with Game.Battle.fightSubId instead of the
            // stage indexes; other types send nothing.
            Game.NetworkRequest.RequestBattleGuard(BattleDataInfo.FightComradeName, Game.Battle.fightSubId);
            break;
        default:
            break;
        }
    }
    #endregion
}
