/*
 * Builds the runestone lottery shop screen, which has two draw offers: a single draw and a ten
 * draw. RunestoneLotteryPanel creates one RunestoneLotteryItem per offer and refreshes them on
 * lottery and role-attribute events. Each item shows whether its next draw is free or costs
 * ingots, and on click checks runestone bag space and balance before asking the server for a draw.
 * When the server answers with a runestone lottery reward, the panel opens a
 * RunestoneLotteryResultPanel under the prompt UI, or refreshes the one already open. That result
 * panel calls back into RemoveResultPanel when it closes.
 */
using UnityEngine;

public class RunestoneLotteryItem : MonoBehaviour
{
    public UILabel itemName;
    public UILabel itemDesc;
    public UILabel labelDesc;
    public UISprite discountSprite;
    public UILabel btnName;
    public Transform modelRoot;
    
    private GameObject mModel;
    private GameObject mEffect;

    /// <summary>
    /// Decides every branch below, including the free/paid text, the model, and the value sent to
    /// the server as the draw kind.
    /// </summary>
    private RunestoneLotteryType mLotteryType;

    /// <summary>
    /// Sets the static texts and the model for this offer, then shows the item effect and runs
    /// ItemUpdate for the cost line. A type that matches neither case still gets the effect and the
    /// ItemUpdate call, but no name, model or discount mark.
    /// </summary>
    public void Init(RunestoneLotteryType lotteryType)
    {
        mLotteryType = lotteryType;
        modelRoot.localScale = new Vector3(180, 180, 180);
        switch (mLotteryType)
        {
            case RunestoneLotteryType.ONE_DRAW:
                itemName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.one_draw);
                itemDesc.text = string.Empty;
                btnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.one_draw);
                CreateModel("zb_shenyin", "zb_shenyin_8");
                break;
            case RunestoneLotteryType.TEN_DRAW:
                itemName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ten_draw);
                itemDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ten_draw_get_blue);
                btnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ten_draw);
                // Only the ten-draw item turns the discount sprite on. It is never turned off
                // here, so the prefab's default decides what the single-draw item shows.
                discountSprite.gameObject.SetActive(true);
                CreateModel("zb_shenyin", "zb_shenyin_11");
                break;
        }
        ShowEffect(5);
        ItemUpdate();
    }

    /// <summary>
    /// Called from Init and again by the panel on each lottery update, so the label follows the
    /// server's draw counters. The draw is free while the times used are below the configured free
    /// times. For example, with 1 free time and 0 used it shows the free text, and after one draw
    /// it shows the ingot cost.
    /// </summary>
    public void ItemUpdate()
    {
        switch (mLotteryType)
        {
            case RunestoneLotteryType.ONE_DRAW:
                if (Game.PlayerData.mRunestoneLotteryData.u16OneDrawTimes <
                    Game.PlayerData.m_csServerConfig.m_u16RunestoneDrawOneFreeTimes)
                {
                    labelDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.free_this_time);
                }
                else
                {
                    labelDesc.text =
                        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cost_ingot,
                                                                              Game.PlayerData.m_csServerConfig
                                                                                  .m_u16RunestoneDrawOneConsume
                                                                                  .ToString());
                }
                break;
            case RunestoneLotteryType.TEN_DRAW:
                if (Game.PlayerData.mRunestoneLotteryData.u16TenDrawTimes <
                    Game.PlayerData.m_csServerConfig.m_u16RunestoneDrawTenFreeTimes)
                {
                    labelDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.free_this_time);
                }
                else
                {
                    labelDesc.text =
                        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.cost_ingot,
                                                                              Game.PlayerData.m_csServerConfig
                                                                                  .m_u16RunestoneDrawTenConsume
                                                                                  .ToString());
                }
                break;
        }
    }

    /// <summary>
    /// Destroys any previous model before creating the new one, so calling this again replaces the
    /// model instead of stacking a second one.
    /// </summary>
    private void CreateModel(string szPath, string szPrefab)
    {
        GameUITool.DestroyImmediate(mModel);
        mModel = GameUITool.CreateItemModel(modelRoot, szPath, szPrefab);
    }

    /// <summary>
    /// Uses the same replace-then-create pattern as CreateModel. The effect hangs on this item's
    /// own transform, not on modelRoot, so the 180 scale does not apply to it.
    /// </summary>
    private void ShowEffect(uint uiEffectType)
    {
        GameUITool.DestroyImmediate(mEffect);
        mEffect = GameUITool.CreateItemEffect(transform, uiEffectType);
    }

    /// <summary>
    /// Takes the same decision path as RunestoneLotteryResultPanel.ContinueLottery. It checks bag
    /// room first, then free draws, then the ingot balance.
    /// </summary>
    private void ItemClick(string szParam)
    {
        //检测装备背包
        if (Game.PlayerData.m_kRunestoneItemData.m_iItemNum >=
            Game.PlayerData.m_kRunestoneItemData.m_kItem.Length - 10)
        {
            UI.PromptUI.ShowPopupPanel(PopupType.RUNESTONE_BAG_FULL);
        }
        else
        {
            switch (mLotteryType)
            {
                case RunestoneLotteryType.ONE_DRAW:
                    if (Game.PlayerData.mRunestoneLotteryData.u16OneDrawTimes <
                        Game.PlayerData.m_csServerConfig.m_u16RunestoneDrawOneFreeTimes)
                    {
                        // A free draw goes straight to the server. The draw kind is sent as the
                        // enum's numeric value.
                        Game.NetworkRequest.RequestDrawLottery(LotteryCategory.RUNESTONE_LOTTERY, (ushort) mLotteryType);
                    }
                    else
                    {
                        if (Game.PlayerData.m_i32RMB < Game.PlayerData.m_csServerConfig.m_u16RunestoneDrawOneConsume)
                            UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                        else
                        {
                            // A paid draw with enough ingots does not request here. It only opens
                            // the matching lottery popup.
                            UI.PromptUI.ShowPopupPanel(PopupType.RUNESTONE_LOTTERY_ONE_DRAW);
                        }
                    }
                    break;
                case RunestoneLotteryType.TEN_DRAW:
                    if (Game.PlayerData.mRunestoneLotteryData.u16TenDrawTimes <
                        Game.PlayerData.m_csServerConfig.m_u16RunestoneDrawTenFreeTimes)
                    {
                        Game.NetworkRequest.RequestDrawLottery(LotteryCategory.RUNESTONE_LOTTERY, (ushort) mLotteryType);
                    }
                    else
                    {
                        if (Game.PlayerData.m_i32RMB < Game.PlayerData.m_csServerConfig.m_u16RunestoneDrawTenConsume)
                            UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                        else
                        {
                            UI.PromptUI.ShowPopupPanel(PopupType.RUNESTONE_LOTTERY_TEN_DRAW);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Destroys the model and effect this item created. The panel reaches it by name through
    /// GameUITool.DestroyChildren before removing the items.
    /// </summary>
    public void Remove()
    {
        if (null != mModel)
        {
            GameUITool.DestroyImmediate(mModel);
            mModel = null;
        }
        if (null != mEffect)
        {
            GameUITool.DestroyImmediate(mEffect);
            mEffect = null;
        }
    }
}


public class RunestoneLotteryPanel : GamePanel
{

    public UILabel labelDesc;
    public UIViewport viewport;
    public Transform listRoot;

    /// <summary>
    /// Holds the single open result panel. It is null when none is shown, and RemoveResultPanel
    /// resets it to null so that the next reward answer builds a fresh panel.
    /// </summary>
    private GameObject mRunestoneLotteryResultPanel;

    /// <summary>
    /// Registers the event handlers first, then runs both handlers once, so the ingot label and the
    /// two offer items exist before any event arrives.
    /// </summary>
    protected override void OnCreatePanel()
    {
        RegisterEvent(GameEvent.ROLE_ATTR, OnPlayerAttrUpdate);
        RegisterEvent(GameEvent.RUNESTONE_LOTTERY_UPDATE, OnRunestoneLotteryUpdate);
        RegisterEvent(GameEvent.GetRewardAnswer, OnGetRewardAnswer);
        viewport.sourceCamera = GameUI.UICamera;
        viewport.enabled = true;
        OnPlayerAttrUpdate();
        OnRunestoneLotteryUpdate();
    }

    protected override void OnDestroyPanel()
    {
        // Calls Remove on each item so their models and effects are destroyed, then drops the
        // result panel, which sits under the prompt UI rather than under this panel.
        GameUITool.DestroyChildren( listRoot,"Remove");
        RemoveResultPanel();
    }

    protected override void OnShowPanel()
    {
        OnPlayerAttrUpdate();
        // The result panel is parented outside this panel, so it is shown and hidden by hand to
        // follow this panel's visibility.
        GameUITool.SetActive(mRunestoneLotteryResultPanel, true);
    }

    protected override void OnHidePanel()
    {
        GameUITool.SetActive(mRunestoneLotteryResultPanel, false);
    }

    private void OnPlayerAttrUpdate()
    {
        labelDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ingot,
                                                                             ConvertString.FormatValueShort(
                                                                                 (uint)Game.PlayerData.m_i32RMB));
    }

    /// <summary>
    /// Expects exactly two children under listRoot. With none it builds them, with any other count
    /// it rebuilds them, and with two it only refreshes their cost text.
    /// </summary>
    private void OnRunestoneLotteryUpdate()
    {
        if (listRoot.childCount == 0)
            CreateItems();
        else if (listRoot.childCount != 2)
        {
            GameUITool.DestroyChildren(listRoot,"Remove");
            CreateItems();
        }
        else
        {
            for (int i = 0; i < listRoot.childCount; i++)
            {
                // Each child is assumed to carry a RunestoneLotteryItem, which holds as long as
                // listRoot only receives children from CreateItems.
                listRoot.GetChild(i).GetComponent<RunestoneLotteryItem>().ItemUpdate();
            }
        }
    }

    private void CreateItems()
    {
        // Casts the loop index to the lottery type, so the two items get the enum values 0 and 1.
        // They are laid out 266 units apart, at x 0 and 266.
        for (int i = 0; i < 2; i++)
        {
            GameObject item =
                Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Shop/",
                                                "RunestoneLotteryItem")) as GameObject;
            item.name = "RunestoneLotteryItem" + i;
            item.transform.parent = listRoot;
            item.transform.localPosition = new Vector3(i * 266, -2, 0);
            item.transform.localScale = Vector3.one;
            item.GetComponent<RunestoneLotteryItem>().Init((RunestoneLotteryType) i);
        }
    }

    /// <summary>
    /// The answer is shared with other reward kinds, so anything that is not a runestone lottery
    /// reward is ignored, and a non-zero error code is only logged.
    /// </summary>
    public void OnGetRewardAnswer()
    {
        cs_get_reward_answer p_data = Game.PlayerData.m_GetRewardAnswer;
        if (p_data.m_u32RewardType != ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_RUNESTONE_LOTTERY)
            return;
        if (p_data.m_i32ErrorCode != 0)
        {
            Debuger.LogWarning("RunestoneLotteryPanel OnGetRewardAnswer error = " + p_data.m_i32ErrorCode);
            return;
        }

        if (mRunestoneLotteryResultPanel == null)
        {
            mRunestoneLotteryResultPanel =
                Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Shop/",
                                                "RunestoreLotteryResultPanel")) as GameObject;
            mRunestoneLotteryResultPanel.transform.parent = UI.PromptUI.transform;
            mRunestoneLotteryResultPanel.transform.localPosition = Vector3.zero;
            mRunestoneLotteryResultPanel.transform.localScale = Vector3.one;
            RunestoneLotteryType lotteryType = RunestoneLotteryType.ONE_DRAW;
            // The draw kind is inferred from the number of reward IDs. A single reward means a
            // single draw, and more than one means a ten draw.
            if (p_data.m_puiOtherID.Length > 1)
            {
                lotteryType = RunestoneLotteryType.TEN_DRAW;
            }
            // Passes RemoveResultPanel as the close callback, so the result panel's Remove
            // destroys it through this panel and clears the field.
            mRunestoneLotteryResultPanel.GetComponent<RunestoneLotteryResultPanel>().Init(lotteryType, RemoveResultPanel);
        }
        else
        {
            // When a result panel is already open, as after ContinueLottery, the same panel is
            // reused. Its cost text and reward icons are rebuilt from the newest answer.
            mRunestoneLotteryResultPanel.GetComponent<RunestoneLotteryResultPanel>().RunestoneLotteryConsumeUpdate();
        }
    }

    private void RemoveResultPanel()
    {
        GameUITool.Destroy(mRunestoneLotteryResultPanel);
        mRunestoneLotteryResultPanel = null;
    }

    public void GotoTopUpClick()
    {
        GameUI.CloseAll();
        GameUI.OpenPanel("recharge");
    }
}
