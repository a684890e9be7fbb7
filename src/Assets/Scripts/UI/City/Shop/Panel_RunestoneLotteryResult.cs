/*
 * Shows the rewards of a runestone lottery answer and lets the player draw again with the same
 * draw kind. Init stores the kind and close callback, then RunestoneLotteryConsumeUpdate sets the
 * cost text and rebuilds the icons from the player's latest reward answer. The icons are created
 * hidden and revealed one every 0.2 seconds through a repeated Invoke. The continue button is
 * enabled when that finishes, or at once if there are no rewards. Remove stops the reveal, clears
 * the icons, and hands destruction to the callback when one is set.
 */
using UnityEngine;

public class RunestoneLotteryResultPanel : MonoBehaviour
{
    public UILabel labelConsume;
    public UIButton btnContinue;
    public UILabel btnName;

    /// <summary>
    /// When set, this is the owner's RemoveResultPanel, which destroys this object and clears the
    /// owner's reference to it.
    /// </summary>
    private Callback destroyLotteryPanel;
    private Object mItemPrefab;
    private GameObject[] mItemObjs;
    /// <summary>
    /// Holds the reward count while icons are built, then becomes the index of the next icon for
    /// ItemAnimation to reveal.
    /// </summary>
    private int mNum;
    /// <summary>
    /// A scratch vector reused for both the position and the scale of each icon.
    /// </summary>
    private Vector3 mPos;
    
    private RunestoneLotteryType mLotteryType;

    public void Init(RunestoneLotteryType eLotteryType, Callback callback)
    {
        mLotteryType = eLotteryType;
        destroyLotteryPanel = callback;
        btnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.continue_get);
        mItemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
        RunestoneLotteryConsumeUpdate();
    }

    /// <summary>
    /// Shows a cost of 0 while free draws remain, otherwise the configured ingot cost. It also
    /// rebuilds the reward icons, so each later reward answer redraws the whole result.
    /// </summary>
    public void RunestoneLotteryConsumeUpdate()
    {
        switch (mLotteryType)
        {
            case RunestoneLotteryType.ONE_DRAW:
                if (Game.PlayerData.mRunestoneLotteryData.u16OneDrawTimes <
                    Game.PlayerData.m_csServerConfig.m_u16RunestoneDrawOneFreeTimes)
                {
                    labelConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.consume_ingot, "0");
                }
                else
                {
                    labelConsume.text =
                        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.consume_ingot,
                                                                              Game.PlayerData.m_csServerConfig
                                                                                  .m_u16RunestoneDrawOneConsume
                                                                                  .ToString());
                }
                break;
            case RunestoneLotteryType.TEN_DRAW:
                if (Game.PlayerData.mRunestoneLotteryData.u16TenDrawTimes <
                    Game.PlayerData.m_csServerConfig.m_u16RunestoneDrawTenFreeTimes)
                {
                    labelConsume.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.consume_ingot, "0");
                }
                else
                {
                    labelConsume.text =
                        Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.consume_ingot,
                                                                              Game.PlayerData.m_csServerConfig
                                                                                  .m_u16RunestoneDrawTenConsume
                                                                                  .ToString());
                }
                break;
        }
        CreateItems();
    }

    private void CreateItems()
    {
        ClearItems();
        cs_get_reward_answer p_data = Game.PlayerData.m_GetRewardAnswer;
        // Reads the reward list from the shared answer, so it must run after
        // Game.PlayerData.m_GetRewardAnswer holds this lottery's answer.
        mNum = p_data.m_puiOtherID.Length;
        if (mNum > 0)
        {
            mItemObjs = new GameObject[mNum];
            for (int i = 0; i < mNum; i++)
            {
                mItemObjs[i] = Instantiate(mItemPrefab) as GameObject;
                NGUITools.SetLayer(mItemObjs[i], gameObject.layer);
                mItemObjs[i].SetActive(false);
                mItemObjs[i].transform.parent = transform;
                if (mNum == 1)
                {
                    mPos.x = 0;
                    mPos.y = -30;
                    mPos.z = 0;
                    mItemObjs[i].transform.localPosition = mPos;
                }
                else
                {
                    // Uses a five-per-row grid 125 units wide and 110 units tall. For example,
                    // icon 7 gets x = -250 + 2*125 = 0 and y = 18 - 1*110 = -92.
                    mPos.x = -250 + i%5*125;
                    mPos.y = 18 - i/5*110;
                    mPos.z = 0;
                    mItemObjs[i].transform.localPosition = mPos;
                }
                // Starts each icon at scale (2,2,1). ItemAnimation later tweens it down to one, so
                // the icon appears to shrink into place.
                mPos.x = 2;
                mPos.y = 2;
                mPos.z = 1;
                mItemObjs[i].transform.localScale = mPos;
                mItemObjs[i].GetComponent<ItemIcons>().BaseRunestoneInit(p_data.m_puiOtherID[i], false,
                                                                         (uint)p_data.m_piOtherCount[i], true);
            }
            // Resets mNum so that it serves as the reveal cursor from the first icon.
            mNum = 0;
            ItemAnimation();
        }
        else
        {
            GameUITool.EnableButton(btnContinue, btnName, true);
        }
    }

    private void ClearItems()
    {
        if (mItemObjs != null)
        {
            for (int i = 0; i < mItemObjs.Length; i++)
            {
                GameUITool.Destroy(mItemObjs[i]);
                mItemObjs[i] = null;
            }
            mItemObjs = null;
        }
    }

    /// <summary>
    /// Reveals one icon with a sound and a 0.2 second shrink tween, then schedules itself by name
    /// 0.2 seconds later. Once every icon is shown, it enables the continue button.
    /// </summary>
    private void ItemAnimation()
    {
        if (mNum < mItemObjs.Length)
        {
            UI.PlaySound("UpTips");
            mItemObjs[mNum].SetActive(true);
            TweenScale.Begin(mItemObjs[mNum], 0.2f, Vector3.one);
            mNum++;
            Invoke("ItemAnimation", 0.2f);
        }
        else
        {
            GameUITool.EnableButton(btnContinue, btnName, true);
        }
    }

    /// <summary>
    /// Takes the same decision path as RunestoneLotteryItem's click: bag room within ten slots of
    /// capacity, then free draws, then the ingot balance. The panel's OnGetRewardAnswer then
    /// refreshes this panel with the new answer.
    /// </summary>
    public void ContinueLottery()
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
                        Game.NetworkRequest.RequestDrawLottery(LotteryCategory.RUNESTONE_LOTTERY, (ushort) mLotteryType);
                    }
                    else
                    {
                        if (Game.PlayerData.m_i32RMB < Game.PlayerData.m_csServerConfig.m_u16RunestoneDrawOneConsume)
                            UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                        else
                        {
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

    public void Remove()
    {
        // Stops any pending ItemAnimation before ClearItems sets the icon array to null, since a
        // later reveal would index that array.
        CancelInvoke();
        ClearItems();
        mItemPrefab = null;
        if (destroyLotteryPanel != null)
        {
            destroyLotteryPanel();
        }
        else
        {
            GameUITool.Destroy(gameObject);
        }
    }
}
