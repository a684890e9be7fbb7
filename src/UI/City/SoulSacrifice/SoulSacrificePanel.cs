/*
 * Runs the soul-sacrifice screen: one of six major gods is current, and the player sacrifices
 * once, at a coin cost or free, or sacrifices to all gods when the VIP level allows it. Clicks
 * check bag space and funds, disable both buttons and send a request. The shared reward-answer
 * event re-enables the buttons and shows each result. A failure shows a fading message with the
 * star return for that god. A success creates an icon that flies to TweenTrans and destroys
 * itself. A change of current god moves the highlight mark and dims the other icons. The labels
 * are refreshed from player data on each show and on attribute, purchase and item events.
 */
using UnityEngine;
using Games.GlobeDefine;
using TcpProto;

public class SoulSacrificePanel : GamePanel
{
    public UILabel LabelCoin;
    public UILabel BagCapacity;
    public UILabel RmbConsume;
    public UILabel CoinConsume;
    /// <summary>
    /// The six god slots share one index with GodIcons and FailedDescs; GodNames.Length also counts
    /// the slots needed for a sacrifice to all gods.
    /// </summary>
    public UILabel[] GodNames = new UILabel[6];
    public UISprite[] GodIcons = new UISprite[6];
    public UILabel[] FailedDescs = new UILabel[6];
    public Transform GodMarkTrans;
    public Transform ListRoot; //子物体列表的父物体
    public Transform TweenTrans;
    public UIButton BtnSacrifice;
    public UILabel BtnSacrificeName;
    public UIButton BtnSacrificeAll;
    public UILabel BtnSacrificeAllName;

    /// <summary>
    /// Icon prefab loaded once in OnCreatePanel and instantiated for each successful result.
    /// </summary>
    private Object itemPrefab;

    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.ROLE_ATTR, OnPlayerAttrUpdate);
        RegisterEvent(GameEvent.EMALL_PURCHASE, OnPurchaseUpdate);
        RegisterEvent(GameEvent.PurchaseAnswer, OnPurchaseAnswer);
        RegisterEvent(GameEvent.SoulItemUpdate, OnSoulItemUpdate);
        RegisterEvent(GameEvent.GetRewardAnswer, OnGetRewardAnswer);

        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
        cs_table table = dbc.m_Table;
        for (int i = 0; i < GodNames.Length; i++)
        {
            GodNames[i].text = table.GetMajorGodName(i);
            GodIcons[i].spriteName = table.GetMajorGodIcon(i);
        }
    }

    protected override void OnDestroyPanel()
    {
        CancelInvoke();
        itemPrefab = null;
        GameUITool.DestroyChildren(ListRoot);
    }

    protected override void OnShowPanel()
    {
        // Moves the mark under the current god's icon, keeping the mark's own y and z.
        GodMarkTrans.localPosition = new Vector3(GodIcons[Game.PlayerData.SacrificeMajorGodIndex].transform.parent.localPosition.x, GodMarkTrans.localPosition.y, GodMarkTrans.localPosition.z);
        OnPurchaseUpdate();
        OnPurchaseAnswer();
        OnSoulItemUpdate();
        OnPlayerAttrUpdate();
        for (int i = 0; i < GodNames.Length; i++)
            GodIcons[i].alpha = i == Game.PlayerData.SacrificeMajorGodIndex ? 1f : 0.431372f;
    }

    protected override void OnHidePanel()
    {
        GameUITool.DestroyChildren(ListRoot);
    }

    private void OnPlayerAttrUpdate()
    {
        LabelCoin.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.coins, ConvertString.FormatValueShort(Game.PlayerData.m_u32Money)) + "[-]  " + 
            Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ingot, ConvertString.FormatValueShort((uint)Game.PlayerData.m_i32RMB)) + "[-]  " + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.SoulInfoPanel_star_point, Game.PlayerData.SoulPower.ToString());
        // With no free tries left, shows the coin price for the current god; otherwise shows that
        // this try is free.
        if (Game.PlayerData.m_i32FabaoRecruitFreeNum < 1)
        {
            CoinConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.consume_coins, dbc.m_Table.GetMajorGodConsume((uint)Game.PlayerData.SacrificeMajorGodIndex).ToString());
        }
        else
        {
            CoinConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.free_this_time);
        }
    }

    private void OnPurchaseUpdate()
    {
        RmbConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.consume_ingot, Game.PlayerData.GetPurchasePanel().m_i32FabaoRmb.ToString());
    }

    private void OnPurchaseAnswer()
    {
        // The sacrifice-all button and its ingot cost show only when the VIP prerogative entry for
        // the player's level is positive.
        bool canSacrificeAll = Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, 15] > 0;
        BtnSacrificeAll.gameObject.SetActive(canSacrificeAll);
        RmbConsume.transform.parent.gameObject.SetActive(canSacrificeAll);
    }

    private void OnSoulItemUpdate()
    {
        BagCapacity.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.SoulSacrificePanel_bag_soul, Game.PlayerData.m_i32FabaoNum.ToString(), Game.PlayerData.m_i32FabaoGridNum.ToString());
    }

    /// <summary>
    /// Handles sacrifice results only. Buttons are re-enabled before the error check, so a failed
    /// request also unlocks them. A single returned ID is the result for the previous god. Several
    /// IDs are matched to the gods by position, with an ID of 0 meaning that god's sacrifice
    /// failed.
    /// </summary>
    private void OnGetRewardAnswer()
    {
        cs_get_reward_answer rewardAnswer = Game.PlayerData.m_GetRewardAnswer;
        if (rewardAnswer.m_u32RewardType != ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_SOUL_SACRIFICE)
            return;
        EnableButton(true);
        if (rewardAnswer.m_i32ErrorCode != 0)
        {
            Debuger.LogWarning("SoulSacrificePanel OnGetRewardResult error = " + rewardAnswer.m_i32ErrorCode);
            return;
        }

        if (rewardAnswer.m_puiOtherID.Length == 1)
        {
            if (rewardAnswer.m_puiOtherID[0] == 0)
            {
                FailedDescTween(rewardAnswer.m_iPreMajorGod, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.SoulSacrificePanel_sacrifice_fail_get_stars, dbc.m_Table.GetMajorGodReturn((uint)rewardAnswer.m_iPreMajorGod).ToString()));
            }
            else
            {
                UI.PlaySound("AreaCombo");
                FailedDescs[rewardAnswer.m_iPreMajorGod].text = string.Empty;
                CreateItem(rewardAnswer, 0, rewardAnswer.m_iPreMajorGod);
            }

            // A single sacrifice can move the current god; the highlight and alpha follow it, and
            // the price label uses the new god's cost.
            if (rewardAnswer.m_iPreMajorGod != rewardAnswer.m_iCurMajorGod)
            {
                GodIcons[rewardAnswer.m_iPreMajorGod].alpha = 0.431372f;
                GodIcons[rewardAnswer.m_iCurMajorGod].alpha = 1f;
                GodMarkTrans.localPosition = new Vector3(GodIcons[rewardAnswer.m_iCurMajorGod].transform.parent.localPosition.x, GodMarkTrans.localPosition.y, GodMarkTrans.localPosition.z);
            }
            if (Game.PlayerData.m_i32FabaoRecruitFreeNum < 1)
            {
                CoinConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.consume_coins, dbc.m_Table.GetMajorGodConsume((uint)rewardAnswer.m_iCurMajorGod).ToString());
            }
            else
            {
                CoinConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.free_this_time);
            }
        }
        else if (rewardAnswer.m_puiOtherID.Length > 1)
        {
            bool isSound = true;
            // Also bounded by the six slots, so extra IDs are ignored; the success sound plays at
            // most once.
            for (int i = 0; i < rewardAnswer.m_puiOtherID.Length && i < GodNames.Length; i++)
            {
                if (rewardAnswer.m_puiOtherID[i] == 0)
                {
                    FailedDescTween(i, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.SoulSacrificePanel_sacrifice_fail_get_stars, dbc.m_Table.GetMajorGodReturn((uint)i).ToString()));
                }
                else
                {
                    if (isSound)
                    {
                        isSound = false;
                        UI.PlaySound("AreaCombo");
                    }
                    FailedDescs[i].text = string.Empty;
                    CreateItem(rewardAnswer, i, i);
                }
            }
        }
    }

    /// <summary>
    /// index selects the reward ID and pos selects the slot. x = -396 + pos * 134 runs from -396
    /// for slot 0 to 274 for slot 5. The icon's collider is removed so it cannot be clicked. After
    /// a 1 s delay, the icon moves to TweenTrans over 0.5 s and is destroyed when the move
    /// finishes.
    /// </summary>
    private void CreateItem(cs_get_reward_answer rewardAnswer, int index, int pos)
    {
        GameObject item = Instantiate(itemPrefab) as GameObject;
        item.transform.parent = ListRoot;
        item.transform.localPosition = new Vector3(-396 + pos * 134, 158);
        item.transform.localScale = Vector3.one;
        GameUITool.Destroy(item.GetComponent<BoxCollider>());
        item.GetComponent<ItemIcons>().BaseSoulItemInit(rewardAnswer.m_puiOtherID[index], true, 0, false);
        TweenPosition position = TweenPosition.Begin(item, 0.5f, TweenTrans.localPosition);
        position.delay = 1f;
        position.AddOnFinished(new EventDelegate(() => { GameUITool.Destroy(item); }));
    }

    /// <summary>
    /// Restarts the fade on this slot. Old finish handlers are cleared so that only one handler
    /// empties the text when the fade ends.
    /// </summary>
    private void FailedDescTween(int index, string desc)
    {
        FailedDescs[index].text = desc;
        TweenAlpha ta = FailedDescs[index].GetComponent<TweenAlpha>();
        ta.ResetToBeginning();
        ta.onFinished.Clear();
        ta.AddOnFinished(new EventDelegate(() => { FailedDescs[index].text = string.Empty; }));
        ta.PlayForward();
    }

    private void EnableButton(bool enable)
    {
        GameUITool.EnableButton(BtnSacrifice, BtnSacrificeName, enable);
        GameUITool.EnableButton(BtnSacrificeAll, BtnSacrificeAllName, enable);
    }

    private void SacrificeAllStart()
    {
        EnableButton(false);
        Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.SoulSacrificeAll);
    }

    public void OpenHoroscopeClick()
    {
        GameUI.CloseAll();
        GameUI.OpenPanel("horoscope");
    }

    public void SacrificeClick()
    {
        // The bag counts as full when no free slot remains: with 30 slots and 30 souls, 30 > 29.
        // Coins are checked only when no free try is left.
        if (Game.PlayerData.m_i32FabaoNum > (Game.PlayerData.m_i32FabaoGridNum - 1))
        {
            UI.PromptUI.ShowPopupPanel(PopupType.SoulBagFull);
        }
        else if (Game.PlayerData.m_i32FabaoRecruitFreeNum < 1 && Game.PlayerData.m_u32Money < dbc.m_Table.GetMajorGodConsume((uint)Game.PlayerData.SacrificeMajorGodIndex))
        {
            UI.PromptUI.ShowPopupPanel(PopupType.COIN_LACK);
        }
        else
        {
            EnableButton(false);
            Game.NetworkRequest.RequestSoulSacrifice();
        }
    }

    public void SacrificeAllClick()
    {
        // Needs one free slot per god. With 30 slots, 25 souls is full (25 > 24) and 24 is
        // allowed. The request is sent only after the confirmation popup calls SacrificeAllStart.
        if (Game.PlayerData.m_i32FabaoNum > (Game.PlayerData.m_i32FabaoGridNum - GodNames.Length))
        {
            UI.PromptUI.ShowPopupPanel(PopupType.SoulBagFull);
        }
        else
        {
            UI.PromptUI.ShowPopupPanel(PopupType.SoulSacrificeAll, SacrificeAllStart);
        }
    }

    // 鼠标点击帮助按钮
    public void HelpClick()
    {
        UI.PromptUI.ShowLittleElfPanel(HELP_LittleElfType.Help_SoulSacrifice);
    }
}
