/*
 * Drives one row of a party-instance list. Given an instance index, it fills the labels, the icon
 * and a single reward icon from table lookups and the player's data, then sets the team button
 * from the team-list entry at that index. PartyInstanceItemInit must run first, because it stores
 * the index and wires both button handlers before the first refresh. PartyInstanceItemUpdate can
 * then be called again at any time to refresh the row. A click on the item button passes
 * zero-revenue, backpack and combat-power checks before CreateParty sends a build or join request,
 * chosen by the button's current label text.
 */
using UnityEngine;

public class DragScrollItem : MonoBehaviour
{
    public UILabel ItemName;
    public UILabel TopDesc;
    public UILabel BottomDesc;
    public UILabel BottomDesc1;
    public UISprite Icon;
    public UILabel BtnName;
    public UIButton BtnReset;
    public UIButton BtnItem;

    /// <summary>
    /// Invoked at the start of CreateParty, before any request is sent; it may stay null, which is
    /// checked there.
    /// </summary>
    public Callback DisenableItemBtnCallback;

    /// <summary>
    /// One index serves the table lookups, the fight-times array and the team list alike, so it
    /// must be valid for all three.
    /// </summary>
    private int mPartyInstanceIndex;
    /// <summary>
    /// Reward icon instance, created lazily in PartyInstanceItemUpdate and reused across refreshes;
    /// null whenever no reward is shown.
    /// </summary>
    private GameObject rewardItem;

    /// <summary>
    /// Greys out the item button and its label; PartyInstanceItemUpdate re-enables it whenever the
    /// row shows a build or join action.
    /// </summary>
    public void DisenableItemButton()
    {
        GameUITool.EnableButton(BtnItem, BtnName, false);
    }

    private void Remove()
    {
        GameUITool.Destroy(rewardItem);
        rewardItem = null;
    }


    public void PartyInstanceItemInit(int index, Callback callback)
    {
        mPartyInstanceIndex = index;
        DisenableItemBtnCallback = callback;
        // Clearing before adding keeps repeated init calls from stacking handlers, so one click
        // runs each handler once.
        BtnItem.onClick.Clear();
        BtnItem.onClick.Add(new EventDelegate(CreatePartyClick));
        BtnReset.onClick.Clear();
        BtnReset.onClick.Add(new EventDelegate(ResetPartyInstanceClick));
        PartyInstanceItemUpdate();
    }

    public void PartyInstanceItemUpdate()
    {
        uint recommandPower = dbc.m_Table.GetLevelPartyRecommandPower((uint)mPartyInstanceIndex);
        GameUITool.SetLabel(ItemName, dbc.m_Table.GetLevelPartyInstanceName((uint)mPartyInstanceIndex));
        // The label is a color tag, the localized prompt, then the recommended power. A second
        // color tag is inserted only when the recommendation exceeds the player's combat power:
        // 12000 against 9000 gets the extra tag, 8000 against 9000 does not.
        GameUITool.SetLabel(TopDesc, "[00ff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.StartFightPanel_recommend_combat_power) + (recommandPower > Game.PlayerData.GetRoleCombatPower() ? "[ff0000]" : string.Empty) + recommandPower);
        GameUITool.SetSprite(Icon, dbc.m_Table.GetLevelPartyInstanceIcon((uint)mPartyInstanceIndex));
        // Daily limit reached: the reward icon is removed and the reset button is shown only if
        // the VIP level allows it.
        if (Game.PlayerData.m_TeamCampaignInfo.m_i32FightTimes[mPartyInstanceIndex] >= Game.PlayerData.m_csServerConfig.PartyInstanceTimesPerDay)
        {
            GameUITool.SetLabel(BottomDesc1, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragScrollitem_1));
            GameUITool.Destroy(rewardItem);
            rewardItem = null;
            // The prerogative cell for the player's VIP level holds -1 when resetting is
            // unavailable; any value of 0 or above shows the reset button.
            var isVip = Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.ResetPartyInstanceOpenLevel] > -1;
            GameUITool.SetActive(BtnReset, isVip);
        }
        else
        {
            GameUITool.SetActive(BtnReset, false);
            //奖励物品显示
            GameUITool.SetLabel(BottomDesc1, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.customs_clearance_reward));
            uint[] dropDownIds = dbc.m_Table.GetLevelPartyLootItemIDs((uint)mPartyInstanceIndex);

            // Only the first loot entry is shown. For IDs {5001, 5002} with counts {3, 1}, the
            // icon shows item 5001 with x3. A null or empty ID list gives 0, which removes the
            // icon below.
            uint dropType = dropDownIds != null && dropDownIds.Length > 0 ? dropDownIds[0] : 0;
            int[] dropDownCounts = dbc.m_Table.GetLevelPartyLootItemCounts((uint)mPartyInstanceIndex);
            int dropCount = dropDownCounts != null && dropDownCounts.Length > 0 ? dropDownCounts[0] : 0;
            if (dropType == 0)
            {
                GameUITool.Destroy(rewardItem);
                rewardItem = null;
            }
            else
            {
                if (null == rewardItem)
                {
                    // Built once and kept; later refreshes only re-initialise this same icon.
                    rewardItem = GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons")) as GameObject;
                    rewardItem.transform.parent = transform;
                    rewardItem.transform.localPosition = new Vector3(68, -96);
                    rewardItem.transform.localScale = Vector3.one;
                    // Removing the collider leaves the reward icon without input handling of its
                    // own.
                    GameUITool.Destroy(rewardItem.GetComponent<BoxCollider>());
                }

                ItemIcons picture = rewardItem.GetComponent<ItemIcons>();
                ZM_ITEM_TYPE type = Game.PlayerData.GetItemType(dropType);
                // Each case fills the icon and writes color tag, name, a newline and "x" plus
                // count, using the table that matches that item kind; an unknown kind hides the
                // icon.
                switch (type)
                {
                    case ZM_ITEM_TYPE.EQUIP:
                        picture.BaseItemInit(dropType);
                        GameUITool.SetLabel(picture.Name, StringColor.GetEquipColor((int)dbc.m_Table.GetEquipColor(dropType)) + dbc.m_Table.GetEquipName(dropType) + "\nx" + dropCount);
                        picture.gameObject.SetActive(true);
                        break;
                    case ZM_ITEM_TYPE.MaterialFrag:
                        picture.MaterialFragInit(dropType);
                        GameUITool.SetLabel(picture.Name, StringColor.GetEquipColor((int)dbc.m_Table.GetEquipFragmentColor(dropType)) + dbc.m_Table.GetEquipFragmentName(dropType) + "\nx" + dropCount);
                        picture.gameObject.SetActive(true);
                        break;
                    case ZM_ITEM_TYPE.FASHION_ESSENCE:
                        picture.FashionEssenceInit(dropType, false, false);
                        GameUITool.SetLabel(picture.Name, StringColor.GetEquipColor((int)dbc.m_Table.GetFashionEssenceColor(dropType)) + dbc.m_Table.GetFashionEssenceName(dropType) + "\nx" + dropCount);
                        picture.gameObject.SetActive(true);
                        break;
                    case ZM_ITEM_TYPE.ITEM:
                        // ITEM entries are read from the horse upgrade material tables.
                        picture.MountAdvancePillInit(dropType);
                        GameUITool.SetLabel(picture.Name, StringColor.GetEquipColor((int)dbc.m_Table.GetHorseUpgradMaterialColor(dropType)) + dbc.m_Table.GetHorseUpgradMaterialName(dropType) + "\nx" + dropCount);
                        picture.gameObject.SetActive(true);
                        break;
                    case ZM_ITEM_TYPE.RUNESTONE:
                        picture.BaseRunestoneInit(dropType);
                        GameUITool.SetLabel(picture.Name, StringColor.GetEquipColor((int)dbc.m_Table.GetRunestoneColor(dropType)) + dbc.m_Table.GetRunestoneName(dropType) + "\nx" + dropCount);
                        picture.gameObject.SetActive(true);
                        break;
                    case ZM_ITEM_TYPE.EquipMaterial:
                        picture.EquipMaterialInit(dropType);
                        GameUITool.SetLabel(picture.Name, StringColor.GetEquipColor((int)dbc.m_Table.GetEquipMaterialColor(dropType)) + dbc.m_Table.GetEquipMaterialName(dropType) + "\nx" + dropCount);
                        picture.gameObject.SetActive(true);
                        break;
                    default:
                        picture.gameObject.SetActive(false);
                        break;
                }

                // Runs for every kind, default included, placing the name label to the icon's left
                // with a top-right pivot.
                GameUITool.SetActive(picture.Name, true);
                picture.Name.pivot = UIWidget.Pivot.TopRight;
                picture.Name.transform.localPosition = new Vector3(-50, 0);
            }
        }

        // A null entry means no team exists yet, so the button offers to build one. A full team
        // hides the button; otherwise the button offers to join the leader's team.
        cs_team_base tb = Game.PlayerData.m_TeamList.m_pTeamList[mPartyInstanceIndex];
        if (tb == null)
        {
            GameUITool.SetLabel(BottomDesc, string.Empty);
            GameUITool.SetLabel(BtnName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.team_builder));
            GameUITool.SetActive(BtnItem, true);
            GameUITool.EnableButton(BtnItem, BtnName, true);
        }
        else if (tb.m_i32CurCount == tb.m_i32MaxCount)
        {
            GameUITool.SetLabel(BottomDesc, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.team_is_full, tb.m_szleaderName));
            GameUITool.SetActive(BtnItem, false);
        }
        else
        {
            GameUITool.SetLabel(BottomDesc, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.captain, tb.m_szleaderName));
            GameUITool.SetLabel(BtnName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.join_the_team));
            GameUITool.SetActive(BtnItem, true);
            GameUITool.EnableButton(BtnItem, BtnName, true);
        }
    }

    private void CreateParty()
    {
        if (DisenableItemBtnCallback != null)
        {
            DisenableItemBtnCallback();
        }

        // The branch is chosen by comparing the button label with the localized texts set in
        // PartyInstanceItemUpdate, so those texts and these comparisons must stay in step. Any
        // other label sends nothing.
        if (BtnName.text.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.team_builder)))
        {
            //建队
            Game.PlayerData.m_TeamOperate.m_i32LevelInx = mPartyInstanceIndex;
            // Building sets only the instance index and a command ID; joining instead takes the
            // team ID from the list entry.
            Game.PlayerData.m_TeamOperate.m_i32CommandID = 0;
            Game.NetworkRequest.RequestTeamOperate();
        }
        else if (BtnName.text.Equals(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.join_the_team)))
        {
            //入队
            Game.PlayerData.m_TeamOperate.m_i32TeamID = Game.PlayerData.m_TeamList.m_pTeamList[mPartyInstanceIndex].m_i32TeamID;
            // The team ID comes from the same list entry that made the label read "join", so that
            // entry is non-null when this branch is reached.
            Game.PlayerData.m_TeamOperate.m_i32CommandID = 2;
            Game.NetworkRequest.RequestTeamOperate();
        }
    }

    private void CreatePartyClick()
    {
        // Checks run in order: an active zero-revenue period, then a full backpack (item count at
        // or over grid count), then combat power. Only the last path can reach CreateParty.
        if (Game.PlayerData.ZeroRevenueInfo != null && Game.PlayerData.ZeroRevenueInfo.ExpireTime>0)
        {
            UI.PromptUI.CreateZeroRevenuePanel();
        }
        else  if (Game.PlayerData.m_i32ItemNum >= Game.PlayerData.m_i32ItemGridNum)
        {
            UI.PromptUI.ShowBackpackFullPanel("FromCopy");
        }
        else
        {
            uint recommandPower = dbc.m_Table.GetLevelPartyRecommandPower((uint)mPartyInstanceIndex);
            // When the player is below the recommendation, CreateParty is handed to the prompt as
            // its callback instead of being called directly.
            if (recommandPower > Game.PlayerData.GetRoleCombatPower())
            {
                //战力不足是否强行入队
                UI.PromptUI.ShowLowCombatPowerTips(recommandPower, CreateParty);
            }
            else
            {
                CreateParty();
            }
        }
    }

    private void ResetPartyInstanceClick()
    {
        // Passes the instance index to the reset popup.
        UI.PromptUI.ShowPopup(RewardPopupType.ResetPartyInstance, mPartyInstanceIndex);
    }
}
