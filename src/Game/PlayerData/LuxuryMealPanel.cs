/*
 * Offers the current meal gift. On create it fixes the meal type, fills in the title, time range
 * and VIP-gated snack button, and adds one vigor icon. On each show and on every LuxuryMealUpdate
 * event it refreshes the reward text and redoes the layout. FixedUpdate polls the remaining gift
 * time and closes the panel once the gift is no longer available. AdaptHight stacks the text
 * blocks and then grows or shrinks the frame around them, so it must run after the label texts are
 * set.
 */
using UnityEngine;

public class LuxuryMealPanel : GamePanel
{
    public UISprite Back;
    public UILabel Title;
    public UILabel TopNote;
    public UILabel TopDesc;
    public UILabel Reward;
    public UILabel BottomDesc;
    public UILabel BottomNote;
    public UIButton BtnEnjoy;
    public UIButton BtnAddSnack;
    public UIButton BtnClose;
    public UIWidget Container;
    public Transform BtnContainer;
    public Transform ListRoot;

    private RewardPopupPanel mAddSnackPopup;
    /// <summary>
    /// mTopSpan is the gap above the reward line, or above the bottom text when there is no reward.
    /// </summary>
    private int mTopSpan = 16;
    private int mBottomSpan;
    /// <summary>
    /// mIconWidth is both the icon size and the vertical step between icons.
    /// </summary>
    private int mIconWidth = 40;

    /// <summary>
    /// 0 selects the lunch texts and any other value the dinner texts. The same value also indexes
    /// the meal arrays in LuxuryMealData.
    /// </summary>
    private int mMealType;

    private int mLeftTime;

    void FixedUpdate()
    {
        // A negative result from CheckMealGift closes the panel. Otherwise it is the remaining
        // time, shown red below 300 and green from 300 up.
        mLeftTime = Game.PlayerData.CheckMealGift();
        if (mLeftTime < 0)
        {
            CloseClick();
        }
        else
        {
            BottomDesc.text = (mMealType == 0 ?
                Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.luxury_meal_bottom_desc) :
                Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.luxury_meal_bottom_desc1))
                + (mLeftTime < 300 ? "[ff0000]" : "[00ff00]")
                + ConvertString.NormalTimeString(mLeftTime);
        }
    }

    protected override void OnCreatePanel()
    {
        // The update event re-runs OnShowPanel, so the reward text and layout follow server
        // changes while the panel is open.
        RegisterEvent(GameEvent.LuxuryMealUpdate,OnShowPanel);

        mMealType = Game.PlayerData.GetMealType();

        Title.text = mMealType == 0 ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.luxury_lunch) :
                Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.luxury_dinner);
        TopNote.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(
            (DynamicTextType)(mMealType == 0 ? (int)DynamicTextType.luxury_lunch_time_range : (int)DynamicTextType.luxury_dinner_time_range),
            ConvertString.FormatHourMinute((int)dbc.m_Table.GetMealGiftStartTime((uint)mMealType)) + "-" + ConvertString.FormatHourMinute((int)dbc.m_Table.GetMealGiftEndTime((uint)mMealType)));
        TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.luxury_meal_top_desc);

        int needVipLevel = Game.PlayerData.VipPrerogative.GetOpenLevel(VIPPrerogativeDesc.MealAddSnackOpenLevel);

        BottomNote.text = "[00ff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.luxury_meal_bottom_note, needVipLevel.ToString());
        // Players at or above the required VIP level get the snack button, and the enjoy button
        // moves to x = -180 to make room.
        if (Game.PlayerData.m_i32VipLevel >= needVipLevel)
        {
            BtnAddSnack.gameObject.SetActive(true);
            BtnEnjoy.transform.localPosition = new Vector3(-180,BtnEnjoy.transform.localPosition.y,BtnEnjoy.transform.localPosition.z);
        }

        // Only one icon is added, at index 0, for the vigor item.
        SetValueIcon(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "SpriteIcon"),
                     0, dbc.m_Table.GetIconInfoLittleIcon(Game.PlayerData.GetIconInfoIndex(ZM_ITEM_TYPE.VIGOR)));

        UI.PlaySound("Prompt");
    }

    protected override void OnDestroyPanel()
    {
        if (null != mAddSnackPopup)
        {
            GameUITool.Destroy(mAddSnackPopup.gameObject);
            mAddSnackPopup = null;
        }
    }

    protected override void OnShowPanel()
    {
        Reward.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.vigor) + Game.PlayerData.LuxuryMealData.TotalVigor[mMealType].ToString();

        // Calls FixedUpdate directly so the bottom text exists before AdaptHight measures it.
        FixedUpdate();
        AdaptHight();
    }

    private void SetValueIcon(Object itemPrefab, int count, string icon)
    {
        GameObject item = Instantiate(itemPrefab) as GameObject;
        item.transform.parent = ListRoot;
        item.transform.localPosition = new Vector3(0, -count * mIconWidth);
        item.transform.localScale = Vector3.one;
        item.GetComponent<UISprite>().spriteName = icon;
    }

    private void AdaptHight()
    {
        int height = 0;
        Vector3 pos;
        pos.y = 0;
        pos.z = 0;
        // A label no taller than one line (font size plus line spacing) gets a top pivot, so
        // positioning it by y aligns its top edge.
        if (TopDesc.height <= TopDesc.fontSize + TopDesc.spacingY)
        {
            TopDesc.pivot = UIWidget.Pivot.Top;
        }
        pos.x = TopDesc.transform.localPosition.x;
        TopDesc.transform.localPosition = pos;
        height += TopDesc.height;

        if (!string.IsNullOrEmpty(Reward.text))
        {
            height += mTopSpan;
            // Reward is centered in Container: a width of 400 and a label of 200 give x = 100.
            pos.x = (Container.width - Reward.width) / 2;
            pos.y = -height;
            Reward.transform.localPosition = pos;
            height += Reward.height;
            if (ListRoot.childCount > 0)
            {
                // The icon root sits 30 units left of where the reward starts (10 plus half the
                // icon width). It is lowered to center the 40-unit icon on the text line, so a
                // font size of 20 lowers it by 10.
                pos.x -= (10 + mIconWidth / 2);
                pos.y -= ((mIconWidth - Reward.fontSize) / 2);
                ListRoot.localPosition = pos;
            }
        }

        if (!string.IsNullOrEmpty(BottomDesc.text))
        {
            if (BottomDesc.height <= BottomDesc.fontSize + BottomDesc.spacingY)
            {
                BottomDesc.pivot = UIWidget.Pivot.Top;
            }
            // The gap before the bottom text is mTopSpan when there is no reward and mBottomSpan
            // when there is one.
            height += (string.IsNullOrEmpty(Reward.text) ? mTopSpan : mBottomSpan);

            pos = BottomDesc.transform.localPosition;
            pos.y = -height;
            BottomDesc.transform.localPosition = pos;
            height += BottomDesc.height;
        }

        // difVal is half the height change, using integer division. Shorter content moves
        // Container down by that half.
        int difVal = (height - Container.height) / 2;
        Container.height = height;
        if (difVal < 0)
        {
            pos = Container.transform.localPosition;
            pos.y += difVal;
            Container.transform.localPosition = pos;
        }
        else if (difVal > 0)
        {
            // Taller content grows Back by the full difference and moves the title, close button
            // and Container up by half, while the buttons move down by half. For example, 200
            // against 160 gives difVal 20 and Back grows by 40.
            Back.height += (difVal * 2);

            pos = Title.transform.parent.localPosition;
            pos.y += difVal;
            Title.transform.parent.localPosition = pos;

            pos = BtnClose.transform.localPosition;
            pos.y += difVal;
            BtnClose.transform.localPosition = pos;

            pos = Container.transform.localPosition;
            pos.y += difVal;
            Container.transform.localPosition = pos;

            pos = BtnContainer.localPosition;
            pos.y -= difVal;
            BtnContainer.localPosition = pos;
        }
    }
	
	public void EnjoyMealClick()
    {
        // Requests the meal reward and closes at once, without waiting for the answer.
        Game.NetworkRequest.RequestGetReward(ZM_GET_REWARD_COMMAND.DAILY_MEAL, mMealType);
		CloseClick();
    }
	
	public void AddSnackClick()
    {
       // Opens the snack popup only while AddedTimes for this meal is below MaxAddTimes. Otherwise
       // it shows the limit warning.
       if (Game.PlayerData.LuxuryMealData.AddedTimes[mMealType] < Game.PlayerData.LuxuryMealData.MaxAddTimes[mMealType])
        {
            UI.PromptUI.ShowPopup(RewardPopupType.LuxuryMealAddSnack, mMealType);
        }
        else
        {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.add_meal_out_limit));
        }
    }
	
	public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
}
