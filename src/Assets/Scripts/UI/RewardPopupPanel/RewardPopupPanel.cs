/*
 * Builds a modal reward or prompt popup and sizes it to fit its content. It shows a title, top and
 * bottom descriptions, a column of value lines with small icons under ListRoot, a grid of item
 * icons under ListRoot1, and up to three buttons. The two Init overloads and RewardInit fill the
 * labels according to the popup type, spawn the icons, and store the button actions in
 * mBtn1Callback, mBtn2Callback and mCloseCallback. Each of them then calls AdaptHight, which must
 * come last because it reads the label texts, label sizes and icon child counts. Each click
 * handler runs its stored action at most once and then destroys the whole popup through Remove, so
 * an instance serves a single showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardPopupPanel : MonoBehaviour
{
	public UISprite Back;
	public UILabel Title;
	public UILabel TopNote; 
	public UILabel TopDesc;
	public UILabel Reward;
	public UILabel BottomDesc;
	public UILabel BottomNote;
	public UILabel Btn1Name;
	public UILabel Btn2Name;
	public UIButton Button1;
	public UIButton Button2;
	public UIButton BtnClose;
	public UIWidget Container;
	public Transform BtnContainer;
	public Transform ListRoot;
	public Transform ListRoot1;
	/// <summary>
	/// Tweens played only by the PlayTweenScale coroutine.
	/// </summary>
	public TweenScale TweenScale1;
	public TweenScale TweenScale2;
	/// <summary>
	/// Upper limit, in pixels, on how far AdaptHight grows the frame on each side. Once this limit
	/// is hit, the extra content is reached by drag scrolling instead.
	/// </summary>
	public int MaxOffset = 100;
	/// <summary>
	/// Gap in pixels placed before the Reward block and after the item grid. It is also used before
	/// BottomDesc when Reward has no text.
	/// </summary>
	public int TopSpan = 16;
	/// <summary>
	/// Vertical step between stacked value icons. AdaptHight also uses it to set the icon column's
	/// horizontal and vertical offset from the Reward label.
	/// </summary>
	public int IconWidth = 40;
	/// <summary>
	/// Gap placed before BottomDesc when Reward has text.
	/// </summary>
	public int BottomSpan;

	/// <summary>
	/// Actions chosen by the Init methods. The click handlers run each one once and then null it.
	/// </summary>
	private Callback mBtn1Callback;
	private Callback mBtn2Callback;
	private Callback mCloseCallback;

	/// <summary>
	/// Fills the popup for types that need no payload. A type not listed here leaves the labels as
	/// the prefab set them, but the popup is still sized and the sound still plays.
	/// </summary>
	public void Init(RewardPopupType popupType)
	{
		switch(popupType)
		{
		case RewardPopupType.VigorOverflowGetback:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_22);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_23);
			// Appends the day count straight after the localized vigor text, with no separator.
			Reward.text =  Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.vigor) + Game.PlayerData.VigorOverflowGetbackInfo.m_u16DaysNoLogin.ToString();
			// Places a single vigor icon at slot 0, next to the first Reward line.
			SetValueIcon(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "SpriteIcon"), 0, dbc.m_Table.GetIconInfoLittleIcon(Game.PlayerData.GetIconInfoIndex(ZM_ITEM_TYPE.VIGOR)));
			// The cost is captured by the closure and compared with the balance only at click
			// time, so a balance change while the popup is open is respected.
			int requirRmb = Game.PlayerData.VigorOverflowGetbackInfo.GetBackRequirRmb();
			BottomDesc.text =  Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_25, requirRmb.ToString());
			BtnClose.gameObject.SetActive(true);
			Btn2Name.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_26);
			Button2.gameObject.SetActive(true);
			// Moves Button1 to x = -180, keeping its Y and Z, so that it sits beside the newly
			// shown Button2.
			Button1.transform.localPosition = new Vector3(-180, Button1.transform.localPosition.y, Button1.transform.localPosition.z);
			// If the cost exceeds the current balance, the ingot-lack popup is shown and no
			// request is sent. The last argument here is 0, while Button2 sends 1 for the same
			// command.
			mBtn1Callback = delegate {
				if(requirRmb > Game.PlayerData.m_i32RMB)
				{
					UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
				}
				else
				{
					Game.NetworkRequest.RequestGetReward(ZM_GET_REWARD_COMMAND.VigorOverflowGetback, 0);
				}
			};
			mBtn2Callback = delegate() {
				// Clears the get-reward flag locally before asking the server with argument 1.
				Game.PlayerData.VigorOverflowGetbackInfo.m_bGetReward = false;
				Game.NetworkRequest.RequestGetReward(ZM_GET_REWARD_COMMAND.VigorOverflowGetback, 1);
			};
			break;
		case RewardPopupType.GuildMedalLack:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Guild_Medal_Lack_Title);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Guild_Medal_Lack_Top_Desc);
			Btn1Name.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Btn1_Name3);
			BtnClose.gameObject.SetActive(true);
			mBtn1Callback = delegate {
				// The table returns -1 or the main-task progress the feature needs. Either a -1 or
				// insufficient progress shows the not-open tip and stops.
				int index1 = dbc.m_CityTabel.GetFunctionQuestProgress((int)ZM_MENU_STATE.BUILD_CARAVAN);
				if(index1 == -1 || Game.PlayerData.m_i32MainTaskProgress < index1)
				{
					PublicTipPanel.ShowTipsInfo(Game.CSStart.GetTipsInfo(ZM_TIPS_INFO.ZMT_GNKF_husongshangdui));
					return;
				}
				// Caravan data, the scene record point and the caravan detail are cleared, and the
				// battle type is set, before the caravan level starts loading.
				Game.PlayerData.ClearCaravanInfos();
				Game.PlayerData.SceneRecordPoint = null;
				Game.PlayerData.m_kCaravanOperateAnswer.m_kCaravanDetail = null;
				Game.Battle.type = ZM_FIGHT_DATA_TYPE.CARAVAN_PORTAL;
				GlobalScene.StartLoad(Game.PlayerData.m_csServerConfig.m_szCaravanLevelName);
			};
			break;
		case RewardPopupType.DemonBefall:
			Title.text = "魔神降临";
			// A demon god type of 0 selects the goddess name table; any other value selects the
			// god table. Both are keyed by the level progress.
			cs_god_level_base godLevelBase = Game.PlayerData.m_GodLevelPanel.GetSelfGodLevelBase();
			TopDesc.text = "触发了" + "[ffff00]" + (godLevelBase.m_u16DemonGodType == 0 ? dbc.m_Table.GetLevelGoddessName((uint)godLevelBase.m_i32LevelProgress) : dbc.m_Table.GetLevelGodName((uint)godLevelBase.m_i32LevelProgress))+ "[-]" +"是否前往挑战？";
			BtnClose.gameObject.SetActive(true);
			mBtn1Callback = delegate {
				UI.PromptUI.DemonBefall();
			};
			// Closing resets the demon flag. Pressing Button1 does not reset it. In the shown code
			// this is the only case that sets mCloseCallback.
			mCloseCallback = delegate {
				Game.PlayerData.State.IsDemonBefall = false;
			};
			break;
		case RewardPopupType.MountAdvancePillLack:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.mount_advance_pill_lack);
			TopNote.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_5);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.mount_advance_pill_lack_go_demon_tips);
			BtnClose.gameObject.SetActive(true);
			mBtn1Callback = delegate {
				// Same gate as the caravan case: a -1 or lower main-task progress shows a tip
				// instead of loading the arena level.
				int index = dbc.m_CityTabel.GetFunctionQuestProgress((int)ZM_MENU_STATE.PK_ARENA);
				if(index == -1 || Game.PlayerData.m_i32MainTaskProgress < index)
				{
					PublicTipPanel.ShowTipsInfo(Game.CSStart.GetTipsInfo(ZM_TIPS_INFO.ZMT_GNKF_jingjichang));
					return;
				}
				Game.Battle.type = ZM_FIGHT_DATA_TYPE.ARENA_PORTAL;
				GlobalScene.StartLoad("level_PK");
			};
			break;
		}
		AdaptHight();
		UI.PlaySound("Prompt");
	}
	
	/// <summary>
	/// Fills the popup for types that carry a payload in obj. The payload's runtime type depends on
	/// popupType: a fashion object, an item, an int, a string, or an ArrayList of boxed values. The
	/// unboxing casts below need the exact boxed type, so a boxed long where an int is expected
	/// throws InvalidCastException.
	/// </summary>
	public void Init(RewardPopupType popupType, object obj)
	{
		switch(popupType)
		{
		case RewardPopupType.FashionEssenceLack:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_29);
			cs_package_fashion_base fashionData = obj as cs_package_fashion_base;
			// Picks text 30 only when the level is below 35 and the state is -3, otherwise text
			// 31. The variable is reused below for the count label.
			string essenceColor = fashionData.m_i32Level < 35 && fashionData.m_iState == -3 ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_30) : Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_31);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_32, essenceColor + ConvertString.GetFashionQuality((int)fashionData.m_i32Level) + dbc.m_Table.GetFashionName(fashionData.m_u32ID));
			// An essence index of -1 or less means no essence icon is shown. Otherwise the item ID
			// is the configured base essence ID plus the index; for example, base 5000 and index 2
			// give 5002. The stack label shows owned count/needed count.
			if(fashionData.m_i32EssenceIndex > -1)
			{
				essenceColor = "[00ff00]" + Game.PlayerData.m_FashionData.m_pEssenceNum[fashionData.m_i32EssenceIndex] + "/" + fashionData.m_i32FashionEssence;
				CreateItemIcon(1, 0, csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons"), Game.PlayerData.m_csServerConfig.m_u32FashionEssenceId + (uint)fashionData.m_i32EssenceIndex,
			               -1, 0, essenceColor, 0);
			}
			BottomDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_33);
			BtnClose.gameObject.SetActive(true);
			Btn1Name.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_34);
			mBtn1Callback = delegate {
				// The panel opens when no table row is found. It is blocked only when a row exists
				// and the main-task progress is below OpenTaskProgress, in which case the row's
				// own message is shown, or a generic one if that is empty.
				CitySheetFormTab data = dbc.m_uiTable.GetSheetFormTab("adventure", "adventure_area_search");
				if(data != null && Game.PlayerData.m_i32MainTaskProgress < data.OpenTaskProgress)
				{
					UI.PromptUI.ShowWarning(string.IsNullOrEmpty(data.MessageWhenNotOpen) ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.no_open_1) : data.MessageWhenNotOpen);
					return;
				}				
				GameUI.OpenPanel("adventure_area_search");
			};
			break;
		case RewardPopupType.StarMaterialLack:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Star_Material_Lack_Title);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Star_Material_Lack_Top_Desc);
			cs_item_data itemData = obj as cs_item_data;
			// The count label is built as current/max. With rowCount 1 and index 0, the icon lands
			// at x = 0, centred.
			CreateItemIcon(1, 0, csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons"), itemData.m_u32ID,	-1, 0, "[ff0000]" + itemData.m_i32Count + "/" + itemData.m_i32MaxCount, 0);
			BtnClose.gameObject.SetActive(true);
			Btn1Name.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Btn1_Name);
			mBtn1Callback = delegate {
				GameUI.OpenPanel<cs_item_data, ZM_PACKAGE_TYPE, int, int>("equip_detail", itemData, ZM_PACKAGE_TYPE.END, -1, -1);
			};
			break;
		case RewardPopupType.StarLevelLack:
			// The payload is [equip slot index, required star level], both boxed ints.
			System.Collections.ArrayList paramList = obj as System.Collections.ArrayList;
			int equipIndex = (int)paramList[0];
			int starLevel = (int)paramList[1];
			cs_item_data equip = Game.PlayerData.m_MainChar.m_pEquip[equipIndex];
			Title.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Star_Level_Lack_Title, GameUITool.GetEquipTypeName((int)equip.m_u32EquipType));
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Star_Level_Lack_Top_Desc, GameUITool.GetEquipTypeName((int)equip.m_u32EquipType), starLevel.ToString());
			BtnClose.gameObject.SetActive(true);
			Btn1Name.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Btn1_Name4);
			mBtn1Callback = delegate {
				CitySheetFormTab data = dbc.m_uiTable.GetSheetFormTab("equip", "equip_evolve");
				if(data != null && Game.PlayerData.m_i32MainTaskProgress < data.OpenTaskProgress)
				{
					UI.PromptUI.ShowWarning(string.IsNullOrEmpty(data.MessageWhenNotOpen) ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.no_open_1) : data.MessageWhenNotOpen);
					return;
				}					
				GameUI.OpenPanel<ZM_PACKAGE_TYPE, int>("equip_evolve_detail", ZM_PACKAGE_TYPE.CHAR_EQUIP, equipIndex);
			};
			break;
		// The payload is [type, chapter ID, barrier ID]. Type 0 only sets the text and leaves
		// Button1 with no action, so it just closes the popup. Any type other than 0 or 1 leaves
		// TopDesc unset.
		case RewardPopupType.InstanceTimesLack:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.carbon_copy_challenge);
			System.Collections.ArrayList param = obj as System.Collections.ArrayList;
			int type = (int)param[0];
			int chapterID = (int)param[1];
			int barrierID = (int)param[2];
			switch(type)
			{
			case 0:
				TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.carbon_copy_challenge_useoff_tips);
				break;
			case 1:
				int needVipLevel = Game.PlayerData.VipPrerogative.GetOpenLevel(VIPPrerogativeDesc.ResetEliteInstanceOpenLevel);
				// Below the VIP level that unlocks elite resets, the popup offers recharge instead
				// of a reset.
				if(Game.PlayerData.m_i32VipLevel < needVipLevel)
				{
					TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.carbon_copy_challenge_useoff_tips);
					BottomDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Reset_Elite_Instance_Bottom_Desc, needVipLevel.ToString());
					Btn1Name.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_goto_recharge);
					BtnClose.gameObject.SetActive(true);
					mBtn1Callback = delegate {
						GameUI.OpenPanel("recharge");
					};
				}
				else
				{
					cs_level_panel barrierData = Game.PlayerData.GetLevelElitePanel((uint)chapterID, barrierID);
					// Shows the next challenge number, which is the current instance index plus
					// one.
					string chanllengeTimes = "[ffff00]" + (Game.PlayerData.InstanceLevelIndex(1, chapterID, barrierID) + 1) + "[-]";
					TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.carbon_copy_challenge_useoff_tip1, 
					                                                                        "[ffff00]" + barrierData.m_i32ResetCost + "[-]", 
					                                                                        chanllengeTimes,
					                                                                        "[00ff00]" + barrierData.m_szName + "[-]");
					BtnClose.gameObject.SetActive(true);
					mBtn1Callback = delegate {
						// The reset cost is checked against the balance when the button is
						// clicked, not when the popup is built.
						if(barrierData.m_i32ResetCost > Game.PlayerData.m_i32RMB)
						{
							UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
						}
						else
						{
							Game.NetworkRequest.RequestResetEliteInstance(chapterID, barrierID);
						}
					};
				}
				break;
			}
			break;
		case RewardPopupType.ResetPartyInstance:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Reset_Party_Instance_Title);
			// The payload is the boxed party barrier ID. It also indexes the reset-cost array, so
			// it must be within that array's bounds.
			int partyBarrierID = (int)obj;
			int rmbCost = Game.PlayerData.m_TeamCampaignInfo.m_pi32ResetCosts[partyBarrierID];
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Reset_Party_Instance_Top_Desc, "[ffff00]" + rmbCost + "[-]", 
			                                                                        "[00ff00]" + dbc.m_Table.GetLevelPartyInstanceName((uint)partyBarrierID) + "[-]");
			BtnClose.gameObject.SetActive(true);
			mBtn1Callback = delegate {
				if(rmbCost > Game.PlayerData.m_i32RMB)
				{
					UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
				}
				else
				{
					Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.RESET_TEAM_LEVEL, partyBarrierID);
				}
			};
			break;
		case RewardPopupType.LuxuryMealAddSnack:
			// A meal type of 0 picks the first title and any other value picks the second. The
			// same value indexes all four per-meal arrays used below.
			int mealType = (int)obj;
			Title.text = mealType == 0 ? Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Luxury_Meal_Add_Snack_Title) :
			                             Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Luxury_Meal_Add_Snack_Title1);
			int addRmbCost = Game.PlayerData.LuxuryMealData.CurAddCost[mealType];
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Luxury_Meal_Add_Snack_Top_Desc,
			                                                                        "[ffff00]" + addRmbCost + "[-]");
			Reward.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.vigor) + Game.PlayerData.LuxuryMealData.NextAddVigor[mealType].ToString();
			SetValueIcon(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "SpriteIcon"), 0, dbc.m_Table.GetIconInfoLittleIcon(Game.PlayerData.GetIconInfoIndex(ZM_ITEM_TYPE.VIGOR)));
			BtnClose.gameObject.SetActive(true);
			Btn1Name.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Btn1_Name5);
			mBtn1Callback = delegate {
				// The add-times limit is checked before the balance. At the limit, the limit
				// warning appears even if the player also lacks ingots.
				if(Game.PlayerData.LuxuryMealData.AddedTimes[mealType] >= Game.PlayerData.LuxuryMealData.MaxAddTimes[mealType])
				{
					UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.add_meal_out_limit));
					return;
				}
				else if(Game.PlayerData.m_i32RMB < addRmbCost)
				{
					UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
					return;
				}
				Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.DAILY_MEAL_ADD, mealType);
			};
			break;
		case RewardPopupType.AddFightComrade:
			string comradeName = obj as string;
			Title.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Add_Fight_Comrade_Title);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Add_Fight_Comrade_Top_Desc, comradeName);
			Btn1Name.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatPrivateChannelPanel_add_friend);
			Btn2Name.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatPrivateChannelPanel_look_info);
			BtnClose.gameObject.SetActive(true);
			Button2.gameObject.SetActive(true);
			Button1.transform.localPosition = new Vector3(-180, Button1.transform.localPosition.y, Button1.transform.localPosition.z);
			// Checks run in order: already a friend, then friend list full (count at or above
			// max), then the add request by name.
			mBtn1Callback = delegate {
				if(Game.PlayerData.GetFriendPanel().FriendIndex(comradeName) > -1)
				{					
					UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.is_friend));
				}
				else if(Game.PlayerData.GetFriendPanel().m_i32Num >= Game.PlayerData.GetFriendPanel().m_i32Max)
				{
					UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.friend_count_limit));
				}
				else
				{
					Game.NetworkRequest.RequestAddFriendByName(comradeName);
				}
			};
			mBtn2Callback = delegate {
				Game.NetworkRequest.RequestPlayerDetailInfo(comradeName);
			};
			break;
		case RewardPopupType.EmailNotice:
			// The payload is [bool isSystem, uint email ID]. System emails show only the title and
			// message. Reward emails also list their attachments.
			System.Collections.ArrayList list = obj as System.Collections.ArrayList;
			bool isSystem = (bool)list[0];
			uint emailId = (uint)list[1];
			
			cs_packet_email email = isSystem ? Game.PlayerData.mEmailListSystem.GetEmailById(emailId) : Game.PlayerData.mEmailListReward.GetEmailById(emailId);
			Title.text = email.mTitle;
			TopDesc.text = email.mMessage;
			if(!isSystem)
			{
				List<uint> itemIdList = new List<uint>();
				List<int> itemNumList = new List<int>();
				List<int> starLevelList = new List<int>();
				List<uint> iconInfoIdList = new List<uint>();
				List<int> iconInfoNumList = new List<int>();
				// Splits the attachments into value lines (IconInfo type) and item icons, keeping
				// each item's star level aligned with its item.
				SplitItems(email.m_pu32ItemId, email.m_pi32ItemNum, email.m_pi32ItemStar, itemIdList, itemNumList, starLevelList, iconInfoIdList, iconInfoNumList);
				SetRewardValues(iconInfoIdList.ToArray(), iconInfoNumList.ToArray());
				SetRewardItems(itemIdList.ToArray(), itemNumList.ToArray(), starLevelList.ToArray());
			}
			break;
		}
		AdaptHight();
		UI.PlaySound("Prompt");
	}
	
	/// <summary>
	/// Shows the outcome of the last reward answer stored in player data. The switch sets only the
	/// texts; the values and items are always taken from that answer, whatever the type.
	/// </summary>
	public void RewardInit(RewardPopupType popupType)
	{
		cs_get_reward_answer rewardAnswer = Game.PlayerData.m_GetRewardAnswer;
		switch(popupType)
		{
		case RewardPopupType.RedeemCodeReward:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.get_reward_redeem_code);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.get_reward_redeem_code_title);
			break;
		case RewardPopupType.ReturnLoginReward:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.get_reward_compensate_return_login);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.get_reward_compensate_return_login_tips, Game.PlayerData.m_kReturnLoginReward.m_u16DaysNoLogin.ToString());
			break;
		case RewardPopupType.LotteryReward:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.get_reward_lottery);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.get_reward_lottery_tips);
			break;
		case RewardPopupType.MonthCardReward:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.month_card_reward);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.month_card_reward_tips);
			break;
		case RewardPopupType.TopUpCompensateReward:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.testing_recharge_compensate);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.testing_recharge_compensate_tips);
			break;
		case RewardPopupType.DemonGodReward:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_1);
			// One text is used when the stored finder name equals this player's role name, and the
			// other text otherwise.
			TopDesc.text = BattleDataInfo.evilown.m_szFinder == Game.PlayerData.m_szRoleName ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_2) :
				Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_3);
			break;
		case RewardPopupType.ArenaRankReward:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_4);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_5);
			// Stays null when both bonuses are zero, so BottomDesc is left empty and AdaptHight
			// skips it. For example, money 100 and arena coin 0 give prefix + coin name + ":100".
			// When both are above zero, the prefix appears once and " arena coin name:n" is
			// appended.
			string vipBonus = null;
			if(rewardAnswer.m_i32QQVIPMoney > 0)
			{
				vipBonus = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_27) + dbc.m_Table.GetIconInfoName(Game.PlayerData.GetIconInfoIndex(ZM_ITEM_TYPE.COIN)) + ":" + rewardAnswer.m_i32QQVIPMoney;
			}
			if(rewardAnswer.m_i32QQVIPArenaCoin > 0)
			{
				vipBonus = (string.IsNullOrEmpty(vipBonus) ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_27) : vipBonus) + " " + dbc.m_Table.GetIconInfoName(Game.PlayerData.GetIconInfoIndex(ZM_ITEM_TYPE.ArenaCoin)) + ":" + rewardAnswer.m_i32QQVIPArenaCoin;
			}
			BottomDesc.text = vipBonus;
			break;
		case RewardPopupType.ArenaScoreReward:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_6);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_7, rewardAnswer.m_i32Value.ToString());
			break;
		case RewardPopupType.GuildFightReward:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_8);
			// The parity of the rank picks the description. When a next-fight value exists, an
			// even rank gets bottom text 12, an odd rank other than 1 gets text 28, and rank 1
			// gets no bottom text. For example, rank 3 is odd and not 1, so it gets text 28.
			string desc = rewardAnswer.m_i32GuildFightRank % 2 == 0 ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_9) : 
				Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_10);
			if(rewardAnswer.m_i32NextGuildFightVie > 0)
			{
				desc += Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_11, rewardAnswer.m_i32GuildFightRank.ToString());
				if(rewardAnswer.m_i32GuildFightRank % 2 == 0)
				{
					BottomDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_12, rewardAnswer.m_i32NextGuildFightVie.ToString());
				}
				else if(rewardAnswer.m_i32GuildFightRank != 1)
				{
					BottomDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_28, rewardAnswer.m_i32NextGuildFightVie.ToString());
				}
			}
			TopDesc.text = desc;
			break;
		case RewardPopupType.GuildFightScoreReward:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_13);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_14);
			break;
		case RewardPopupType.EscortCaravanReward:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_15);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_16);
			if(rewardAnswer.m_i32QQVIPMoney > 0)
			{
				BottomDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.RewardPopupPanel_27) + dbc.m_Table.GetIconInfoName(Game.PlayerData.GetIconInfoIndex(ZM_ITEM_TYPE.COIN)) + ":" + rewardAnswer.m_i32QQVIPMoney;
			}
			break;
		case RewardPopupType.AssistCaravanReward:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Assist_Caravan_Reward_Title);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Assist_Caravan_Reward_Top_Desc);
			break;
		case RewardPopupType.GuildGiftReward:
			Title.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Guild_Gift_Reward_Title);
			TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Guild_Gift_Reward_Top_Desc);
			break;
		}
		// Value lines are set first, then item icons, so AdaptHight sees both children counts.
		SetRewardValues(rewardAnswer.m_puiIconInfoID, rewardAnswer.m_piIconInfoCount);
		SetRewardItems(rewardAnswer);
		AdaptHight();
		UI.PlaySound("Prompt");
		// The pending level-up panel is shown only after this popup is fully built.
		if(Game.PlayerData.State.IsLevelUpWaiting)
		{
			UI.PromptUI.ShowLevelUpPanel();
		}
	}
	
	/// <summary>
	/// Waits the given number of seconds, then plays both scale tweens forward. It must be started
	/// with StartCoroutine.
	/// </summary>
	IEnumerator PlayTweenScale(float delay)
	{
		yield return new WaitForSeconds(delay);
		TweenScale1.PlayForward();
		TweenScale2.PlayForward();
	}

	/// <summary>
	/// Builds one "name:count" line per ID, joined by newlines, with a matching icon stacked at the
	/// same index. The counts array must be at least as long as the IDs array. Null or empty IDs
	/// return early and leave Reward's text unchanged.
	/// </summary>
	void SetRewardValues(uint[] iconInfoIds, int[] iconInfoCounts)
	{
		if(iconInfoIds == null || iconInfoIds.Length < 1) return;
		string rewardValue = string.Empty;
		Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "SpriteIcon");
		for(int i = 0, count = iconInfoIds.Length; i < count; i++)
		{
			rewardValue += (i == 0 ? string.Empty : "\n") + dbc.m_Table.GetIconInfoName(iconInfoIds[i]) + ":[ffff00]" + iconInfoCounts[i] + "[-]";
			SetValueIcon(prefab, i, dbc.m_Table.GetIconInfoLittleIcon(iconInfoIds[i]));
		}
		Reward.text = rewardValue;
	}

	void SetRewardItems(cs_get_reward_answer rewardAnswer)
	{
		// Equips come first, then other items, in one index sequence. Both arrays are read for
		// Length, so neither may be null.
		int itemCnt = rewardAnswer.m_puiEquipID.Length + rewardAnswer.m_puiOtherID.Length;
		if(itemCnt < 1) return;
		UnityEngine.Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
		// The row width used for centring is capped at 5, matching the five-per-row grid in
		// CreateItemIcon.
		int rowCount = itemCnt > 4 ? 5 : itemCnt;
		for(int i = 0; i < itemCnt; i++)
		{
			// An index past the equips maps into the other arrays at i minus the equip count. For
			// example, with 2 equips and 3 others, i = 3 reads others[1]. Equips pass their
			// inventory index and a count of 1.
			if(i < rewardAnswer.m_puiEquipID.Length)
				CreateItemIcon(rowCount, i, prefab, rewardAnswer.m_puiEquipID[i], rewardAnswer.m_piEquipIndex[i], 1, null, 0);
			else
				CreateItemIcon(rowCount, i, prefab, rewardAnswer.m_puiOtherID[i - rewardAnswer.m_puiEquipID.Length], -1, (uint)rewardAnswer.m_piOtherCount[i - rewardAnswer.m_puiEquipID.Length], null, 0);
		}
	}

	/// <summary>
	/// Partitions IDs by item type. IconInfo items go to the value lists and all others go to the
	/// item lists. Null, empty or length-mismatched IDs and counts add nothing. A non-null
	/// starLevels is read at every non-IconInfo position, so it must be at least as long as
	/// itemIDs.
	/// </summary>
	void SplitItems(uint[] itemIDs, int[] itemCounts, int[] starLevels, List<uint> itemIdList, List<int> itemNumList, List<int> starLevelList, 
	                List<uint> iconInfoIdList, List<int> iconInfoNumList)
	{
		if(itemIDs == null || itemCounts == null || itemIDs.Length < 1 || itemIDs.Length != itemCounts.Length) return;
		for(int i = 0, count = itemIDs.Length; i < count; i++)
		{
			ZM_ITEM_TYPE itemType = Game.PlayerData.GetItemType(itemIDs[i]);
			switch(itemType)
			{
			case ZM_ITEM_TYPE.IconInfo:
				iconInfoIdList.Add(itemIDs[i]);
				iconInfoNumList.Add(itemCounts[i]);
				continue;
			default:
				itemIdList.Add(itemIDs[i]);
				itemNumList.Add(itemCounts[i]);
				if(starLevels != null) starLevelList.Add(starLevels[i]);
				continue;
			}
		}
	}
	
	/// <summary>
	/// Item icons built from plain arrays. A missing or short star-level array yields star level 0
	/// for the uncovered entries.
	/// </summary>
	void SetRewardItems(uint[] itemIDs, int[] itemCounts, int[] starLevels)
	{
		if(itemIDs == null || itemCounts == null || itemIDs.Length < 1 || itemIDs.Length != itemCounts.Length) return;
		UnityEngine.Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
		int rowCount = itemIDs.Length > 4 ? 5 : itemIDs.Length;
		for(int i = 0, count = itemIDs.Length; i < count; i++)
		{
			CreateItemIcon(rowCount, i, prefab, itemIDs[i], -1, (uint)itemCounts[i], null, starLevels == null || i >= starLevels.Length ? 0 : starLevels[i]);
		}
	}

	/// <summary>
	/// Spawns one item icon in a grid of five per row, 110 px apart horizontally and 120 px apart
	/// vertically. The first row is centred using rowCount; for example, rowCount 3 gives x = -110,
	/// 0, 110. With rowCount 5, index 7 lands at x = 0, y = -120.
	/// </summary>
	void CreateItemIcon(int rowCount, int index, UnityEngine.Object itemPrefab, uint itemID, int itemIndex, uint itemNum, string itemCount, int starLevel)
	{
		GameObject icon = Instantiate(itemPrefab) as GameObject;
		// Puts the icon on the popup's layer so that the same UI camera renders it.
		NGUITools.SetLayer(icon, gameObject.layer);
		icon.transform.parent = ListRoot1;
		icon.transform.localPosition = new Vector3(-110 * (rowCount - 1) * 0.5f + 110 * (index % 5), -(index / 5) * 120);
		icon.transform.localScale = Vector3.one;
		ItemIcons iconCS = icon.GetComponent<ItemIcons>();
		// A non-null itemCount replaces the stack label. Most callers pass null.
		iconCS.StackCount.text = itemCount;
		ZM_ITEM_TYPE itemType = Game.PlayerData.GetItemType(itemID);
		switch(itemType)
		{
		case ZM_ITEM_TYPE.EQUIP:
			// An index of 0 or above uses the existing inventory item, which keeps its own stats.
			// Otherwise the base definition is built from the ID and star level.
			if(itemIndex > -1)
				iconCS.ItemInit(Game.PlayerData.m_pItem[itemIndex], false, itemNum, null, null, null, true);
			else
				iconCS.BaseItemInit(itemID, false, itemNum, starLevel, null, null, true);
			break;
		case ZM_ITEM_TYPE.MaterialFrag:
			iconCS.MaterialFragInit(itemID, false, true, itemNum, null, true);
			break;
		case ZM_ITEM_TYPE.FASHION_ESSENCE:
			iconCS.FashionEssenceInit(itemID, false, true, itemNum, true);
			break;
		case ZM_ITEM_TYPE.RUNESTONE:
			iconCS.BaseRunestoneInit(itemID, false, itemNum, true);
			break;
		case ZM_ITEM_TYPE.EquipMaterial:
			iconCS.EquipMaterialInit(itemID, false, true, itemNum, null, true);
			break;
		case ZM_ITEM_TYPE.ITEM:
			iconCS.MountAdvancePillInit(itemID, false, true, itemNum, true);
			break;
		case ZM_ITEM_TYPE.IconInfo:
			iconCS.IconInfoInit(itemID, false, true, itemNum, true);
			break;
		case ZM_ITEM_TYPE.SoulItem:
			iconCS.BaseSoulItemInit(itemID, false, itemNum, true);
			break;
		// An unhandled type is only logged, and the spawned icon is left uninitialized.
		default:
			Debuger.Log("itemType = ZM_ITEM_TYPE." + itemType + ", itemID = " + itemID);
			break;
		}
	}
	
	/// <summary>
	/// Spawns one sprite under ListRoot at y = -index * IconWidth; for example, IconWidth 40 and
	/// index 2 give y = -80. The prefab must carry a UISprite.
	/// </summary>
	void SetValueIcon(Object itemPrefab, int index, string icon)
	{		
		GameObject o = Instantiate(itemPrefab) as GameObject;
		o.transform.parent = ListRoot;
		o.transform.localPosition = new Vector3(0, -index * IconWidth);
		o.transform.localScale = Vector3.one;
		o.GetComponent<UISprite>().spriteName = icon;
	}
	
	/// <summary>
	/// Stacks the blocks top to bottom: TopDesc, Reward with its icon column, the item grid, then
	/// BottomDesc. It accumulates their height, resizes Container to that total, and shifts the
	/// frame to match.
	/// </summary>
	void AdaptHight()
	{
		int height = 0;
		Vector3 temp = Vector3.zero;
		if(!string.IsNullOrEmpty(TopDesc.text))
		{
			// A label taller than one line that also fills its width gets a top-left pivot at x =
			// 0. Otherwise it is centred with a top pivot, and its x cancels the container's own x
			// offset.
			if(TopDesc.height > (TopDesc.fontSize + TopDesc.spacingY) && TopDesc.printedSize.x >= TopDesc.width)
			{
				TopDesc.pivot = UIWidget.Pivot.TopLeft;
				temp.x = 0;
			}
			else
			{
				TopDesc.pivot = UIWidget.Pivot.Top;
				temp.x = -Container.transform.localPosition.x;
			}
			TopDesc.transform.localPosition = temp;
			height += TopDesc.height;
		}
		if(!string.IsNullOrEmpty(Reward.text))
		{
			height += TopSpan;
			// Centres Reward inside Container using integer division.
			temp.x = (Container.width - Reward.width) / 2;
			temp.y = -height;
			Reward.transform.localPosition = temp;
			height += Reward.height;
			if(ListRoot.childCount > 0)
			{
				// Puts the icon column 10 px plus half an icon left of the text, and lowers it by
				// half the gap between icon size and font size. For example, IconWidth 40 and font
				// size 20 give a shift of -30 in x and -10 in y.
				temp.x -= 10 + IconWidth / 2;
				temp.y -= (IconWidth - Reward.fontSize) / 2;
				ListRoot.localPosition = temp;
			}
		}
		if(ListRoot1.childCount > 0)
		{
			// Adds 60 before the grid and positions ListRoot1 at the resulting depth.
			height += 60;
			temp = ListRoot1.localPosition;
			temp.y = -height;
			ListRoot1.localPosition = temp;
			// Adds full 120 px rows, minus the 60 already added, plus TopSpan. For example, 7
			// icons make 2 rows, giving 240 - 60 + 16 = 196 with the default TopSpan.
			height += (Mathf.CeilToInt(ListRoot1.childCount / 5.0f) * 120 - 60 + TopSpan);
		}
		if(!string.IsNullOrEmpty(BottomDesc.text))
		{
			// The gap above BottomDesc depends on whether Reward has text.
			height += string.IsNullOrEmpty(Reward.text) ? TopSpan : BottomSpan;
			if(BottomDesc.height > (BottomDesc.fontSize + BottomDesc.spacingY) && BottomDesc.printedSize.x >= BottomDesc.width)
			{
				BottomDesc.pivot = UIWidget.Pivot.TopLeft;
				temp.x = 0;
			}
			else
			{
				BottomDesc.pivot = UIWidget.Pivot.Top;
				temp.x = -Container.transform.localPosition.x;
			}
			temp.y = -height;
			BottomDesc.transform.localPosition = temp;
			height += BottomDesc.height;
		}		
		// Half the change in content height, truncated to an int. For example, new height 300
		// against an old height of 200 gives 50.
		int offset = (int)((height - Container.height) * 0.5f);
		Container.height = height;
		// When the content shrinks, only the container is moved, by the negative offset.
		if(offset < 0)
		{
			temp = Container.transform.localPosition;
			temp.y += offset;
			Container.transform.localPosition = temp;
		}
		else if(offset > 0)
		{
			// Growth beyond MaxOffset is capped, and drag scrolling is enabled so the rest can
			// still be reached.
			if(offset > MaxOffset)
			{
				offset = MaxOffset;
				Container.GetComponent<UIDragScrollView>().enabled = true;
			}
			// The background and the clip region each grow by 2 * offset. The title and close
			// button move up by offset and the buttons move down by offset, so the frame expands
			// evenly. For example, an offset of 150 with MaxOffset 100 is capped at 100, and Back
			// grows by 200.
			Back.height += offset * 2;
			temp = Title.transform.parent.localPosition;
			temp.y += offset;
			Title.transform.parent.localPosition = temp;
			temp = BtnClose.transform.localPosition;
			temp.y += offset;
			BtnClose.transform.localPosition = temp;
			temp = BtnContainer.localPosition;
			temp.y -= offset;
			BtnContainer.localPosition = temp;
			temp = Container.transform.localPosition;
			temp.y += offset;
			Container.transform.localPosition = temp;
			UIPanel panel = Container.transform.parent.GetComponent<UIPanel>();
			Vector4 c = panel.baseClipRegion;
			c.w += offset * 2;
			panel.baseClipRegion = c;
		}
	}

	/// <summary>
	/// Destroys the spawned icons first, then the popup object.
	/// </summary>
	void Remove()
	{
		GameUITool.DestroyChildren(ListRoot);
		GameUITool.DestroyChildren(ListRoot1);
		GameUITool.Destroy(gameObject);
	}

	/// <summary>
	/// The action runs before Remove, so any popup or scene load it starts begins while this one
	/// still exists. It is nulled so it cannot run twice. With no action set, the click just closes
	/// the popup.
	/// </summary>
	public void Button1Click()
	{
		if(mBtn1Callback != null)
		{
			mBtn1Callback();
			mBtn1Callback = null;
		}
		Remove();
	}

	public void Button2Click()
	{
		if(mBtn2Callback != null)
		{
			mBtn2Callback();
			mBtn2Callback = null;
		}
		Remove();
	}

	public void CloseClick()
	{
		if(mCloseCallback != null)
		{
			mCloseCallback();
			mCloseCallback = null;
		}
		Remove();
	}
}
